using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.injector.impl;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// The game's main controller, made once at boot and kept across scenes. It holds the global
    /// binder (the global data every scene injects), the global modules on its children, the UI
    /// camera and canvas, and enters scenes.
    /// </summary>
    public class CocoMainController : MonoBehaviour
    {
        public static CocoMainController Instance { get; private set; }

        public InjectionBinder GlobalBinder { get; private set; }

        /// <summary>Off while the game wants no touch input (gestures and drags check it).</summary>
        public bool TouchEnable { get; set; }

        private Camera m_UICamera;
        private GameObject m_CanvasUI;

        public static Camera MainCamera
        {
            get { return Camera.main; }
        }

        public static Camera UICamera
        {
            get { return Instance != null ? Instance.m_UICamera : null; }
        }

        public static GameObject Canvas_UI
        {
            get { return Instance != null ? Instance.m_CanvasUI : null; }
        }

        protected virtual void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            TouchEnable = true;

            GlobalBinder = new InjectionBinder();
            GlobalBinder.Bind<CocoMainController>(this);
            GlobalBinder.Bind<GameGlobalData>();
            GlobalBinder.Bind<GameRecordStateModel>();

            var audioData = new GameAudioData();
            audioData.InitAudioDatas();
            CocoAudio.AudioData = audioData;

            m_UICamera = new GameObject("UICamera").AddComponent<Camera>();
            m_UICamera.transform.SetParent(transform, false);
            m_CanvasUI = new GameObject("Canvas_UI");
            m_CanvasUI.transform.SetParent(transform, false);
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>Adds the module of type T on a new child (its Init* run now); an added one is kept.</summary>
        public T AddModule<T>() where T : CocoModuleBase
        {
            T module = GetModule<T>();
            if (module == null)
            {
                var go = new GameObject(typeof(T).Name);
                go.transform.SetParent(transform, false);
                module = go.AddComponent<T>();
            }
            return module;
        }

        /// <summary>Runs the module's Clean* now and destroys its object.</summary>
        public void RemoveModule<T>() where T : CocoModuleBase
        {
            T module = GetModule<T>();
            if (module != null)
            {
                module.Clean();
                Destroy(module.gameObject);
            }
        }

        private T GetModule<T>() where T : CocoModuleBase
        {
            foreach (Transform child in transform)
            {
                T module = child.GetComponent<T>();
                if (module != null)
                {
                    return module;
                }
            }
            return null;
        }

        /// <summary>Loads the scene named after sceneId and records it as the current scene.</summary>
        public static void EnterScene(CocoSceneID sceneId)
        {
            if (Instance != null)
            {
                Instance.GlobalBinder.GetInstance<GameGlobalData>().CurSceneID = sceneId;
            }
            SceneManager.LoadScene(sceneId.ToString());
        }

        public static void CleanResources()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
