using UnityEngine;

/// <summary>
/// Plays the game's sound effects and music. The first instance is kept across scenes; the copy
/// in each later scene removes itself.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip buttonClick;
    public AudioClip bumperBounce;
    public AudioClip bumperCollect;
    public AudioClip deathSound;
    public AudioClip coinCollect;
    public AudioClip itemPurchase;
    /// <summary>
    /// One bounce sound per item, indexed by the global item index.
    /// </summary>
    public AudioClip[] bounceSounds;
    /// <summary>
    /// 0 is the game music, 1 the menu music.
    /// </summary>
    public AudioClip[] music;

    public AudioSource sfxSource;
    public AudioSource musicSource;

    /// <summary>
    /// True until the first scene's GameManager has chosen the music, so the app's start plays the
    /// menu music.
    /// </summary>
    public bool newOpen = true;

    public float minPitch = 0.9f;
    public float maxPitch = 1.1f;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        sfxSource.pitch = 1f;
        sfxSource.PlayOneShot(clip);
    }

    public void PlaySoundRandomPitch(AudioClip clip)
    {
        sfxSource.pitch = Random.Range(minPitch, maxPitch);
        sfxSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Switches to the clip, or keeps playing it without a restart when it is already on.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        if (musicSource.clip == clip && musicSource.isPlaying)
            return;
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }
}
