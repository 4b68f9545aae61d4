// Stand-in for the game engine's audio: sources and clips keep what is played; the mixer stores its levels. No sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    /// <summary>Play() plays its clip (until Stop, or the clip's length when not looping); PlayOneShot just records.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] double startedAt;

        /// <summary>Stand-in extra: the last clip played or played as a one-shot.</summary>
        public AudioClip LastPlayed { get; private set; }

        /// <summary>Stand-in extra: every clip played or played as a one-shot, in order.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public bool isPlaying
        {
            get { return playing && (loop || clip is null || Time.unscaledD - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledD;
            LastPlayed = clip;
            Played.Add(clip);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { LastPlayed = clip; Played.Add(clip); }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Stores the levels set on it.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
