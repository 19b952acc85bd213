namespace Love.Base
{
    /// <summary>
    /// The save files' number encoding: IntIn turns a count into the form that is kept in memory
    /// and on disk, IntOut turns it back. Both are keyed by IntKey, and 0 stays 0 both ways, so an
    /// absent file still reads as 0.
    /// </summary>
    public static class Encryption
    {
        public static int IntKey { get; set; }

        private static uint Multiplier
        {
            get { return (uint)(IntKey * 2 + 1) * 0x9E3779B1u; }
        }

        public static int IntIn(int value)
        {
            uint x = unchecked((uint)value * Multiplier);
            int shift = IntKey & 31;
            return unchecked((int)((x << shift) | (x >> (32 - shift))));
        }

        public static int IntOut(int value)
        {
            uint x = (uint)value;
            int shift = IntKey & 31;
            x = (x >> shift) | (x << (32 - shift));
            // An odd multiplier has an inverse modulo 2^32; Newton's step doubles its correct bits.
            uint m = Multiplier, inverse = m;
            for (int i = 0; i < 5; i++) inverse = unchecked(inverse * (2u - m * inverse));
            return unchecked((int)(x * inverse));
        }
    }
}
