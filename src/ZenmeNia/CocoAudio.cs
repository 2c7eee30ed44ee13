/*
 * An id becomes a path through the AudioData table. The path overloads then find or add that
 * path's AudioSource on a root object that is made on first use and survives scene loads, and Play
 * loads the clip from Resources and starts it. Pause and stop reach every path source at once. The
 * target methods use the given object's sources and never touch the dictionary. Only starting a
 * sound checks IsOn; pausing and stopping ignore it.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// Plays sounds by path (under Resources) or by CocoAudioID. Sounds play on AudioSources of a
    /// kept object, one per path, so what plays is remembered; sounds on a target play on the
    /// target's own AudioSource. Nothing starts while IsOn is false.
    /// </summary>
    public static class CocoAudio
    {
        private static GameObject s_Root;
        /// <summary>
        /// Keyed by path, so replaying a path reuses and restarts its source rather than stacking
        /// copies, while different paths can sound together.
        /// </summary>
        private static readonly Dictionary<string, AudioSource> s_Sounds = new Dictionary<string, AudioSource>();
        private static AudioSource s_BgMusic;

        /// <summary>
        /// Sound starts on in every run; nothing here stores IsOn.
        /// </summary>
        static CocoAudio()
        {
            IsOn = true;
        }

        public static bool IsOn { get; set; }

        /// <summary>Maps CocoAudioID to paths; set by the main controller at boot.</summary>
        public static ICocoAudioData AudioData { get; set; }

        private static GameObject Root
        {
            get
            {
                // Unity's null check is also true for a destroyed object, so a lost root is
                // rebuilt and the dictionary and music reference are dropped, since their sources
                // lived on the old object.
                if (s_Root == null)
                {
                    s_Root = new GameObject("CocoAudio");
                    Object.DontDestroyOnLoad(s_Root);
                    s_Sounds.Clear();
                    s_BgMusic = null;
                }
                return s_Root;
            }
        }

        private static string PathOf(CocoAudioID audioId)
        {
            // Null when no table is set or the id has no path; the path overloads then do nothing.
            return AudioData != null ? AudioData.GetAudioName(audioId) : null;
        }

        private static void Play(AudioSource source, string path, bool loop)
        {
            if (!IsOn || source == null || string.IsNullOrEmpty(path))
            {
                return;
            }
            source.clip = Resources.Load<AudioClip>(path);
            source.loop = loop;
            source.Play();
        }

        public static void PlaySound(CocoAudioID audioId, bool loop = false)
        {
            PlaySound(PathOf(audioId), loop);
        }

        public static void PlaySound(string path, bool loop = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Root is read before the lookup because rebuilding it clears the dictionary of
            // sources that no longer exist.
            GameObject root = Root;
            AudioSource source;
            if (!s_Sounds.TryGetValue(path, out source))
            {
                // The source is added even while IsOn is false, so the entry exists for later
                // plays.
                source = root.AddComponent<AudioSource>();
                s_Sounds[path] = source;
            }
            Play(source, path, loop);
        }

        public static void PauseSound(bool pause)
        {
            // Only path sources are paused; sources on targets keep playing.
            foreach (AudioSource source in s_Sounds.Values)
            {
                Pause(source, pause);
            }
        }

        public static void StopSound()
        {
            foreach (AudioSource source in s_Sounds.Values)
            {
                if (source != null)
                {
                    source.Stop();
                }
            }
        }

        public static void PauseBgMusic(bool pause)
        {
            Pause(s_BgMusic, pause);
        }

        public static void PlayOnTarget(GameObject target, string path, bool loop)
        {
            if (target != null)
            {
                // Uses the target's own AudioSource, adding one if missing; children are not
                // searched here, unlike PauseOnTarget and PlayTargetSound.
                Play(CocoLoad.GetOrAddComponent<AudioSource>(target), path, loop);
            }
        }

        public static void PlayOnTarget(GameObject target, CocoAudioID audioId, bool loop)
        {
            PlayOnTarget(target, PathOf(audioId), loop);
        }

        public static void StopOnTarget(GameObject target)
        {
            AudioSource source = target != null ? target.GetComponent<AudioSource>() : null;
            if (source != null)
            {
                source.Stop();
            }
        }

        public static void PauseOnTarget(GameObject target, bool pause)
        {
            Pause(target != null ? target.GetComponentInChildren<AudioSource>() : null, pause);
        }

        /// <summary>Plays the clip already set on the target's AudioSource (its own or a child's).</summary>
        public static void PlayTargetSound(GameObject target, bool loop = false)
        {
            // Loads no clip: whatever clip the found source holds is played, and loop is set
            // first.
            AudioSource source = target != null ? target.GetComponentInChildren<AudioSource>() : null;
            if (IsOn && source != null)
            {
                source.loop = loop;
                source.Play();
            }
        }

        private static void Pause(AudioSource source, bool pause)
        {
            if (source == null)
            {
                return;
            }
            if (pause)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }
    }
}
