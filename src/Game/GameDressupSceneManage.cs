/*
 * Runs the dress-up scene: a horizontal drag turns the character, a vertical drag pans the camera,
 * and a pinch zooms it. Category and item clicks arrive as injected signals and move the camera to
 * preset framings. Item clicks also play an animation and award stars once per item id. The zoom
 * and pan bounds all derive from m_CameraFarPos and the near position, and the pan limit shrinks
 * to a single height at full zoom-out. While the first-visit story dialog is open, isStoryOn
 * blocks drags but not pinches.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    public class GameDressupSceneManage : GameGenericSceneBase
    {
        [Inject]
        public CocoDressupData dressupData { get; set; }
        [Inject]
        public DragGestureSignal dragGestureSignal { get; set; }
        [Inject]
        public PinchGestureSignal pinchGestureSignal { get; set; }
        [Inject]
        public CocoDressupCategoryBtnClickSignal categoryBtnClickSignal { get; set; }
        [Inject]
        public CocoDressupItemBtnClickSignal itemBtnClickSignal { get; set; }
        [Inject]
        public GameGlobalData m_GameData { get; set; }
        [Inject]
        public ProgressData progressData { get; set; }

        private Camera m_MainCamera;
        private Vector3 m_CameraMoveDir;
        private Vector3 m_CameraOriginPos;
        private Vector3 m_CameraOriginAngles;
        /// <summary>
        /// Zoom endpoints: the far position is where the camera starts, and the near position is
        /// the closest pinch zoom for every category except shoes, which uses m_Camera_Pos_Shoes
        /// instead.
        /// </summary>
        private Vector3 m_CameraFarPos = new Vector3(-0.55f, 1.86f, 4.33f);
        private Vector3 m_CameraNearPos = new Vector3(-0.28f, 1.86f, 1.8f);
        private Vector3 m_Camera_Pos_Shoes = new Vector3(-0.28f, 0.75f, 1.8f);
        private Vector3 m_Camera_Pos_Acessory = new Vector3(-0.402f, 1.86f, 2.56f);
        private Vector3 m_Camera_Pos_Skirt = new Vector3(-0.432f, 1.85f, 2.916f);
        private Vector3 m_CharOriAngle = new Vector3(0, 0, 0);
        /// <summary>
        /// Vertical pan range at full zoom-in; CheckCameraPosY narrows it as the camera moves back.
        /// </summary>
        private float Drag_Max_Y = 1.86f;
        private float Drag_Min_Y = 0.75f;
        /// <summary>
        /// Set by category clicks; decides the near zoom bound in GetNearPos and the special
        /// handling in OnItemBtnClick.
        /// </summary>
        private string m_CurCategory;
        [SerializeField]
        private Image m_BackButtonImage;

        /// <summary>
        /// Ids already scored by StarScore, so repeat clicks on an item award nothing.
        /// </summary>
        public List<string> userItemList = new List<string>();
        protected override void Start()
        {
            base.Start();
            // Rotate-arrow hint, destroyed by the first drag that actually turns the character.
            dressGuide = CocoLoad.InstantiateOrCreate("character_rotate_arrow", this.transform, CocoLoad.TransStayOption.Local);
            Input.multiTouchEnabled = true;
        }
        protected override void initCharacter()
        {
            base.initCharacter();
            // On the first pass through the story flow, step 0 advances to 1 and the scene star is
            // awarded once. The back button is hidden by scaling it to zero until the first-time
            // flow is finished.
            if (!gameGlobalData.isSkipStory)
            {
                if (recordStateModel.FlowStep == 0)
                {
                    recordStateModel.FlowStep = 1;
                    progressData.AddSceneFinishStar(CocoSceneID.Dressup);
                }
                if (!gameGlobalData.FirstTimeFlowFinished)
                {
                    m_BackButtonImage.transform.localScale = Vector3.zero;
                }
            }
            m_CurRole.gameObject.SetActive(true);
            m_MainCamera = Camera.main;
            // The camera is placed at the far end before its world position and angles are
            // captured. ResetCameraAndCharaceter returns to that captured pose for categories with
            // no framing of their own.
            m_MainCamera.transform.localPosition = m_CameraFarPos;
            m_CameraOriginPos = m_MainCamera.transform.position;
            m_CameraOriginAngles = m_MainCamera.transform.eulerAngles;
            // Points from near to far, so subtracting it in OnScenePinch moves the camera closer.
            m_CameraMoveDir = m_CameraFarPos - m_CameraNearPos;
            base.GetComponent<CocoDressupUIControl>().Init(dressupData.GetSceneID(m_SceneID));
            CCCharacterAnimation animator = m_CurRole.Animation;
            animator.SetAnimationData(new DressupAnimationData());
            animator.SetAnimatorController("dressup_animator");
            animator.SetAutoSwithEnable(true);
            animator.Play(dressupData.CA_Dressup_Standby);
            m_CurRole.transform.localPosition = new Vector3(-0.1f, 0.26f, 0.43f);
            m_CurRole.transform.localEulerAngles = new Vector3(0, 0, 0);
                // The original scale is kept so PlayEnd can undo the 1.35x enlargement.
                recordScale = m_CurRole.transform.localScale;
                m_CurRole.transform.localScale = Vector3.one * 1.35f;
          

            Transform bone = m_CurRole.Dress.GetBone("Bip001");
            // Captured after the rotation is zeroed; ResetCameraAndCharaceter turns the character
            // back to this angle.
            m_CharOriAngle = m_CurRole.transform.eulerAngles;
        }
        Vector3 recordScale;
        protected override void AddListeners()
        {
            base.AddListeners();
            dragGestureSignal.AddListener(OnSceneDrag);
            pinchGestureSignal.AddListener(OnScenePinch);
            categoryBtnClickSignal.AddListener(OnCategoryBtnClick);
            itemBtnClickSignal.AddListener(OnItemBtnClick);
        }

        protected override void RemoveListeners()
        {
            // Unsubscribes the same four handlers that AddListeners subscribed, before the base
            // cleanup runs.
            dragGestureSignal.RemoveListener(OnSceneDrag);
            pinchGestureSignal.RemoveListener(OnScenePinch);
            categoryBtnClickSignal.RemoveListener(OnCategoryBtnClick);
            itemBtnClickSignal.RemoveListener(OnItemBtnClick);
            base.RemoveListeners();
        }

        protected override void OnButtonClickWithButtonId(CocoUINormalButton button, CocoUIButtonID buttonID)
        {
            base.OnButtonClickWithButtonId(button, buttonID);
        }
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();
            // FlowStep 1 is the value initCharacter sets on a first visit, so the mentor dialog
            // plays only while the story is not skipped and the flow has not advanced further.
            if (!gameGlobalData.isSkipStory&&recordStateModel.FlowStep == 1)    
            StartCoroutine(StartStoryFirst());
            if (!gameGlobalData.FirstTimeFlowFinished)
            {
                CocoFlurry.LogEvent("FirstTimeFlow_5_Enter_DU");
            }
        }
        protected override void PlayStart()
        {
            base.PlayStart();
            if (!gameGlobalData.FirstTimeFlowFinished)
            {
                GameFlurry.DeltaDNA_TutorialStepCompleted("DU_entered", 11, false, string.Empty);
            }
        }
        protected override void PlayEnd()
        {
            // Undoes the multi-touch enabled in Start, then restores the character's position,
            // rotation and scale for whatever comes next.
            Input.multiTouchEnabled = false;
            if (!gameGlobalData.FirstTimeFlowFinished)
            {
                GameFlurry.DeltaDNA_TutorialStepCompleted("DU_complete", 12, true, string.Empty);
            }
            base.PlayEnd();
            m_CurRole.transform.localPosition = Vector3.zero;
            m_CurRole.transform.localEulerAngles = Vector3.zero;
            m_MainController.popManager.CloseAllModals();
                m_CurRole.transform.localScale = recordScale;
        }


        private void OnCategoryBtnClick(CocoDressupCategoryButton button)
        {
            m_CurCategory = button.DressupCategoryData.CategoryID;
            ResetCameraAndCharaceter(m_CurCategory);
        }

        private void OnItemBtnClick(CocoDressupItemButton button)
        {
            // Choosing a dress reapplies the current role's skin colour from the global role data.
            if (m_CurCategory== "dress")
            {
                GameRoleDB nextRoleDB = gameGlobalData.roleInfos(gameGlobalData.GetRoleId());
               shapingRoleData.SetSkinColor(m_CurRole, nextRoleDB.skincolor, true);
            }
            if (m_CurCategory == "top")
            {
                // For tops, the country icon texture goes onto material slots 1 and 2 of the first
                // renderer of the first top item. This assumes that renderer has at least three
                // materials.
                var topItems = roleControl.CurRole.Dress.GetDressItemsByCategory("top");
                if (topItems != null && topItems.Count > 0)
                {
                    Material mat = topItems[0].ItemRenderers[0].materials[1];
                    Material mat1 = topItems[0].ItemRenderers[0].materials[2];
                    if (mat != null)
                    {
                        Texture tex = Resources.Load<Texture>(CountryJsonData.Instance.GetRecordCountryIcon());
                        mat.SetTexture("_MainTex", tex);
                        mat1.SetTexture("_MainTex", tex);
                        tex = null;
                    }
                }
            }
            // Camera framing and animation follow the clicked item's parent holder id, which can
            // differ from m_CurCategory.
            string target_category = button.DressupItemData.LinkedDressItemHolder.ParentHolder.id;
            ResetCameraAndCharaceter(target_category);
            PlayCharacterAnimation(dressupData.GetCategoryData(target_category).m_Animation);

            StarScore(button.DressupItemData);
            GameCenterData.Instance.SetFashionDesignerAchievements(button.DressupItemData.id);
        }
        /// <summary>
        /// Awards stars once per item id. The count is always 3, and the max score is 35 unless the
        /// item is unlocked and the scene's recorded int is nonzero, which gives 25. Locked items
        /// therefore always dispatch (3, 35).
        /// </summary>
        public void StarScore(CocoRoleDressItemHolder dressupItemData)
        {
            if (userItemList.Contains(dressupItemData.id))
                return;
            userItemList.Add(dressupItemData.id);

            int starCount = 3;
          
            int currentMaxScore = 35;

            if (dressupItemData.lockType == CocoLockType.Non)
            {
                if (recordStateModel.GetInt(CocoSceneID.Dressup.ToString()) == 0)
                {
                    starCount = 3;
                    
                    currentMaxScore = 35;
                }
                else
                {
                    starCount = 3;

                    currentMaxScore = 25;
                }
            }
            generateStarSingal.Dispatch(starCount, currentMaxScore);

        }
        private void OnSceneFinished()
        {
        }

        /// <summary>
        /// Shared by drag and pinch: true when a gesture began over the UI collider, and it
        /// suppresses that gesture's updates until Finished.
        /// </summary>
        private bool isUGUITouched;
        private bool m_IsDragRotating;
        [SerializeField]
        private Collider m_UICollider;
        GameObject dressGuide;
        private void OnSceneDrag(DragGesture pDragGesture)
        {
            if (isStoryOn)
                return;
            // The axis is fixed once, when the gesture starts. A first delta of (5, 2) locks the
            // drag into rotation, and (2, 5) locks it into vertical camera panning.
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    isUGUITouched = CCCollider.IsTouchCollider(CocoMainController.UICamera, m_UICollider);
                    if (Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y))
                    {
                        m_IsDragRotating = true;
                        CCAction.Stop(m_CurRole.gameObject);
                       
                    }
                    else
                    {
                        m_IsDragRotating = false;
                    }
                    break;
                case ContinuousGesturePhase.Updated:
                    // Updates are ignored while the character is still tweening, such as the
                    // turn-back started by ResetCameraAndCharaceter.
                    if (!isUGUITouched && !LeanTween.isTweening(m_CurRole.gameObject))
                    {
                        if (m_IsDragRotating)
                        {
                            // Turns the character about Y by half the horizontal delta, in the
                            // direction opposite to the drag.
                            m_CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                            if (dressGuide != null)
                                GameObject.Destroy(dressGuide);
                        }
                        else
                        {
                            DragCamera(pDragGesture.DeltaMove.y);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Finished:
                    isUGUITouched = false;
                    break;
            }
        }

        private void OnScenePinch(PinchGesture pPinchGesture)
        {
            switch (pPinchGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    // Touches starting on UI leave the camera alone; otherwise running camera
                    // tweens are stopped so the pinch is not overridden.
                    isUGUITouched = CCCollider.IsTouchCollider(CocoMainController.UICamera, m_UICollider);
                    if (!isUGUITouched)
                    {
                        CCAction.Stop(Camera.main.gameObject);
                    }
                    break;
                case ContinuousGesturePhase.Updated:
                    if (!isUGUITouched)
                    {
                        // Any pitch left over from other camera moves is eased back to the
                        // original X angle over 0.2 s while pinching.
                        float spread = Mathf.Abs(Camera.main.transform.eulerAngles.x - m_CameraOriginAngles.x);
                        if (spread > 0)
                        {
                            CCAction.RotateToX(Camera.main.gameObject, m_CameraOriginAngles.x, 0.2f, LeanTweenType.linear);
                        }
                        Vector3 target_pos = GetNearPos();
                        Vector3 cur_pos = Camera.main.transform.localPosition;
                        // A positive pinch delta subtracts m_CameraMoveDir and so moves toward the
                        // near end. Each axis is then clamped to the box between the near bound
                        // and the far position.
                        cur_pos -= m_CameraMoveDir * pPinchGesture.Delta * Time.deltaTime * 0.15f;
                        cur_pos.x = CheckValue(cur_pos.x, target_pos.x, m_CameraFarPos.x);
                        cur_pos.y = CheckValue(cur_pos.y, target_pos.y, m_CameraFarPos.y);
                        cur_pos.z = CheckValue(cur_pos.z, target_pos.z, m_CameraFarPos.z);
                        // The clamped value is read from localPosition but written as world
                        // position.
                        Camera.main.transform.position = cur_pos;
                        CheckCameraPosY();
                    }
                    break;
                case ContinuousGesturePhase.Finished:
                    isUGUITouched = false;
                    break;               
            }
        }

        private void DragCamera(float DeltaY)
        {
            float NewY = m_MainCamera.transform.position.y;
            // Scaled by frame time; the result is then limited by CheckCameraPosY.
            NewY -= DeltaY * Time.deltaTime * 0.08f;
            CCPosition.Set_Y(m_MainCamera.transform, NewY);
            CheckCameraPosY();
        }

        private Vector3 GetNearPos()
        {
            if (m_CurCategory == "shoes")
            {
                return m_Camera_Pos_Shoes;
            }
            else
            {
                return m_CameraNearPos;
            }
        }

        private void CheckCameraPosY()
        {
            // Zoom fraction percent runs from 0 at far z 4.33 to 1 at near z 1.8, a span of 2.53.
            // At percent 0, min and max are both 1.86, so Y is locked. At percent 1 the range is
            // 0.75 to 1.86. At percent 0.5 (z 3.065) the range is 1.305 to 1.86. Z is compared in
            // world space.
            float cur_z_offset = m_CameraFarPos.z - Camera.main.transform.position.z;
            float all_z_offset = m_CameraFarPos.z - m_CameraNearPos.z;
            float percent = cur_z_offset / all_z_offset;
            float cur_y = Camera.main.transform.position.y;
            float up_range = Drag_Max_Y - Drag_Min_Y;
            // Because m_CameraFarPos.y equals Drag_Max_Y, max_y stays 1.86 at every zoom level and
            // only min_y moves.
            float max_y = Drag_Max_Y - (1 - percent) * (Drag_Max_Y - m_CameraFarPos.y);
            float min_y = max_y - up_range * percent;
            cur_y = Mathf.Clamp(cur_y, min_y, max_y);
            CCPosition.Set_Y(Camera.main.transform, cur_y);
        }

        private void ResetCameraAndCharaceter(string category)
        {
            ResetCameraDir();
            Vector3 cameraPos = Camera.main.transform.position;
            cameraPos.y = m_CurRole.transform.position.y;
            // Turns the character back to its start angle over 0.8 s. Shoes and accessories then
            // only move the camera, while every other category also restores the original camera
            // angles.
            Quaternion targetAngle = Quaternion.LookRotation(cameraPos - m_CurRole.transform.position);
            CCAction.RotateTo(m_CurRole.gameObject, m_CharOriAngle, 0.8f, LeanTweenType.linear);
            if (category == "shoes")
            {
                CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Shoes, 0.8f, LeanTweenType.easeInOutQuad);
            } 
            else if (category == "accessories")
            {
                CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Acessory, 0.8f, LeanTweenType.easeInOutQuad);
            }
            else
            {
                CCAction.Move(Camera.main.gameObject, m_CameraOriginPos, 0.8f, LeanTweenType.easeInOutQuad);
                CCAction.RotateTo(Camera.main.gameObject, m_CameraOriginAngles, 0.8f, LeanTweenType.easeInOutQuad);
            }
        }
        private void ResetCameraDir()
        {
            // Rebuilt from m_CurCategory, so the shoes direction becomes (-0.27, 1.11, 2.53)
            // instead of the default (-0.27, 0, 2.53).
            m_CameraMoveDir = m_CameraFarPos - GetNearPos();
        }

        /// <summary>
        /// Clamps value between two bounds given in either order. For example, x uses near -0.28
        /// and far -0.55, which are swapped here into -0.55..-0.28.
        /// </summary>
        private float CheckValue(float value, float x, float y)
        {
            float MIN, MAX;
            if (x > y)
            {
                MIN = y;
                MAX = x;
            }
            else
            {
                MIN = x;
                MAX = y;
            }
            value = Mathf.Clamp(value, MIN, MAX);
            return value;
        }

        private void PlayCharacterAnimation(CCAnimationData animData)
        {
            // Skipped when the clip is already the current one, so repeated clicks in a category
            // do not restart it.
            if (animData != m_CurRole.Animation.CurrAnimData)
            {
                m_CurRole.Animation.Play(animData);
            }
        }
      

        public void MakeCharacterFaceToCamera()
        {
            CCAction.Stop(this.m_CurRole.gameObject);
            // Y is flattened so the character only turns about its vertical axis. The duration is
            // angle/360 s, so a 90-degree turn takes 0.25 s, and turns under 0.1 degrees are
            // skipped.
            Vector3 v = Camera.main.transform.position - this.m_CurRole.transform.position;
            v.y = 0F;
            Quaternion targetRotation = Quaternion.LookRotation(v);
            float angle = Quaternion.Angle(this.m_CurRole.transform.rotation, targetRotation);
            if (angle > 0.1F)
                LeanTween.rotateY(this.m_CurRole.gameObject, targetRotation.eulerAngles.y, angle / 360.0F).setEase(LeanTweenType.easeOutQuad);
        }

        private void ZoomCameraToCharacter(bool zoomIn)
        {
            Transform cameraTransform = Camera.main.transform;

            CCAction.Stop(cameraTransform.gameObject);

            Vector3 targetPos = zoomIn ? m_CameraNearPos : m_CameraFarPos;

            // Moves at 0.25 units per second. The full far-to-near distance of about 2.54
            // therefore takes roughly 10.2 s, and gaps under 0.01 are ignored.
            float distance = Vector3.Distance(targetPos, cameraTransform.localPosition);
            if (distance > 0.01F)
                LeanTween.moveLocal(cameraTransform.gameObject, targetPos, distance / 0.25F).setEase(LeanTweenType.easeOutQuad);
        }

        [Inject]
        public GenerateStarSingal generateStarSingal { get; set; }
        bool isStoryOn = false;
        private IEnumerator StartStoryFirst()
        {
            // Drags are ignored from here until the dialog's coroutine completes. The dialog has
            // no buttons, is masked and closes automatically.
            isStoryOn = true;
            string tHead = "judge_02";
            string[] tTexts = new string[] { GameLocalization.Get("txt_tutorial_1_4_mentor") };
            CocoStoryDialogDataModel tDialog = CocoStoryDialogDB.GeneralLeft(tHead, tTexts);
            tDialog.buttonEnable = false;
            tDialog.tipEnable = true;
            tDialog.hasMask = true;
            tDialog.backEvent = true;
            tDialog.autoClose = true;
            yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowDialog(tDialog));
            isStoryOn = false;
        }
    }
}
