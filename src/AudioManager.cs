using UnityEngine;

/// <summary>
/// Music and sound effects: one object kept across scenes. The clip of a sound is clips[(int)sound];
/// the music loops on one AudioSource, effects play as one-shots on a second one, at the volumes the
/// settings keep (PlayerData.MusicVolume, PlayerData.SoundsVolume). Without an AudioManager in the
/// game nothing is played.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    /// <summary>One clip per Sounds value, in the order of the enum.</summary>
    public AudioClip[] clips;

    AudioSource musicSource;
    AudioSource soundsSource;

    void Awake()
    {
        // The first instance survives scene loads; a later copy (the Splash scene loaded again)
        // removes itself so the music is not played twice.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.playOnAwake = false;
        musicSource.loop = true;
        soundsSource = gameObject.AddComponent<AudioSource>();
        soundsSource.playOnAwake = false;
    }

    /// <summary>Loops the music; the music already playing goes on without a restart.</summary>
    public static void PlayMusic(Sounds music)
    {
        if (instance == null || instance.musicSource == null)
            return;

        AudioSource source = instance.musicSource;
        AudioClip clip = instance.GetClip(music);
        source.volume = PlayerData.MusicVolume;
        if (source.clip == clip && source.isPlaying)
            return;

        source.clip = clip;
        source.Play();
    }

    /// <summary>Plays a sound once; volume (0..1) is scaled by the sounds volume of the settings.</summary>
    public static void PlaySound(Sounds sound, float volume = 1f)
    {
        if (instance == null || instance.soundsSource == null)
            return;

        AudioClip clip = instance.GetClip(sound);
        if (clip != null)
            instance.soundsSource.PlayOneShot(clip, volume * PlayerData.SoundsVolume);
    }

    /// <summary>Applies a changed music volume of the settings to the music playing now.</summary>
    public static void RefreshMusicVolume()
    {
        if (instance != null && instance.musicSource != null)
            instance.musicSource.volume = PlayerData.MusicVolume;
    }

    AudioClip GetClip(Sounds sound)
    {
        int index = (int)sound;
        if (clips == null || index >= clips.Length)
        {
            Debug.Log("No clip for sound " + sound);
            return null;
        }
        return clips[index];
    }
}
