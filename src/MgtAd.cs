/*
 * Persistent singleton that fetches one ad record and its image. Init starts Request, which asks a
 * primary service and then a backup, passing the device's last known location. It parses the reply
 * into Ad and downloads the image into Texture. Ad and Texture stay null until those steps finish.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class MgtAd : GoBase
{
    public static MgtAd Instance { get; private set; }

    public Texture2D Texture { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // A second instance destroys itself, so only the first survives scene loads.
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        this.name = Instance.GetType().Name;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init()
    {
        StartCoroutine(Request());
    }

    private IEnumerator Request()
    {
        WWW www = new WWW(string.Format("http://ads.example/MainService.asmx/GetAd?appName={0}&longitude={1}&latitude={2}", "消灭星星3夏日少女版", Input.location.lastData.longitude, Input.location.lastData.latitude));

        yield return www;

        // An empty reply from the primary service triggers a single retry against the backup.
        if (www.bytesDownloaded == 0)
        {
            // 用备用地址尝试一次
            www.Dispose();
            www = new WWW(string.Format("http://ads-backup.example/MainService.asmx/GetAd?appName={0}&longitude={1}&latitude={2}", "消灭星星3夏日少女版", Input.location.lastData.longitude, Input.location.lastData.latitude));
            yield return www;
        }

        if (www.bytesDownloaded > 0)
        {
            byte[] data = www.bytes;

            // The downloaded bytes are turned into a string and then into an Ad.
            Ad = GSCore.String2Object<Ad>(GSCore.Bytes2String(data));

            if (Ad != null)
            {
                www.Dispose();
                www = new WWW(Ad.ImgUri);
                yield return www;
                // Texture is set only after both the ad record and the image download have run.
                Texture = www.texture;
            }
        }
        www.Dispose();
    }

    public Ad Ad { get; private set; }

    /// <summary>
    /// Fits the texture's aspect ratio to the longer side's limit. For 400x200 with maxWidth 300,
    /// the ratio is 2 and the size becomes 300x150. For 200x400 with maxHeight 300, the size
    /// becomes 150x300. Square textures are left unchanged, and the computed side is truncated by
    /// the int cast.
    /// </summary>
    public static void AdjustDimensionsByTexture(UITexture uiTexture, Texture2D texture, int maxWidth, int maxHeight)
    {
        int width = texture.width;
        int height = texture.height;

        if (width == height)
            return;

        float ratio = 0.0f;

        if (width > height)
        {
            ratio = System.Convert.ToSingle(width) / System.Convert.ToSingle(height);
            float setHeight = maxWidth / ratio;
            uiTexture.SetDimensions(maxWidth, (int)setHeight);
        }
        else
        {
            ratio = System.Convert.ToSingle(height) / System.Convert.ToSingle(width);
            float setWidth = maxHeight / ratio;
            uiTexture.SetDimensions((int)setWidth, maxHeight);
        }
    }
}

public class Ad
{
    public string Name { get; set; }

    public string NavUri { get; set; }

    public string ImgUri { get; set; }

    public bool Stats { get; set; }
}
