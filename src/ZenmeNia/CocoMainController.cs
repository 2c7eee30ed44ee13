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

        /// <summary>Opens and closes the popups (under the "DialogCanvas" child).</summary>
        public CocoPopupManager popManager { get; private set; }

        /// <summary>Opens the popup prefab at path under the dialog canvas.</summary>
        public static void ShowPopup(string path, TabTale.IModalMaskType maskType, CocoAudioID audioId = CocoAudioID.None)
        {
            if (Instance != null)
            {
                Instance.popManager.Show(path, maskType, audioId);
            }
        }

        /// <summary>The back key goes to the back-button listeners.</summary>
        protected virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GlobalBinder.GetInstance<TabTale.BackButtonService>().HandleBackButton();
            }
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
            GlobalBinder.Bind<GameRoleStateModel>();
            GlobalBinder.Bind<CocoDressStateModel>();
            GlobalBinder.Bind<ShapingRoleData>();
            GlobalBinder.Bind<CocoRoleControl>();
            GlobalBinder.Bind<CocoStoreControl>();
            GlobalBinder.Bind<CocoStoreUpdateStateSignal>();
            GlobalBinder.Bind<IRateUsService>(new RateUsService());
            GlobalBinder.Bind<NailStateModel>();
            GlobalBinder.Bind<CocoUIButtonClickSignal>();
            GlobalBinder.Bind<CocoPopupClosedSignal>();
            GlobalBinder.Bind<StoreClickSignal>();
            GlobalBinder.Bind<TabTale.BackButtonService>();
            GlobalBinder.Bind<TabTale.SoundManager>();
            GlobalBinder.Bind<Game.GameVideoRecordModel>();
            GlobalBinder.Bind<GameCountryScoreStateModel>();
            GlobalBinder.Bind<MusicManager>();
            GlobalBinder.Bind<NetworkCheck>();

            var audioData = new GameAudioData();
            audioData.InitAudioDatas();
            CocoAudio.AudioData = audioData;

            m_UICamera = new GameObject("UICamera").AddComponent<Camera>();
            m_UICamera.transform.SetParent(transform, false);
            m_CanvasUI = new GameObject("Canvas_UI");
            m_CanvasUI.transform.SetParent(transform, false);
            // The canvas plane lies 100 before the UI camera, so screen points map onto it.
            m_CanvasUI.transform.localPosition = new Vector3(0f, 0f, 100f);
            var dialogCanvas = new GameObject("DialogCanvas");
            dialogCanvas.transform.SetParent(transform, false);
            new GameObject("DialogCanvas Camera").AddComponent<Camera>().transform.SetParent(dialogCanvas.transform, false);
            popManager = new CocoPopupManager(dialogCanvas.transform);

            AddModule<GestureModule>();
            AddModule<ProgressModule>();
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
                // Off the controller at once, so an AddModule before the end of the frame makes a new one.
                module.transform.SetParent(null, false);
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

        /// <summary>Loads the scene named after sceneId and records it as the current scene once the old one is cleared.</summary>
        public static void EnterScene(CocoSceneID sceneId)
        {
            System.Action<Scene, LoadSceneMode> entered = null;
            entered = (scene, mode) =>
            {
                SceneManager.sceneLoaded -= entered;
                if (Instance != null)
                {
                    Instance.GlobalBinder.GetInstance<GameGlobalData>().CurSceneID = sceneId;
                }
            };
            SceneManager.sceneLoaded += entered;
            SceneManager.LoadScene(sceneId.ToString());
        }

        /// <summary>Opens the mini store popup for a product and asks the billing plug-in for it.</summary>
        public void ShowMiniStorePopup(CocoStoreID id, CocoMiniStoreOpenType openType)
        {
            ShowPopup("MiniStorePopup", TabTale.IModalMaskType.Masked, CocoAudioID.None);
            GlobalBinder.GetInstance<CocoStoreControl>().Purchase(id);
        }

        public static void CleanResources()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
