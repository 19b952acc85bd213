/// <summary>
/// Indices into MgtSound.Sounds for the sounds played by name.
/// </summary>
public static class DSoundType
{
    //点击，关闭面板
    public const int Click = 0;
}
