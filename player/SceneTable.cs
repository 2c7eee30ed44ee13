using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The host's part of the scenes and prefabs that are not in the files: which game scripts a
    /// scene's root holds, and which scripts a prefab loaded by path carries. Only the entries a
    /// job needs; everything else is a blank placeholder.
    /// </summary>
    public static class SceneTable
    {
        public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
        {
            { "Spa", new[] { typeof(SpaSceneModule) } },
        };

        /// <summary>Prefab path: the scripts its root carries, and the serialized values a job needs.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
        {
        };

        public static void LoadPrefabs()
        {
            foreach (KeyValuePair<string, Action<GameObject>> prefab in Prefabs)
                prefab.Value(Resources.Load<GameObject>(prefab.Key));
        }

        /// <summary>A blank button of that name in the current scene's UI, as a scene's button would be.</summary>
        public static GameObject BlankButton(string name)
        {
            return null;
        }

        public static Type[] ScriptsFor(string scene)
        {
            Type[] types;
            return Scenes.TryGetValue(scene, out types) ? types : null;
        }
    }
}
