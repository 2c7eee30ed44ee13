// Stand-in for UnityEngine.SceneManagement's SceneManager and Scene (engine stand-in; not Unity).
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// LoadScene clears the scene (DontDestroyOnLoad objects stay) and builds a blank one: "Main Camera"
    /// (tag MainCamera, at (0,1,-10), Camera with field of view 60) and a placeholder root named after
    /// the scene holding EngineLoop.SceneScripts(name) in order, woken after sceneLoaded. Inside a frame it happens at the frame's end.
    public static class SceneManager
    {
        internal static Scene s_Active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineLoop.s_InFrame)
                EngineLoop.s_PendingScene = sceneName;
            else
                DoLoad(sceneName);
        }

        internal static void DoLoad(string name)
        {
            // Objects that leave the hierarchy while the old scene is destroyed still belong to it.
            GameObject[] old;
            while ((old = EngineLoop.s_Roots.FindAll(g => !g.m_DontDestroy && !g.m_Destroyed).ToArray()).Length > 0)
                foreach (GameObject go in old)
                    EngineLoop.DestroyNow(go);
            s_Active = new Scene { name = name };

            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 1f, -10f);
            cam.AddComponent<Camera>().fieldOfView = 60f;

            // The root wakes once the scene is loaded, so its saved values are set before any Awake.
            GameObject root = new GameObject(name) { IsPlaceholder = true };
            root.SetActive(false);
            Type[] scripts = EngineLoop.SceneScripts == null ? null : EngineLoop.SceneScripts(name);
            if (scripts != null)
                foreach (Type t in scripts)
                    root.AddComponent(t);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
            root.SetActive(true);
        }
    }
}
