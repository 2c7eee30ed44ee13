// Stand-in for UnityEngine's ParticleSystem (engine stand-in; not Unity). Keeps play state; draws nothing.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
        public Component colliderComponent;
    }

    public class ParticleSystem : Component
    {
        float m_Start;
        bool m_Playing;
        bool m_Paused;

        internal float m_Duration = 5f;
        internal bool m_Loop = true;
        internal float m_Lifetime = 5f;
        internal float m_SimulationSpeed = 1f;

        /// <summary>
        /// Time keeps growing past the duration of a looping system here; Unity's playback time
        /// wraps back within the duration on each loop.
        /// </summary>
        public float time { get { return m_Playing ? (Time.time - m_Start) * m_SimulationSpeed : 0f; } }

        // A system that does not loop stops once its duration and its particles' lifetime are over.
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !m_Paused && !m_Loop && time >= m_Duration + m_Lifetime) m_Playing = false;
                return m_Playing && !m_Paused;
            }
        }

        public bool isPaused { get { return m_Playing && m_Paused; } }

        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                if (!p.m_Playing || !p.m_Paused) p.m_Start = Time.time;
                p.m_Playing = true;
                p.m_Paused = false;
                if (!s_Playing.Contains(p)) s_Playing.Add(p);
            }
            if (!s_Hooked)
            {
                EngineLoop.BeforeUpdate += Collide;
                s_Hooked = true;
            }
        }

        // Each frame a playing system whose scripts have OnParticleCollision(GameObject) gets it
        // for the collider its water lands on: the first one under the system as the main camera
        // sees it, the system's own and its parents' colliders aside. One collision event a frame.
        static readonly List<ParticleSystem> s_Playing = new List<ParticleSystem>();
        static bool s_Hooked;
        readonly List<ParticleCollisionEvent> m_Events = new List<ParticleCollisionEvent>();

        static void Collide()
        {
            foreach (ParticleSystem p in s_Playing.ToArray())
            {
                if (p == null || !p.isPlaying)
                {
                    s_Playing.Remove(p);
                    continue;
                }
                p.m_Events.Clear();
                Camera cam = Camera.main;
                if (!p.gameObject.activeInHierarchy || cam == null) continue;
                Vector3 screen = cam.WorldToScreenPoint(p.transform.position);
                if (screen.z <= 0f) continue;
                foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(screen)))
                {
                    if (p.transform.IsChildOf(hit.collider.transform)) continue;
                    p.m_Events.Add(new ParticleCollisionEvent { intersection = hit.point, colliderComponent = hit.collider });
                    foreach (MonoBehaviour script in p.GetComponents<MonoBehaviour>())
                    {
                        MethodInfo m = script.GetType().GetMethod("OnParticleCollision", EngineLoop.AnyInstance, null, new[] { typeof(GameObject) }, null);
                        try
                        {
                            if (m != null) m.Invoke(script, new object[] { hit.collider.gameObject });
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException);
                        }
                    }
                    break;
                }
            }
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        /// <summary>
        /// stopBehavior is ignored: every target stops at once, even with StopEmitting, where Unity
        /// stops emitting but lets the particles already out live on.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Targets(withChildren)) { p.m_Playing = false; p.m_Paused = false; }
        }

        /// <summary>
        /// After Stop this gives false at once; Unity keeps IsAlive true while emitted particles
        /// are still alive.
        /// </summary>
        public bool IsAlive() { return isPlaying || isPaused; }

        public int GetSafeCollisionEventSize() { return m_Events.Count; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            int n = 0;
            foreach (ParticleCollisionEvent e in m_Events)
                if (n < collisionEvents.Length && e.colliderComponent.gameObject == go) collisionEvents[n++] = e;
            return n;
        }
    }
}
