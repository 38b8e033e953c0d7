// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: what is playing and at what volume; no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length = 0f;

        private AudioClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    // Play keeps the source playing until Stop, or, when its clip has a length and does not loop, until the
    // clip has run out (in real time, as sound ignores timeScale).
    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private readonly Playing now = new Playing();

        private sealed class Playing
        {
            public bool playing;
            public float endTime;
        }

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float pitch { get; set; } = 1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get
            {
                if (now.playing && Time.unscaledTime >= now.endTime)
                {
                    now.playing = false;
                }
                return now.playing;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            now.playing = true;
            float length = pitch != 0f ? clip.length / Mathf.Abs(pitch) : 0f;
            now.endTime = loop || length <= 0f ? float.PositiveInfinity : Time.unscaledTime + delay + length;
        }

        public void Stop()
        {
            now.playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
