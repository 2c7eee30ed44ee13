// Stand-in for UnityEngine's AudioSource and AudioClip (engine stand-in; not Unity). Keeps play state; sounds nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A clip of unknown length is one second long.
        public float length { get; set; } = 1f;
        public int channels { get { return 2; } }
    }

    public class AudioSource : Behaviour
    {
        float m_Start;
        float m_PausedAt;
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Elapsed { get { return m_Paused ? m_PausedAt : Time.time - m_Start; } }

        // A clip that does not loop ends after its length.
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Paused && !loop && (clip == null || Elapsed >= clip.length)) m_Playing = false;
                return m_Playing && !m_Paused;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing) return 0f;
                float t = Elapsed;
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0f ? t % len : System.Math.Min(t, len);
            }
            set { m_Start = Time.time - value; m_PausedAt = value; }
        }

        public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_Playing = false; m_Paused = false; }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedAt = Elapsed;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_Start = Time.time - m_PausedAt;
        }

        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
