// Stand-in for UnityEngine's Animator, Animation and their clips and states (engine stand-in; not Unity).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Every clip is one second long here, unlike Unity, where length comes from the clip's
        /// keys.
        /// </summary>
        public float length { get; } = 1f;
        public WrapMode wrapMode { get; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; } = new AnimationClip[0];

        // A clip of unknown length is one second long.
        internal float ClipLength(string state)
        {
            foreach (AnimationClip c in animationClips)
                if (c != null && c.name == state) return c.length > 0f ? c.length : 1f;
            return 1f;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;

        public bool IsName(string name)
        {
            if (m_Name == null) return false;
            if (name == m_Name) return true;
            int dot = name.LastIndexOf('.');
            return dot >= 0 && name.Substring(dot + 1) == m_Name;
        }

        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    // Plays nothing; keeps the state asked per layer, its start time and the parameters set.
    public class Animator : Behaviour
    {
        class LayerState
        {
            public string name;
            public float start;
            public float startNormalized;
        }

        readonly Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        float m_Speed = 1f;
        bool m_Playback;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                // Re-base the running states so their progress so far is kept.
                foreach (KeyValuePair<int, LayerState> kv in m_Layers)
                {
                    kv.Value.startNormalized = NormalizedTime(kv.Value);
                    kv.Value.start = Time.time;
                }
                m_Speed = value;
            }
        }

        float Length(string state) { return runtimeAnimatorController != null ? runtimeAnimatorController.ClipLength(state) : 1f; }

        // In playback the states hold their normalized time.
        float NormalizedTime(LayerState s) { return m_Playback ? s.startNormalized : s.startNormalized + (Time.time - s.start) * m_Speed / Length(s.name); }

        public void Play(string stateName) { Play(stateName, 0, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            int dot = stateName == null ? -1 : stateName.LastIndexOf('.');
            if (dot >= 0) stateName = stateName.Substring(dot + 1);
            m_Layers[layer] = new LayerState
            {
                name = stateName,
                start = Time.time,
                startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime
            };
        }

        /// <summary>
        /// Ignores transitionDuration and jumps straight into the state on layer 0, unlike Unity,
        /// which blends over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, 0, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s;
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (m_Layers.TryGetValue(layerIndex, out s))
            {
                info.m_Name = s.name;
                info.m_NormalizedTime = NormalizedTime(s);
            }
            return info;
        }

        /// <summary>
        /// Only stores the value; nothing reads it, so no transition fires as it would from an
        /// Animator Controller in Unity.
        /// </summary>
        public void SetBool(string name, bool value) { m_Params[name] = value; }

        // Setting speed re-bases the states at their progress so far, so they hold or run on from it.
        public void StartPlayback() { speed = m_Speed; m_Playback = true; }
        public void StopPlayback() { speed = m_Speed; m_Playback = false; }
    }

    public class AnimationState
    {
        internal float m_Start;
        internal bool m_Playing;

        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }

        public float time
        {
            get { return m_Playing ? (Time.time - m_Start) * speed : 0f; }
        }
    }

    // Legacy animation: keeps the clip asked; a clip that does not loop stops after its length.
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = Find(name);
                // An unknown name gets a new state here, unlike Unity, whose indexer returns null
                // for a clip it does not have.
                if (s == null)
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                    s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode };
                    m_States.Add(s);
                }
                return s;
            }
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in m_States) if (s.name == name) return s;
            return null;
        }

        bool Running(AnimationState s)
        {
            if (!s.m_Playing) return false;
            WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
            if (s.speed != 0f && Mathf.Abs(s.time) >= s.length) s.m_Playing = false;
            return s.m_Playing;
        }

        public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && Running(s); }

        /// <summary>
        /// clip has no setter, so it stays null and this always returns false, unlike Unity, which
        /// plays the default clip.
        /// </summary>
        public bool Play() { return clip != null ? Play(clip.name) : false; }

        public bool Play(string animation)
        {
            // Any non-empty name starts playing and returns true, even with no such clip, unlike
            // Unity, which returns false.
            if (string.IsNullOrEmpty(animation)) return false;
            foreach (AnimationState o in m_States) o.m_Playing = false;
            AnimationState s = this[animation];
            s.m_Playing = true;
            s.m_Start = Time.time;
            return true;
        }

        /// <summary>
        /// Ignores fadeLength and switches at once, unlike Unity, which fades over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop() { foreach (AnimationState s in m_States) s.m_Playing = false; }

        public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }
    }
}
