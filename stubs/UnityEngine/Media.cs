// Stand-in for the Unity engine (UnityEngine): downloads, textures, sound and the Android bridge.
// There is no sound device and no Android activity: what plays is only recorded, and the payment
// SDK behind the bridge answers unpaid.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>An HTTP GET through HttpClient, so the standard http_proxy setting applies.</summary>
    public class WWW
    {
        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        private static async Task<byte[]> Get(string url)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    return await client.GetByteArrayAsync(url);
                }
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return isDone ? request.Result : new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        /// <summary>A texture sized from the PNG header; null when the bytes are no PNG.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
                return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
            }
        }

        /// <summary>The stand-in holds no native buffer: the bytes go with the object.</summary>
        public void Dispose()
        {
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// The bridge to the Android activity, which is the payment SDK. "CallSdk" is answered on a
    /// later frame by sending CallBackAndroidSdk to the object named MgtAndroidSDK, as the SDK's
    /// UnitySendMessage would; "GetPayData" answers PayData, empty (unpaid) unless a test sets it.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public static string PayData = string.Empty;

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "CallSdk") return;
            Engine.Later(() =>
            {
                GameObject sdk = GameObject.Find("MgtAndroidSDK");
                if (sdk != null) sdk.SendMessage("CallBackAndroidSdk", string.Empty);
            });
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return methodName == "GetPayData" ? (T)(object)PayData : default(T);
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
