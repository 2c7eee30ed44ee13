/*
 * Runs the face-and-eye makeup scene. When the character is set up, it resets the paintable
 * textures, hides glasses meshes and switches to the makeup animator. After a brief closed-eye
 * pose, it initialises MakeupNewControl and the makeup UI. A finger-down records whether the touch
 * hit the UI collider, and that gates drag-to-rotate and pinch-to-zoom. Category clicks turn the
 * character to the camera and zoom out; item drag starts zoom in, set a face animation and show
 * the position guide, which the paint-end signal undoes. PlayEnd restores multi-touch and the
 * glasses, then saves or clears the role's makeup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;


using ZenmeNia;

namespace Game
{
    public class GameMakeupFaceAndEyeSceneManage : GameGenericSceneBase
    {
        /// <summary>
        /// Fetched from this same GameObject, not serialized, and only once the init coroutine has
        /// waited its 0.3 s; until then it stays null.
        /// </summary>
        MakeupNewControl m_MakeupControl = null;
        [SerializeField]
        MakeupEffectControl m_EffectControl = null;
        /// <summary>
        /// A new instance is made on each initCharacter and handed to the role's animation; its
        /// switch flag is turned off while most categories are being painted and back on when
        /// painting ends.
        /// </summary>
        MakeupAnimationData CurAniData = null;
        List<SkinnedMeshRenderer> HideGO = new List<SkinnedMeshRenderer>();
        [SerializeField]
        Collider m_UICollider = null;
        /// <summary>
        /// Set on every finger-down and cleared when a drag finishes; while it is true, drag
        /// rotation and pinch zoom are ignored.
        /// </summary>
        bool isUGUITouched = false;
        [SerializeField]
        CocoSceneID m_NextScene;

        [Inject]
        public DownEventSignal m_DownSingal { get; set; }
        [Inject]
        public DragGestureSignal dragGestureSignal { get; set; }
        [Inject]
        public PinchGestureSignal pinchGestureSignal { get; set; }
        
        [Inject]
        public MakeupCategoryClickSignal makeupCategoryBtnClickSignal { get; set; }
        [Inject]
        public MakeupItemDragStartSignal makeupItemBtnStartDragSignal { get; set; }
        [Inject]
        public CocoMakeupPaintEndSignal tallenorMakePaintEndSignal { get; set; }
        
        protected override void Start()
        {
            base.Start();
            // Single touch keeps pinch and drag from mixing with painting; PlayEnd turns
            // multi-touch back on when the scene ends.
            Input.multiTouchEnabled = false;
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            m_CurRole.gameObject.SetActive ( true );
            // Resets the head and eyelash textures and the makeup record before MakeupNewControl is
            // initialised, so painting starts from pooled default copies rather than shared assets.
            Clean();
            CurAniData = new MakeupAnimationData();
            m_CurRole.Animation.SetAnimatorController ( "Makeup_animator" );
            m_CurRole.Animation.SetAnimationData( CurAniData );
            // Cross-fading is disabled, so the makeup clips started below switch directly.
            m_CurRole.Animation.SetCrossEnable ( false );
            // Every skinned mesh whose name contains "glasses" is hidden and kept in HideGO, to be
            // re-enabled in PlayEnd.
            var Skins = m_CurRole.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            for(int i = 0; i < Skins.Length; i++)
            {
                if( Skins[i].name.Contains("glasses") )
                {
                    HideGO.Add(Skins[i]);
                    Skins[i].gameObject.SetActive ( false );
                }
            }
            // The rest of setup is delayed in a coroutine so the closed-eye pose is shown first.
            StartCoroutine ( init() );
         }
        IEnumerator init()
        {
            m_CurRole.Animation.Play ( "face_close_eye" );
            // The character starts turned 6 degrees about Y; MakeCharacterFaceToCamera later turns
            // it to face the camera.
            m_CurRole.transform.localEulerAngles = new Vector3 ( 0,-6,0 );
            yield return new WaitForSeconds(0.3f);
            m_MakeupControl = GetComponent<MakeupNewControl>();
            // Runs after Clean, so MakeupNewControl starts from the reset textures and the cleared
            // makeup record.
            m_MakeupControl.Init ( m_CurRole.Body );
            m_CurRole.Animation.Play ( "face_standby" );
            m_CurRole.Animation.SetAutoSwithEnable ( true );
            // The UI's Init dispatches a click for the first category, which reaches
            // OnMakeupCategoryClick here as well as the UI's own item list.
            GetComponent<GameMakeupUIControl>().Init();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            m_DownSingal.AddListener(OnSceneDown);
            dragGestureSignal.AddListener(OnSceneDrag);
            pinchGestureSignal.AddListener(OnScenePinch);
            
            makeupCategoryBtnClickSignal.AddListener ( OnMakeupCategoryClick );
            makeupItemBtnStartDragSignal.AddListener ( OnMakeupItemStartDrag );
            tallenorMakePaintEndSignal.AddListener ( OnItemEndDrag );

        }

        protected override void RemoveListeners()
        {
            // Unsubscribes the same six handlers that AddListeners subscribed, then calls the base
            // last, the reverse of the order used when adding.
            m_DownSingal.RemoveListener(OnSceneDown);
            dragGestureSignal.RemoveListener(OnSceneDrag);
            pinchGestureSignal.RemoveListener(OnScenePinch);

            makeupCategoryBtnClickSignal.RemoveListener ( OnMakeupCategoryClick ); 
            makeupItemBtnStartDragSignal.RemoveListener ( OnMakeupItemStartDrag );
            tallenorMakePaintEndSignal.RemoveListener( OnItemEndDrag );

            base.RemoveListeners();
        }
        protected override void PlayStart()
        {
            base.PlayStart();
            // The tutorial event is sent only on the first recorded entry to the makeup scene,
            // because the flag is cleared straight away.
            if ( recordStateModel.firstEnterScene( CocoSceneID.Makeup ) )
            {
                recordStateModel.SetFirstEnteredScene( CocoSceneID.Makeup, false );
                GameFlurry.DeltaDNA_TutorialStepCompleted( "MU_entered", 29, true, string.Empty );
            }
        }
        protected override void PlayEnd()
        {
            base.PlayEnd();
            Input.multiTouchEnabled = true;
            m_MainController.popManager.CloseAllModals();
            // Glasses hidden in initCharacter are shown again; entries destroyed in the meantime
            // are skipped.
            foreach (SkinnedMeshRenderer glasses in HideGO)
            {
                if (glasses != null)
                    glasses.gameObject.SetActive(true);
            }
            // Clear runs before the check; if any makeup was applied the role's textures are
            // saved, otherwise the saved makeup texture is cleared.
            m_MakeupControl.Clear();
            if( m_MakeupControl.IsRoleMakeuped() )
            {
                MakeupRoleControl.SaveRoleMakeup( m_CurRole );
            }
            else
            {
                MakeupRoleControl.ClearMakeupSaveTexture( m_CurRole );
            }
        }
        void OnSceneDown(FingerDownEvent downEvent)
        {
            // Hit-testing against the UI collider from the UI camera decides whether the gestures
            // that follow belong to the UI or the scene.
            isUGUITouched = CCCollider.IsTouchCollider(CocoMainController.UICamera, m_UICollider);
        }
        void OnSceneDrag(DragGesture pDragGesture)
        {
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:

                    break;
                case ContinuousGesturePhase.Updated:
                    if (!isUGUITouched)
                    {
                        // Skipped while a LeanTween is moving the character, such as the
                        // face-to-camera turn, so the drag does not fight the tween.
                        if( !LeanTween.isTweening ( m_CurRole.gameObject ) )
                        {
                            // Turns by half the horizontal drag delta, negated; for example, a
                            // delta of 20 turns the character -10 degrees about Y.
                            m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Finished:
                    isUGUITouched = false;
                    break;
            }
        }
        void OnScenePinch(PinchGesture pPinchGesture)
        {
            switch (pPinchGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // Stopped at pinch start so a running camera action does not move the camera
                    // against the pinch.
                    CCAction.Stop(Camera.main.gameObject);
                    break;
                case ContinuousGesturePhase.Updated:
                    if (!isUGUITouched)
                    {
                        Vector3 c_Pos = Camera.main.transform.localPosition;
                        // Moves along the far-minus-near vector; with the defaults that is
                        // (0,0,0.3), so a Delta of 10 at a deltaTime of 0.02 takes
                        // 0.3×10×0.02×0.15 = 0.009 off z.
                        c_Pos -= ((m_CameraFarPos - m_CameraNearPos) * pPinchGesture.Delta * Time.deltaTime) * 0.15f;
                        // Each axis is clamped into the box between the near and far positions; x
                        // and y are equal in the defaults, so only z can change.
                        c_Pos.x = CheckValue(c_Pos.x, m_CameraNearPos.x, m_CameraFarPos.x);
                        c_Pos.y = CheckValue(c_Pos.y, m_CameraNearPos.y, m_CameraFarPos.y);
                        c_Pos.z = CheckValue(c_Pos.z, m_CameraNearPos.z, m_CameraFarPos.z);
                        Camera.main.transform.position = c_Pos;
                    }
                    break;
                case ContinuousGesturePhase.Finished:

                    break;
            }
        }

        /// <summary>
        /// Clamps value between x and y whichever is larger; for example, CheckValue(0.9, 0.81,
        /// 0.51) returns 0.81.
        /// </summary>
        private float CheckValue(float value, float x, float y)
        {
            float minvalue, maxvalue;
            if (x > y)
            {
                minvalue = y;
                maxvalue = x;
            }
            else
            {
                minvalue = x;
                maxvalue = y;
            }
            value = Mathf.Clamp(value, minvalue, maxvalue);
            return value;
        }
        #region event

        /// <summary>
        /// Zoomed-in camera position, used as the zoom-in target and as one limit of the pinch
        /// clamp.
        /// </summary>
        [SerializeField]
        Vector3 m_CameraNearPos = new Vector3(-0.06f, 1.092f, 0.51f);
        /// <summary>
        /// Zoomed-out camera position, the zoom-out target and the other pinch limit.
        /// </summary>
        [SerializeField]
        Vector3 m_CameraFarPos = new Vector3(-0.06f, 1.092f, 0.81f);
        [SerializeField]
        MakeupGuideControl m_Controller = null;
        private void OnMakeupCategoryClick(MakeupCategoryButton pButton)
        {
            MakeCharacterFaceToCamera();
            ZoomCameraToCharacter(false);
            // Remembered so that CameraCharacter can replay the guide for the last clicked
            // category.
            category = pButton.CategoryData.Category;
        }

        private void OnMakeupItemStartDrag(MakeupItemButton pButton)
        {
            // Painting items with index 4 or above use the looser turn, which rotates only when
            // the character is more than 90 degrees off; every other item always turns to face the
            // camera.
            if(pButton.MakeupItemData.Category != CocoMakeupCategory.Painting)
                MakeCharacterFaceToCamera();
            else if(pButton.MakeupItemData.m_Index < 4)
                MakeCharacterFaceToCamera();
            else
                PattingFaceToCamera();
            ZoomCameraToCharacter(true);
            PlayCharacterAnimation( pButton.MakeupItemData.Category, true);
            PlayGuide( pButton );
        }

        private void OnItemEndDrag( CocoMakeupCategory _category)
        {
            PlayCharacterAnimation(_category, false);
            StopGuide();
        }

        /// <summary>
        /// OnStart true is called from drag start and false from paint end, so each category's
        /// start branch has a matching end branch.
        /// </summary>
        public void PlayCharacterAnimation( CocoMakeupCategory _category, bool OnStart )
        {
            if (OnStart)
            {
                switch (_category)
                {
                    case CocoMakeupCategory.Eyebrow:
                    case CocoMakeupCategory.Eyecolor:
                    case CocoMakeupCategory.Lipgloss:
                    case CocoMakeupCategory.Lipstick:
                    case CocoMakeupCategory.Cheek:
                    case CocoMakeupCategory.Painting:
                    case CocoMakeupCategory.Grease:
                        // face_standby is restarted only if layer 0 is not already in it, which
                        // avoids resetting a clip that is already playing.
                        if( !m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).IsName("face_standby"))
                            m_CurRole.Animation.Play("face_standby");
                        CurAniData.SetEnableSwitch ( false );
                        break;
                    case CocoMakeupCategory.Eyelash:
                        // Eyelashes are painted on a held pose, so auto-switching is off until the
                        // paint ends.
                        m_CurRole.Animation.Play ( "face_stop" );
                        m_CurRole.Animation.SetAutoSwithEnable ( false );
                        break;
                    case CocoMakeupCategory.Eyeline:
                    case CocoMakeupCategory.Eyeshadow:
                        // Records that the eyes were closed, so the end branch plays face_open_eye
                        // only once and only after a close.
                        close = true;
                        m_CurRole.Animation.Play ( "face_close_eye" );
                        m_CurRole.Animation.SetAutoSwithEnable ( false );
                        break;
                }
            }
            else
            {
                switch (_category)
                {
                    case CocoMakeupCategory.Eyebrow:
                    case CocoMakeupCategory.Eyecolor:
                    case CocoMakeupCategory.Lipgloss:
                    case CocoMakeupCategory.Lipstick:
                    case CocoMakeupCategory.Cheek:
                    case CocoMakeupCategory.Painting:
                    case CocoMakeupCategory.Grease:
                        CurAniData.SetEnableSwitch ( true );
                        break;
                    case CocoMakeupCategory.Eyelash:
                        // Moves the animation on from the held face_stop pose before
                        // auto-switching resumes.
                        m_CurRole.Animation.SwitchAnimation ();
                        m_CurRole.Animation.SetAutoSwithEnable ( true );
                        break;
                    case CocoMakeupCategory.Eyeline:
                    case CocoMakeupCategory.Eyeshadow:
                        if (close)
                        {
                            close = false;
                            m_CurRole.Animation.Play ( "face_open_eye" );
                        }
                        m_CurRole.Animation.SetAutoSwithEnable ( true );
                        break;
                    default:
                        break;
                }
            }
        }
        bool close = false;

        CocoMakeupCategory category;
        /// <summary>
        /// Uses the category from the last click; the guide gets index -1 because no particular
        /// item is chosen.
        /// </summary>
        public void CameraCharacter( bool zoomIn)
        {
            MakeCharacterFaceToCamera();
            ZoomCameraToCharacter(zoomIn);
            PlayGuide( category );
        }
        public void MakeCharacterFaceToCamera()
        {
            CCAction.Stop(m_CurRole.gameObject);
            Vector3 c_Dir = Camera.main.transform.position - m_CurRole.transform.position;
            // Flattening the direction keeps the turn to yaw only, so the character never tilts
            // toward the camera's height.
            c_Dir.y = 0f;
            Quaternion c_RotateTo = Quaternion.LookRotation(c_Dir);
            float c_Angle = Quaternion.Angle(m_CurRole.transform.rotation, c_RotateTo);
            if (c_Angle > 0.1f)
            {
                // The duration scales with the angle; for example, a 90-degree turn takes 90/360 =
                // 0.25 s.
                LeanTween.rotateY(m_CurRole.gameObject, c_RotateTo.eulerAngles.y, c_Angle / 360f).setEase(LeanTweenType.easeOutQuad);
            }
        }

        public void PattingFaceToCamera()
        {
            CCAction.Stop(m_CurRole.gameObject);
            Vector3 c_Dir = Camera.main.transform.position - m_CurRole.transform.position;
            c_Dir.y = 0f;
            Quaternion c_RotateTo = Quaternion.LookRotation(c_Dir);
            float c_Angle = Quaternion.Angle(m_CurRole.transform.rotation, c_RotateTo);
            // Unlike MakeCharacterFaceToCamera, this turns only when the character faces more than
            // 90 degrees away, so painting keeps a side view.
            if (c_Angle > 90)
            {
                LeanTween.rotateY(m_CurRole.gameObject, c_RotateTo.eulerAngles.y, c_Angle / 360f).setEase(LeanTweenType.easeOutQuad);
            }
        }
        private void ZoomCameraToCharacter(bool zoomIn)
        {
            Transform c_Camera = Camera.main.transform;
            CCAction.Stop(c_Camera.gameObject);
            Vector3 c_PosTo = zoomIn ? m_CameraNearPos : m_CameraFarPos;
            // Tweens at 0.25 units per second; with the default positions, a move of 0.3 takes
            // 0.3/0.25 = 1.2 s, and moves of 0.01 or less are skipped.
            float c_Distance = Vector3.Distance(c_PosTo, c_Camera.localPosition);
            if (c_Distance > 0.01f)
            {
                LeanTween.moveLocal(c_Camera.gameObject, c_PosTo, c_Distance / 0.25f).setEase(LeanTweenType.easeOutQuad);
            }
            // The effect state is set even when no tween was needed, so it always matches the
            // requested zoom.
            if (zoomIn)
            {
                m_EffectControl.SetCameraState(MakeupEffectState.Near);
            }
            else
            {
                m_EffectControl.SetCameraState(MakeupEffectState.Far);
            }
        }
        public void PlayGuide( MakeupItemButton pButton)
        {
            // Guides to the position for this item's category and index.
            m_Controller.PlayPosGuide( pButton.MakeupItemData.Category, pButton.MakeupItemData.m_Index );
        }
        public void PlayGuide( CocoMakeupCategory category)
        {
            // An index of -1 asks the guide for the category alone, with no specific item.
            m_Controller.PlayPosGuide( category, -1);
        }
        public void StopGuide()
        {
            m_Controller.Stop();
        }
        #endregion
        #region AttachLayer 
        [SerializeField]
        protected Texture2D m_HeadTexture;
        [SerializeField]
        protected Texture2D m_HeadDetailLayer;
        [SerializeField]
        protected Texture2D m_HeadUV2;
        [SerializeField]
        protected Texture2D m_EyelashTexture;
        public void Clean()
        {
            // The makeup record is cleared first; then each texture slot that has a default
            // texture is reset.
            MakeupRoleData.Instance.Clear();
            Renderer c_Render = m_CurRole.Body.GetRenderer(CocoRoleRendererID.Head);
            ResetTexture(m_HeadTexture, c_Render, "_MainTex");
            ResetTexture(m_HeadDetailLayer, c_Render, "_LayerTex1");
            ResetTexture(m_HeadUV2, c_Render, "_LayerTex2");

            c_Render = m_CurRole.Body.GetRenderer(CocoRoleRendererID.Eyelash);
            ResetTexture(m_EyelashTexture, c_Render, "_MainTex");
        }

        void ResetTexture(Texture2D pDefaultTexture, Renderer pRender, string pLayer)
        {
            // Slots with no serialized default are left as they are.
            if (pDefaultTexture == null)
            {
                return;
            }
            var tex = pRender.material.GetTexture(pLayer) as Texture2D;
            // A texture that exists but did not come from CocoObjectPool is kept; only an empty
            // slot or a pooled texture is replaced.
            if (tex != null && !CocoObjectPool.IsInPool(tex))
            {
                return;
            }
            Debug.LogErrorFormat("[ResetTexture] layer:{0}", pLayer);
            // The old pooled texture is released through the pool before its slot is filled again.
            CocoObjectPool.DestroyFromPool(tex);
            tex =
                new Texture2D(pDefaultTexture.width, pDefaultTexture.height, TextureFormat.ARGB32, false);
            tex.SetPixels32(pDefaultTexture.GetPixels32());
            tex.Apply();
            // Renderer.material gives this renderer its own material instance, so the new texture
            // is set on that instance.
            pRender.material.SetTexture(pLayer, tex);
        }
        #endregion

        #region Vbutton
        [SerializeField]
        Image m_BackButtonImage;
        [SerializeField]
        CocoUITweenScaleButton m_Vbutton;

        void PlayVButtonPop()
        {
            m_Vbutton.PlayTweenScale();
        }
        #endregion
    }
}
