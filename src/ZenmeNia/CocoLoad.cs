using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Makes objects from prefabs under Resources, by path.</summary>
    public static class CocoLoad
    {
        /// <summary>What the new object keeps of the prefab's transform under its parent.</summary>
        public enum TransStayOption
        {
            /// <summary>Nothing: local position and rotation zero, scale one.</summary>
            Non,
            /// <summary>The prefab's local position, rotation and scale.</summary>
            Local,
        }

        /// <summary>
        /// Instantiates the prefab at path under parent, named as the prefab (no "(Clone)"), and
        /// prints "[load] path". Null (and an error) when no prefab loads.
        /// </summary>
        public static GameObject Instantiate(string path, Transform parent = null, TransStayOption option = TransStayOption.Local)
        {
            GameObject prefab = path == null ? null : Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("[load] no prefab at " + path);
                return null;
            }
            Debug.Log("[load] " + path);
            GameObject go = Object.Instantiate(prefab, parent);
            go.name = prefab.name;
            if (option == TransStayOption.Non)
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
            }
            return go;
        }

        public static T Instantiate<T>(string path, Transform parent = null, TransStayOption option = TransStayOption.Local) where T : Component
        {
            GameObject go = Instantiate(path, parent, option);
            return go != null ? go.GetComponent<T>() : null;
        }

        /// <summary>As Instantiate, but makes an empty object named after the path when no prefab loads.</summary>
        public static GameObject InstantiateOrCreate(string path, Transform parent = null, TransStayOption option = TransStayOption.Local)
        {
            if (Resources.Load<GameObject>(path) != null)
            {
                return Instantiate(path, parent, option);
            }
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.transform.SetParent(parent, false);
            return go;
        }

        public static T InstantiateOrCreate<T>(string path, Transform parent = null, TransStayOption option = TransStayOption.Local) where T : Component
        {
            return GetOrAddComponent<T>(InstantiateOrCreate(path, parent, option));
        }

        public static T GetOrAddComponent<T>(GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            if (component == null)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }
    }
}
