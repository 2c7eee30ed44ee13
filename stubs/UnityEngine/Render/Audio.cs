// Stand-in for UnityEngine's AudioSource and AudioClip (engine stand-in; not Unity). Keeps play state; sounds nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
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

        float Elapsed { get { return m_Paused ? m_PausedAt : Time.time - m_Start; } }

        public void Play() { m_Playing = true; m_Paused = false; m_Start = Time.time; }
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
    }
}
