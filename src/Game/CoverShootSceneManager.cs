/*
 * Runs the cover-shoot scene, where the player fills three photo frames in order and then gets a
 * result popup. The start popup opens once, after loading or a purchase, while the scene is not
 * locked. Each "takePhoto" press runs PhotoShot, which flashes the screen, shoots into the next
 * frame from GetNextShootView, enables the frame after it and moves the camera. After frame 03 it
 * shows the result popup. That popup reads sprites and paths through GetPhotoSprite and
 * GetPhotoPath and talks back through three signals. The save signal clears the saved photo's
 * path, retry resets the frames, and create-star dispatches stars and adds fans. PlayEnd deletes
 * every temp file whose path is still set.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections.Generic;
using System.Collections;
namespace Game
{
    public class CoverShootSceneManager : GameGenericSceneBase
    {
        [Inject]
        public SaveImageSignal m_SavePhotoSingal { get; set; }

        [Inject]
        public CSRetrySingal csRetrySingal { get; set; }

        [Inject]
        public CSCreateStarSignal createStarSignal { get; set; }

        [Inject]
        public GenerateStarSingal generateStarSingal { get; set; }

        /// <summary>
        /// Both OnLoadingFinished and OnPurchased check this flag, so the start popup opens only
        /// once even if both run.
        /// </summary>
        private bool isFirstPopOpen = false;
        private string Popup_Start = "cover_start";
        private string Popup_Result = "cover_result";



        [SerializeField] private RectTransform m_Camera_White;
        private string m_SavePath;

        /// <summary>
        /// Frames keyed by PhotoID, built in Start. The indexers throw if a needed ID is missing.
        /// </summary>
        private Dictionary<CoverPhotoID, CoverShootPhotoView> m_ShotViewDict;
        /// <summary>
        /// Null until the first shot. After that it drives GetNextShootView's cycle.
        /// </summary>
        private CoverShootPhotoView m_CurShootView;
        private CoverShootCameraControl m_CameraControl;

        [SerializeField] private GameObject m_CameraEffect;
        [SerializeField] private GameObject m_ShotButton;

        protected override void initCharacter()
        {
            base.initCharacter();

            // Gives the role cover-shoot animation data with auto-switching and plays
            // "photo_camera01" on the cover-shoot animator.
            m_CurRole.Animation.SetAnimationData(new CoverShootAnimData());
            m_CurRole.Animation.SetAutoSwithEnable(true);

            m_CurRole.gameObject.SetActive(true);
            m_CurRole.Animation.SetAnimatorController("coverShootAim_animator");
            m_CurRole.Animation.Play("photo_camera01");
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            m_SavePhotoSingal.AddListener(SetSavePath);
            csRetrySingal.AddListener(RetryGame);
            createStarSignal.AddListener(CreateStar);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            m_SavePhotoSingal.RemoveListener(SetSavePath);
            csRetrySingal.RemoveListener(RetryGame);
            createStarSignal.RemoveListener(CreateStar);
        }

        /// <summary>The result's score: the coins fly as in the other scenes, the fans are kept.</summary>
        private void CreateStar(int count, int fans, Action<int> callback)
        {
            generateStarSingal.Dispatch(count, fans);
            recordStateModel.CharacterFans += fans;
            callback(fans);
        }

        /// <summary>
        /// Reopens the start popup, restores the shot button, returns the camera to position 0 and
        /// clears all three photos; frame 01 is on again.
        /// </summary>
        private void RetryGame()
        {
            // m_CurShootView stays on photo 03 here, so GetNextShootView wraps around to 01 on the
            // next shot.
            CocoMainController.ShowPopup(Popup_Start, TabTale.IModalMaskType.NonMasked);
            m_ShotButton.SetActive(true);
            m_CameraControl.MoveIn(0);

            foreach (var _shootPhoto in m_ShotViewDict.Values)
            {
                _shootPhoto.ClearImage();
                _shootPhoto.SetSelectedEnable(false);
            }
            // Only frame 01 is enabled again, matching the state Start leaves.
            m_ShotViewDict[CoverPhotoID.CS_Cover_01].SetSelectedEnable(true);
        }

        protected override void Start()
        {
            base.Start();

            m_CameraControl = GetComponentInChildren<CoverShootCameraControl>();

            m_ShotViewDict = new Dictionary<CoverPhotoID, CoverShootPhotoView>();

            var _ShootViewList = GetComponentsInChildren<CoverShootPhotoView>();

            foreach (var _ShootView in _ShootViewList)
            {
                // Add throws if two frames share a PhotoID.
                m_ShotViewDict.Add(_ShootView.PhotoID, _ShootView);
            }

            m_ShotViewDict[CoverPhotoID.CS_Cover_01].SetSelectedEnable(true);
        }

        protected override void PlayEnd()
        {
            base.PlayEnd();
            // Runs before the modals close. Photos whose SavePath was blanked by SetSavePath are
            // no longer matched by path and are left in place.
            DeleteTempFile();
            CocoMainController.Instance.popManager.CloseAllModals();
        }

        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();

            if (!m_SceneLock && !isFirstPopOpen)
            {
                CocoMainController.ShowPopup(Popup_Start, TabTale.IModalMaskType.NonMasked);
                isFirstPopOpen = true;
            }
        }

        /// <summary>
        /// Covers a scene that was locked at load and unlocks through a purchase. The start popup
        /// opens here if loading did not already open it.
        /// </summary>
        protected override void OnPurchased()
        {
            base.OnPurchased();
            if (!m_SceneLock && !isFirstPopOpen)
            {
                CocoMainController.ShowPopup(Popup_Start, TabTale.IModalMaskType.NonMasked);
                isFirstPopOpen = true;
            }
        }

        protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName)
        {
            switch (pButtonName)
            {
                case "takePhoto":
                    StartCoroutine(PhotoShot());
                    break;
                default:
                    base.OnButtonClickWithButtonName(button, pButtonName);
                    break;
            }
        }

        /// <summary>
        /// Locks touch and hides the camera effect. It fades m_Camera_White to white in 0.1 s and
        /// back to clear in 0.1 s, then waits for the frame's TakeShoot to finish.
        /// </summary>
        private IEnumerator PhotoShot()
        {
            m_CameraEffect.SetActive(false);
            m_MainController.TouchEnable = false;

            LeanTween.color(m_Camera_White, Color.white, 0.1f);

            yield return new WaitForSeconds(0.1f);

            LeanTween.color(m_Camera_White, new Color(1, 1, 1, 0), 0.1f);

            yield return new WaitForSeconds(0.1f);

            m_CurShootView = GetNextShootView();

            yield return StartCoroutine(m_CurShootView.TakeShoot());

            m_CameraEffect.SetActive(true);

            // After 01, it enables frame 02 and moves the camera to 1. After 02, it enables frame
            // 03 and moves the camera to 2. After 03, it hides the shot button and opens the
            // result popup.
            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
            {
                m_ShotViewDict[CoverPhotoID.CS_Cover_02].SetSelectedEnable(true);
                m_CameraControl.MoveIn(1);
            }
            else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
            {
                m_ShotViewDict[CoverPhotoID.CS_Cover_03].SetSelectedEnable(true);
                m_CameraControl.MoveIn(2);
            }

            if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_03)
            {
                m_ShotButton.SetActive(false);

                CocoMainController.ShowPopup(Popup_Result, TabTale.IModalMaskType.NonMasked);
            }

            m_MainController.TouchEnable = true;
        }

        /// <summary>
        /// Cycles null→01→02→03→01. Any ID other than 01 or 02 restarts at 01.
        /// </summary>
        private CoverShootPhotoView GetNextShootView()
        {
            if (m_CurShootView == null)
            {
                return m_ShotViewDict[CoverPhotoID.CS_Cover_01];
            }
            else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_01)
            {
                return m_ShotViewDict[CoverPhotoID.CS_Cover_02];
            }
            else if (m_CurShootView.PhotoID == CoverPhotoID.CS_Cover_02)
            {
                return m_ShotViewDict[CoverPhotoID.CS_Cover_03];
            }
            else
            {
                return m_ShotViewDict[CoverPhotoID.CS_Cover_01];
            }
        }

        public string GetPhotoPath(CoverPhotoID ID)
        {
            return m_ShotViewDict[ID].SavePath;
        }

        public Sprite GetPhotoSprite(CoverPhotoID ID)
        {
            return m_ShotViewDict[ID].Photo.sprite;
        }

        private void DeleteTempFile()
        {
            if (m_ShotViewDict == null)
                return;

            foreach (var _ShootItem in m_ShotViewDict)
            {
                if (File.Exists(_ShootItem.Value.SavePath))
                {
                    File.Delete(_ShootItem.Value.SavePath);
                }
            }
        }

        /// <summary>
        /// Called with the path the result popup chose to keep. Blanking every frame whose SavePath
        /// matches it keeps DeleteTempFile from matching that file. The callback argument is not
        /// used here.
        /// </summary>
        private void SetSavePath(string _SavePath, Action<bool> callback)
        {
            m_SavePath = _SavePath;

            foreach (var _Shoot in m_ShotViewDict)
            {
                if (_Shoot.Value.SavePath == _SavePath)
                {
                    _Shoot.Value.SavePath = string.Empty;
                }
            }
        }

        void Update()
        {
            // Pressing O opens the "TakePhotoPopup" popup unmasked.
            if (Input.GetKeyDown(KeyCode.O))
            {
                CocoMainController.ShowPopup("TakePhotoPopup", TabTale.IModalMaskType.NonMasked);
            }
        }
    }
}
