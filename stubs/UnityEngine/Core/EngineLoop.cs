// Stand-in for Unity's player loop (engine stand-in; not Unity): frames, component life, destroys, and Time.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        public static float realtimeSinceStartup
        {
            // Advances by FrameTime on each Frame() call, not by wall-clock time as in Unity, so
            // it moves exactly as fast as frames are run.
            get { return (float)s_Unscaled; }
        }
    }

    /// Drives the stand-in engine. The player (or a test) calls Frame()/RunSeconds(); nothing sleeps.
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        /// Hooks run each frame after Start()s and before Update (LeanTween, gestures, particles).
        public static event Action BeforeUpdate;

        /// Set by the player: for a scene name, the MonoBehaviour types the scene's root holds (null = none).
        public static Func<string, Type[]> SceneScripts;

        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Behaviours = new List<Component>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        internal static bool s_InFrame;
        internal static string s_PendingScene;

        /// All live root objects of the scene, DontDestroyOnLoad ones included, in order.
        public static GameObject[] Roots
        {
            get { return s_Roots.FindAll(g => !g.m_Destroyed).ToArray(); }
        }

        public static void RunSeconds(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++)
                Frame();
        }

        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.frameCount++;
                // Each frame here is exactly FrameTime long before scaling, so deltaTime is
                // FrameTime × timeScale (1/30 s at scale 1, 1/60 s at 0.5); in Unity it is the
                // measured length of the last frame.
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.s_Unscaled += FrameTime;
                Time.s_Time += Time.deltaTime;
                Input.BeginFrame();

                Component[] list = s_Behaviours.ToArray();
                foreach (Component c in list)
                {
                    if (c.m_Live && !c.m_Started && !c.m_Destroyed)
                    {
                        c.m_Started = true;
                        Call(c, Messages.Of(c).Start);
                    }
                }
                // FixedUpdate runs once per frame with the frame's delta, unlike Unity, which runs
                // it zero or more times per frame on its own fixed timestep.
                RunPhase(list, m => m.FixedUpdate);
                if (BeforeUpdate != null)
                {
                    foreach (Action a in BeforeUpdate.GetInvocationList())
                        Safe(a);
                }
                RunPhase(list, m => m.Update);
                foreach (Coroutine co in s_Coroutines.ToArray())
                    if (co.ReadyNormal())
                        co.Step();
                RunPhase(list, m => m.LateUpdate);
                foreach (Coroutine co in s_Coroutines.ToArray())
                    if (co.ReadyEndOfFrame())
                        co.Step();
                RunDestroys();
            }
            finally
            {
                s_InFrame = false;
            }
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                SceneManagement.SceneManager.DoLoad(scene);
            }
        }

        static void RunPhase(Component[] list, Func<Messages, MethodInfo> pick)
        {
            foreach (Component c in list)
                if (c.m_Live && c.m_Started && !c.m_Destroyed)
                    Call(c, pick(Messages.Of(c)));
        }

        /// Destroys everything (DontDestroyOnLoad objects too), clears coroutines, pending
        /// destroys, the Resources cache and Input, and resets Time. BeforeUpdate hooks and SceneScripts stay.
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
                DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_PendingScene = null;
            s_InFrame = false;
            Time.s_Time = Time.s_Unscaled = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Resources.ClearCache();
            Input.ResetState();
            SceneManagement.SceneManager.s_Active = default(SceneManagement.Scene);
        }

        // ---- component life ----

        internal static void Safe(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object Call(object target, MethodInfo m)
        {
            if (m == null)
                return null;
            try
            {
                object r = m.Invoke(target, null);
                // Any message that returns an IEnumerator, Awake, OnEnable and Update included, is
                // started as a coroutine; Unity allows this for Start but not for Awake or Update.
                if (r is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal sealed class Messages
        {
            static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
            public bool Any;

            public static Messages Of(object o)
            {
                Type t = o.GetType();
                if (!s_Cache.TryGetValue(t, out Messages m))
                {
                    m = new Messages();
                    foreach (FieldInfo f in typeof(Messages).GetFields())
                    {
                        if (f.FieldType != typeof(MethodInfo))
                            continue;
                        MethodInfo mi = Find(t, f.Name);
                        f.SetValue(m, mi);
                        m.Any |= mi != null;
                    }
                    s_Cache[t] = m;
                }
                return m;
            }

            internal static MethodInfo Find(Type t, string name)
            {
                for (; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo mi = t.GetMethod(name, AnyInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (mi != null)
                        return mi;
                }
                return null;
            }
        }

        /// Makes a component object for the GameObject; its gameObject is set before its constructor runs.
        internal static Component CreateComponentObject(Type type, GameObject go)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("Cannot add component of type " + type);
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = go;
            ConstructorInfo ctor = type.GetConstructor(AnyInstance, null, Type.EmptyTypes, null);
            if (ctor == null)
                throw new ArgumentException(type + " has no parameterless constructor");
            try
            {
                ctor.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            c.m_GameObject = go;
            return c;
        }

        internal static void Register(Component c)
        {
            // A component of any type that defines one of the message methods gets life-cycle
            // calls here; Unity sends these messages only to MonoBehaviours.
            if (Messages.Of(c).Any || c is MonoBehaviour)
                s_Behaviours.Add(c);
        }

        /// Brings one component in line with its object's active state: Awake once active, then
        /// OnEnable/OnDisable as it becomes live or not; coroutines stop when the object goes inactive.
        internal static void UpdateState(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go == null)
                return;
            bool active = go.activeInHierarchy;
            Messages m = Messages.Of(c);
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, m.Awake);
                if (c.m_Destroyed)
                    return;
                active = go.activeInHierarchy;
            }
            bool live = active && (!(c is Behaviour b) || b.m_Enabled);
            if (live && !c.m_Live)
            {
                c.m_Live = true;
                Call(c, m.OnEnable);
            }
            else if (!live && c.m_Live)
            {
                c.m_Live = false;
                Call(c, m.OnDisable);
            }
            if (!active && c is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            foreach (Component c in go.m_Components.ToArray())
                UpdateState(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        /// Replaces the object's Transform with one of a Transform subtype (RectTransform), keeping its place.
        internal static Transform SwapTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            if (type.IsInstanceOfType(old))
                return old;
            Transform t = (Transform)CreateComponentObject(type, go);
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children = old.m_Children;
            foreach (Transform child in t.m_Children)
                child.m_Parent = t;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            go.m_Components[0] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
            Register(t);
            UpdateState(t);
            return t;
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o, double due)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(o, due));
        }

        static void RunDestroys()
        {
            while (true)
            {
                int i = s_DestroyQueue.FindIndex(p => p.Value <= Time.s_Time + 1e-6);
                if (i < 0)
                    return;
                Object o = s_DestroyQueue[i].Key;
                s_DestroyQueue.RemoveAt(i);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed)
                return;
            if (o is GameObject go)
            {
                DestroyTree(go);
                go.m_Transform.Detach();
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            foreach (Component c in go.m_Components.ToArray())
                if (!(c is Transform))
                    DestroyComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
            go.m_Transform.m_Destroyed = true;
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            Messages m = Messages.Of(c);
            if (c.m_Live)
            {
                c.m_Live = false;
                Call(c, m.OnDisable);
            }
            if (c is MonoBehaviour mb)
                mb.StopAllCoroutines();
            if (c.m_Awoken)
                Call(c, m.OnDestroy);
            c.m_Destroyed = true;
            s_Behaviours.Remove(c);
        }

        // ---- lookups ----

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in s_Roots.ToArray())
                foreach (GameObject go in Walk(root))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.m_Destroyed)
                yield break;
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                foreach (GameObject g in Walk(child.m_GameObject))
                    yield return g;
        }

        /// Active scene objects (or components on active objects) of the type.
        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (GameObject go in AllSceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                        yield return c;
            }
        }
    }
}
