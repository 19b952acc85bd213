/*
 * Keeps one sound-effect manager that survives scene loads, with later copies destroying
 * themselves; the static Play overloads turn an index into a clip from Sounds and pass it to
 * NGUITools.PlaySound unless Sound is false.
 */
using UnityEngine;

using Love.Base;


// 매니저
public class MgtSound : GoBase
{
    #region Properties

    public static MgtSound Instance { get; private set; }
    public AudioClip[] Sounds;

    #endregion


    #region Field
    
    public bool Sound = true;

    #endregion

    
    #region Method

    protected override void Awake()
    {
        base.Awake();

        // Destroy is deferred, so the duplicate leaves this Awake at once and Instance stays.
        if (Instance != null) { Destroy(gameObject); return; }
        Instance = this;
        name = Instance.GetType().Name;
        DontDestroyOnLoad(gameObject);
    }

    public static void Play(int index)
    {
        // Plays at full volume and normal pitch; an index outside Sounds throws.
        Play(Instance.Sounds[index], 1f, 1f);
    }

    public static void Play(int index, float volume)
    {
        Play(Instance.Sounds[index], volume, 1f);
    }

    public static void Play(AudioClip clip, float volume, float pitch)
    {
        if (!Instance.Sound) return;

        NGUITools.PlaySound(clip, volume, pitch);
    }

    #endregion
}
