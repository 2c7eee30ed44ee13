/*
 * Forms a base scene controller whose subclasses fill in virtual hooks, while it wires the
 * injected signals and the back-button service to those hooks. Setup runs in a fixed order, so a
 * subclass's initUI can already use m_CurRole, and AddSceneLock sees the scene ID. RemoveListeners
 * removes the same five listeners that AddListeners adds. A scene's duration timer starts in
 * PlayStart and ends in PlayEnd under the same key. The lock state is held in m_SceneLock and
 * checked again on each store update.
 */
using System.Collections;
using UnityEngine;
using TabTale;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The scene manager on a scene's root. On register it sets the scene up (initScene,
    /// initCharacter, initUI, AddSceneLock, PlayStart, then OnLoadingFinished a frame later); it turns scene button
    /// clicks, closed popups, the finished-star popup's end and back into the virtual calls below;
    /// on leaving the scene it runs PlayEnd, cleanCharacter, then OnUnRegister.
    /// </summary>
    public class GameGenericSceneBase : GameView, IBackButtonListener
    {
        [Inject]
        public CocoMainController m_MainController { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }
        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }
        [Inject]
        public CocoRoleControl roleControl { get; set; }
        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }
        [Inject]
        public CocoPopupClosedSignal popupClosedSignal { get; set; }
        [Inject]
        public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }
        [Inject]
        public EndSceneSignal endSceneSignal { get; set; }
        [Inject]
        public CocoStoreUpdateStateSignal storeUpdateStateSignal { get; set; }
        [Inject]
        public BackButtonService backButtonService { get; set; }
        [Inject]
        public ShapingRoleData shapingRoleData { get; set; }

        public GameGlobalData GlobalData
        {
            get { return gameGlobalData; }
        }

        protected CocoRoleEntity m_CurRole;
        protected CocoSceneID m_SceneID;
        /// <summary>True while the scene is locked (set by AddSceneLock, cleared by a purchase).</summary>
        protected bool m_SceneLock;
        /// <summary>True when the scene was locked on entry.</summary>
        protected bool sceneisLockBase;

        protected override void OnRegister()
        {
            base.OnRegister();
            // The scene ID is read once, before the hooks, so every hook and PlayEnd use the scene
            // that was entered, even if CurSceneID has changed by the time the scene is left.
            m_SceneID = gameGlobalData.CurSceneID;
            initScene();
            initCharacter();
            initUI();
            AddSceneLock();
            PlayStart();
            // OnLoadingFinished runs one frame later, after all the other setup hooks, rather than
            // inside OnRegister.
            StartCoroutine(WaitLoadingFinished());
        }

        /// <summary>Loading ends once every script of the scene has started and listens.</summary>
        IEnumerator WaitLoadingFinished()
        {
            yield return null;
            OnLoadingFinished();
        }

        protected override void OnUnRegister()
        {
            // PlayEnd runs before cleanCharacter, so the end-scene dispatch happens while the role
            // still exists.
            PlayEnd();
            cleanCharacter();
            base.OnUnRegister();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnUIButtonClick);
            popupClosedSignal.AddListener(OnPopupClose);
            finishedStarCompleteSignal.AddListener(SceneComplete);
            storeUpdateStateSignal.AddListener(OnStoreUpdate);
            backButtonService.AddListener(this);
        }

        protected override void RemoveListeners()
        {
            uiButtonClickSignal.RemoveListener(OnUIButtonClick);
            popupClosedSignal.RemoveListener(OnPopupClose);
            finishedStarCompleteSignal.RemoveListener(SceneComplete);
            storeUpdateStateSignal.RemoveListener(OnStoreUpdate);
            backButtonService.RemoveListener(this);
            base.RemoveListeners();
        }

        protected virtual void initScene() { }

        protected virtual void initCharacter()
        {
            // The player's role is fixed, so this asks roleControl for the config role_ava.
            m_CurRole = roleControl.CreateRole(GlobalData.GetRoleConfigID(GlobalData.GetRoleId()));
        }

        protected virtual void cleanCharacter()
        {
            if (m_CurRole != null)
            {
                // Destroy only takes effect at the end of the frame, but the field is nulled at
                // once, so a second call skips this block.
                Destroy(m_CurRole.gameObject);
                m_CurRole = null;
            }
            // roleControl.CurRole is cleared even when this scene held no role.
            roleControl.CurRole = null;
        }

        protected virtual void initUI() { }

        protected virtual void OnLoadingFinished() { }

        protected virtual void AddSceneLock()
        {
            // Both flags take the lock state at entry, but only m_SceneLock changes later. For
            // Contest with fewer stars than the maximum and no UltimateDance, both start true.
            sceneisLockBase = m_SceneLock = GlobalData.IsSceneLock(m_SceneID);
        }

        protected virtual void OnPurchased() { }

        void OnStoreUpdate()
        {
            // OnPurchased fires only on the change from locked to open. For any scene other than
            // Contest, IsSceneLock is false, so this never fires.
            if (m_SceneLock && !GlobalData.IsSceneLock(m_SceneID))
            {
                m_SceneLock = false;
                OnPurchased();
            }
        }

        protected virtual void PlayStart()
        {
            string key = GameFlurry.GetSceneFlurryName(m_SceneID);
            SendSceneEntry(key);
            StartSceneDuration(key + "_duration");
            StartCoroutine(PlayBgMusic());
        }

        /// <summary>Leaving the scene: closes what belongs to it (the finished-star popup listens).</summary>
        protected virtual void PlayEnd()
        {
            EndSceneDuration(GameFlurry.GetSceneFlurryName(m_SceneID) + "_duration");
            endSceneSignal.Dispatch(m_SceneID);
        }

        protected virtual IEnumerator PlayBgMusic()
        {
            // Waits one frame before starting the Bgm_Activities sound; a subclass can override
            // this to play something else.
            yield return null;
            CocoAudio.PlaySound(CocoAudioID.Bgm_Activities, true);
        }

        /// <summary>After the finished-star popup: back to the map.</summary>
        protected virtual void SceneComplete()
        {
            CocoMainController.EnterScene(CocoSceneID.Map);
        }

        protected virtual void OnBackButtonClick()
        {
            CocoMainController.EnterScene(CocoSceneID.Map);
        }

        protected virtual void OnPopupClose(string key) { }

        void OnUIButtonClick(CocoUINormalButton button)
        {
            // Buttons of popups belong to the popup.
            if (m_MainController.popManager.Holds(button.transform))
            {
                return;
            }
            // Both hooks run for each scene button, the name hook first and then the ID hook;
            // handling a button in one hook does not stop the other.
            OnButtonClickWithButtonName(button, button.ButtonKey);
            OnButtonClickWithButtonId(button, button.ButtonID);
        }

        protected virtual void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName) { }

        protected virtual void OnButtonClickWithButtonId(CocoUINormalButton button, CocoUIButtonID buttonID)
        {
            // Only Common_Back is handled by default, so an override must call the base to keep
            // Back working.
            if (buttonID == CocoUIButtonID.Common_Back)
            {
                OnBackButtonClick();
            }
        }

        public bool HandleBackButtonPress()
        {
            // Returns true after routing to OnBackButtonClick, whatever the override does.
            OnBackButtonClick();
            return true;
        }

        void OnApplicationPause(bool isPause)
        {
            // Unity calls this on both pause and resume, and the flag goes straight to the Pause
            // hook, which does nothing by default.
            Pause(isPause);
        }

        protected virtual void Pause(bool isPause) { }

        protected void ShowPopup(string path, IModalMaskType maskType = IModalMaskType.NonMasked)
        {
            CocoMainController.ShowPopup(path, maskType);
        }

        protected void SendSceneEntry(string name)
        {
            // Logs Scene_Entry with a single Scene parameter set to the given name.
            CocoFlurry.LogEvent("Scene_Entry", "Scene", name);
        }

        protected void SceneEntryEvent(string name)
        {
            CocoFlurry.LogEvent(name);
        }

        protected void StartSceneDuration(string name)
        {
            // The start and end names must match; PlayStart and PlayEnd both build the name as the
            // scene name plus _duration.
            CocoFlurry.TimeStart(name);
        }

        protected void EndSceneDuration(string name)
        {
            CocoFlurry.TimeEnd(name);
        }
    }
}
