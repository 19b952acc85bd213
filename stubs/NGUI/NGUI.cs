// Stand-in for the NGUI widget kit: only the widgets and members the game's scripts use. Nothing is
// drawn; a tap is NGUI sending "OnClick" to an object whose collider is enabled, which the player
// does.
using System.Collections.Generic;

using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
    public int width = 100;
    public int height = 100;

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 800;
}

/// <summary>Lays its children out one under another on the update after repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 200f;

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight);
        }
    }
}

/// <summary>Lays its children out side by side, each as wide as its widget, on the next update.</summary>
public class UITable : MonoBehaviour
{
    public bool repositionNow;

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        float x = 0f;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(x, 0f);
            UIWidget widget = child.GetComponent<UIWidget>();
            x += widget == null ? 0f : widget.width;
        }
    }
}

/// <summary>Plays once for a short time after it comes alive; Reset plays it again.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    private const float DURATION = 0.5f;

    private float end;

    public bool isPlaying
    {
        get { return Time.time < end; }
    }

    private void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        end = Time.time + DURATION;
    }
}

public static class NGUITools
{
    /// <summary>The clips played, in order: there is no sound device.</summary>
    public static readonly List<AudioClip> Played = new List<AudioClip>();

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Engine.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
        Played.Add(clip);
    }
}
