// Stand-in for UnityEngine's GameObject (engine stand-in; not Unity): components, activation, tags, lookups, placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        internal string m_Tag = "Untagged";

        /// True for a blank stand-in (a missing prefab, a scene's root, a blank part): lookups on it
        /// make the asked child or component on first ask and keep it.
        public bool IsPlaceholder;

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        /// asset = a prefab asset outside the scene (not live, not a scene root).
        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            m_IsAsset = asset;
            m_Transform = (Transform)EngineLoop.CreateComponentObject(typeof(Transform), this);
            m_Components.Add(m_Transform);
            if (!asset)
                EngineLoop.s_Roots.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted as a tag in this stub, unlike Unity, which throws an
            // exception when the tag is not defined in the project's tag list.
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform, last = t;
                for (; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                        return false;
                    last = t;
                }
                return !last.m_GameObject.m_IsAsset && !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            EngineLoop.RefreshTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return EngineLoop.SwapTransform(this, type);
            Component c = EngineLoop.CreateComponentObject(type, this);
            m_Components.Add(c);
            EngineLoop.Register(c);
            if (IsPlaceholder)
                Placeholders.FillBlanks(c);
            EngineLoop.UpdateState(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            // When nothing matches, a placeholder object adds a blank component of the asked type
            // and keeps it for later lookups. Unity's GetComponent instead returns null whenever
            // no component matches.
            if (IsPlaceholder)
                return Placeholders.AddBlank(this, type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, found, true);
            if (found.Count > 0)
                return found[0];
            if (IsPlaceholder)
                return Placeholders.AddBlankChild(this, type, type.Name);
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, found, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (T)(object)found[i];
            return result;
        }

        internal void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !m_ActiveSelf)
                return;
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add(c);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.Collect(type, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0)
                    return;
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        /// <summary>
        /// This stub checks every object up the parent chain whether active or not. Unity's default
        /// GetComponentInParent returns only components on active GameObjects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                foreach (Component c in t.m_GameObject.m_Components)
                    if (type.IsInstanceOfType(c))
                        return c;
            return null;
        }

        // ---- static lookups (live scene objects only) ----

        /// Finds an active scene object by name, or by path "root/child/..." (a leading '/' = from a root).
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in EngineLoop.s_Roots.ToArray())
                {
                    if (root.m_Name != first || !root.activeInHierarchy)
                        continue;
                    Transform t = slash < 0 ? root.m_Transform : root.m_Transform.FindPath(path.Substring(slash + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy)
                        return t.m_GameObject;
                }
                if (name.StartsWith("/"))
                    return null;
            }
            foreach (GameObject go in EngineLoop.AllSceneObjects())
                if (go.m_Name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        /// <summary>
        /// An unknown tag simply finds nothing and returns null here, whereas Unity throws an
        /// exception for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllSceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}
