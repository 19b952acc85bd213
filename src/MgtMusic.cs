/*
 * Keeps one music player that survives scene loads: the first instance becomes Instance and later
 * copies destroy themselves, and every static Play overload ends in the clip overload, which does
 * nothing while Music is false.
 */
using UnityEngine;

using Love.Base;


// 매니저
public class MgtMusic : GoBase
{
    #region Properties

    public static MgtMusic Instance { get; private set; }
    public AudioClip[] Musics;
    private static AudioSource _AudioSource = null;

    #endregion


    #region Field
    
    public bool Music = true;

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

        // The source is held in a static field, so any earlier one is destroyed before this
        // object's AudioSource replaces it.
        if (_AudioSource != null) Destroy(_AudioSource);
        _AudioSource = GetComponent<AudioSource>();
    }

    public static void Play(int index)
    {
        // Plays at full volume and normal pitch; index must lie within Musics.
        Play(Instance.Musics[index], 1f, 1f);
    }

    public static void Play(int index, float volume)
    {
        Play(Instance.Musics[index], volume, 1f);
    }

    public static void Play(AudioClip clip, float volume, float pitch)
    {
        if (!Instance.Music) return;

        _AudioSource.clip = clip;
        _AudioSource.volume = volume;
        _AudioSource.pitch = pitch;
        _AudioSource.Play();
    }

    public static void Stop()
    {
        _AudioSource.Stop();
    }

    #endregion
}
