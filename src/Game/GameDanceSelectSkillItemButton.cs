/*
 * A slot on the dance-selection screen that holds one chosen skill. AddSkill fills it from a skill
 * list item, or opens the mini store when the slot is locked; RemoveSkill empties it. The IsFill
 * setter updates the icon and the bonus marker and effect, and asks the select-dance UI control to
 * refresh its play button. The slot's image can be dragged: a drop back within about one unit of
 * where the drag began animates it home, while a drop anywhere else clears the skill. The lock
 * state is recomputed from the store on Start and on each store update signal. Start has to run
 * before IsFill is set, because Init finds the UI control that the setter calls.
 */
using System;
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceSelectSkillItemButton : CocoUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// int.MaxValue means no fill tween has been started yet; StopFillTip cancels only when a
        /// real tween id has been stored.
        /// </summary>
        private int m_FillUniqueId = int.MaxValue;

        [SerializeField]
        private Image m_Icon;

        [SerializeField]
        private GameObject m_Lock;

        /// <summary>
        /// ChangeStatus falls back to this value when neither store product is bought. The IsLock
        /// setter writes the same field, so once a purchase has unlocked the slot the stored value
        /// stays false.
        /// </summary>
        [SerializeField]
        private bool m_IsLock;

        [SerializeField]
        private GameObject m_Tip;

        /// <summary>
        /// Found by a scene search in Init, not injected.
        /// </summary>
        private GameDanceSelectDanceUIControl m_SelectDanceUIControl;

        [Inject]
        public CocoStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

        [SerializeField]
        private Image m_FillImage;

        [SerializeField]
        private GameObject m_FillMask;

        [SerializeField]
        private GameObject m_DeleteBtn;

        private bool m_IsTip;

        private bool m_IsFill;

        private GameSkillsData m_SkillData;

        [SerializeField]
        private bool m_IsBonus = false;

        [SerializeField]
        private GameObject m_BonusObj;

        [SerializeField]
        ParticleSystem m_BounsEffect;

        /// <summary>
        /// Set by AddSkill and cleared by RemoveSkill; it records which list item currently fills
        /// the slot.
        /// </summary>
        public GameDanceSkillListItemButton m_SkillListItemBtn;

        public bool IsBonus
        {
            get
            {
                return m_IsBonus;
            }
        }

        protected override void Start()
        {
            base.Start();

            Init();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            storeUpdateStateSignal.AddListener(OnStoreUpdateState);
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            storeUpdateStateSignal.RemoveListener(OnStoreUpdateState);
        }

        private void OnStoreUpdateState()
        {
            ChangeStatus();
        }

        public GameSkillsData SkillData
        {
            get { return m_SkillData; }
        }
        /// <summary>
        /// Records the drag image's world and local start positions. StopDrag uses them to decide
        /// whether a drop counts as a return, and MoveBack uses them to snap back.
        /// </summary>
        private void Init()
        {
            m_SelectDanceUIControl = FindObjectOfType<GameDanceSelectDanceUIControl>();

            m_StartPos = m_DragTrans.position;
            m_StartLocalPos = m_DragTrans.localPosition;

            m_Icon.gameObject.SetActive(IsFill);
            m_Tip.SetActive(m_IsTip);
            ChangeStatus();
        }

        public void SetTipActive(bool pIsActive)
        {
            m_IsTip = pIsActive;
            m_Tip.gameObject.SetActive(m_IsTip);
        }

        [Inject]
        public CocoStoreControl StoreControl { get; set; }

        /// <summary>
        /// 改变永久购买解锁状态
        /// </summary>
        private void ChangeStatus()
        {
            // Either purchase unlocks the slot. Without one, the setter is re-applied with the
            // current lock value so that the mask and lock objects match it.
            if (  StoreControl.IsPurchased(CocoStoreID.UltimateDance) ||
                StoreControl.IsPurchased(CocoStoreID.DanceTime))
            {
                IsLock = false;
            }
            else
            {
                IsLock = m_IsLock;
            }
        }

        public bool IsFill
        {
            get { return m_IsFill; }
            // The bonus effect plays only when the slot is being filled, is a bonus slot, and
            // holds a skill whose lock type is not Non; every other case stops it. For example,
            // filling a bonus slot with an RV skill plays the sound and the effect, while filling
            // it with a Non skill stops the effect. The bonus marker is shown only while the slot
            // is empty.
            set
            {
                m_IsFill = value;
                m_Icon.gameObject.SetActive(IsFill);
                m_SelectDanceUIControl.ShowPlayDanceButton();
                if (m_BonusObj != null)
                {
                    m_BonusObj.SetActive(!IsFill);
                }
                if (m_SkillData != null)
                {
                    if (m_IsFill && m_IsBonus && m_SkillData.m_LockType != CocoLockType.Non) 
                    {
                        CocoAudio.PlaySound(CocoAudioID.Update_711, false);
                        if (m_BounsEffect != null)
                        {
                            m_BounsEffect.Play();
                        }
                    }
                    else if(m_BounsEffect != null)
                    {
                        m_BounsEffect.Stop();
                    }
                }
                else if (m_BounsEffect != null)
                {
                    m_BounsEffect.Stop();
                }
            }
        }

        public bool IsLock
        {
            get { return m_IsLock; }
            // m_FillMask must be assigned; m_Lock is optional.
            set
            {
                m_IsLock = value;
                m_FillMask.SetActive(m_IsLock);
                if (m_Lock != null)
                {
                    m_Lock.SetActive(m_IsLock);
                }
            }
        }

        public Vector3 GetIconPos()
        {
            return m_Icon.transform.position;
        }

        /// <summary>
        /// A locked slot ignores the skill: it sets the store trigger fields and opens the mini
        /// store for DanceTime. The skill data and sprite are stored before IsFill, so the bonus
        /// check inside the setter sees the new skill.
        /// </summary>
        public void AddSkill(GameDanceSkillListItemButton button,Sprite pSprite)
        {
            if (IsLock)
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "Performance slot";
                CocoMainController.Instance.ShowMiniStorePopup(CocoStoreID.DanceTime, CocoMiniStoreOpenType.ItemClickMiniStore);
                return;
            }
            m_SkillListItemBtn = button;
            m_SkillData = button.DanceSkillData;
            m_Icon.sprite = pSprite;
            IsFill = true;
        }

        /// <summary>
        /// IsFill runs before m_SkillData is cleared, so the setter still sees the old skill while
        /// it stops the effect.
        /// </summary>
        public void RemoveSkill()
        {
            m_Icon.sprite = null;
            m_SkillListItemBtn = null;
            IsFill = false;
            m_SkillData = null;
        }

        #region 拖拽交互接口

        /// <summary>
        /// All three drag handlers do nothing once InitDanceSkillUI has been called.
        /// </summary>
        public void OnBeginDrag(PointerEventData pEventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            // Refreshed on each drag start, so StopDrag compares the drop against where this drag
            // began.
            m_StartPos = m_DragTrans.position;
            OnCcDragStart();
        }

        public void OnDrag(PointerEventData pEventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            OnCcDragMove(pEventData);
        }

        public void OnEndDrag(PointerEventData pEventData)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            OnCcDragEnd();
        }

        /// <summary>
        /// 是否是动画界面
        /// </summary>
        private bool m_IsDanceSkillUI;

        /// <summary>
        /// Blocks a second drag start and ignores move or end events that arrive without a started
        /// drag.
        /// </summary>
        protected bool m_InDrag;

        [SerializeField]
        private bool m_EnableBackAnimation;

        [SerializeField]
        protected Transform m_DragTrans;

        protected Vector3 m_StartPos;

        protected Vector3 m_StartLocalPos;

        [SerializeField]
        private Transform m_DragParent;

        private bool m_TipStatus;

        private void OnCcDragStart()
        {
            if (m_InDrag)
            {
                return;
            }
            m_InDrag = true;
            OnButtonPress(false);
            // Reparenting under m_DragParent lets the image move outside the slot's own hierarchy.
            // StopDrag and MoveBack put it back under this transform.
            m_DragTrans.parent = m_DragParent;
            // Saves the tip state so ResetDragStatus can restore it after a return.
            SaveDragStatus();
        }

        private void SaveDragStatus()
        {
            m_TipStatus = m_IsTip;
            m_Tip.SetActive(false);
            m_DeleteBtn.SetActive(false);
        }

        private void ResetDragStatus()
        {
            m_Tip.SetActive(m_TipStatus);
            m_DeleteBtn.SetActive(true);
        }

        private void OnCcDragMove(PointerEventData pEventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            m_DragTrans.position = CCTool.GetScreenToUIWorldPos(pEventData.position);
        }

        private void OnCcDragEnd()
        {
            StopDrag();
        }

        private void StopDrag()
        {
            if (!m_InDrag)
            {
                return;
            }
            // The Rect test uses only x and y. A start of (100,200) gives x in [99,101) and y in
            // [199,201). Inside that square the drop counts as a return and keeps the skill. Any
            // other drop clears the skill and snaps the image back at once.
            if (new Rect(m_StartPos.x - 1, m_StartPos.y - 1, 2, 2).Contains(m_DragTrans.position))
            {
                StartCoroutine(MoveBack());
                return;
            }
            RemoveSkill();

            m_DragTrans.parent = transform;
            m_DragTrans.localPosition = m_StartLocalPos;
            m_DeleteBtn.SetActive(true);
            // On this path the drag ends here; on the return path it ends in OnMoveBackFinish.
            m_InDrag = false;
        }

        private IEnumerator MoveBack()
        {
            // Touch is turned off for the return only if it was on when the return began, and
            // turned back on only in that case, so a caller that had already disabled touch keeps
            // it disabled.
            bool mainTouchEnable = CocoMainController.Instance.TouchEnable;
            // Reparenting first makes m_StartLocalPos a target in this transform's own space.
            m_DragTrans.parent = transform;
            if (mainTouchEnable)
            {
                CocoMainController.Instance.TouchEnable = false;
            }
            if (m_EnableBackAnimation)
            {
                // The speed is 30 units per second. A return starts at most about 1.4 units away,
                // so this lasts under about 0.05 s (1.414 / 30 ≈ 0.047).
                float time = Vector3.Distance(m_DragTrans.position, m_StartPos) / 30f;
                CCAction.MoveLocal(m_DragTrans.gameObject, m_StartLocalPos, time, LeanTweenType.linear);
                yield return new WaitForSeconds(time);
            }
            else
            {
                m_DragTrans.localPosition = m_StartLocalPos;
            }
            if (mainTouchEnable)
            {
                CocoMainController.Instance.TouchEnable = true;
            }

            OnMoveBackFinish();
        }

        private void OnMoveBackFinish()
        {
            ResetDragStatus();
            // m_InDrag is cleared only after the return, so drag events during the animation are
            // ignored.
            m_InDrag = false;
            OnButtonPress(false);
        }
        #endregion

        /// <summary>
        /// 点击button事件
        /// </summary>
        protected override void OnClick()
        {
            // A click does nothing on the dance-skill screen or on an unlocked slot. A locked slot
            // opens the same mini store as AddSkill.
            if(m_IsDanceSkillUI)
            {
                return;
            }
            if (IsLock)
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = "Performance slot";
                CocoMainController.Instance.ShowMiniStorePopup(CocoStoreID.DanceTime, CocoMiniStoreOpenType.ItemClickMiniStore);
            }
        }

        /// <summary>
        /// The base press visual is shown only for locked slots.
        /// </summary>
        protected override void OnButtonPress(bool pRess)
        {
            if (m_IsDanceSkillUI)
            {
                return;
            }
            if (IsLock)
            {
                base.OnButtonPress(pRess);
            }
        }

        /// <summary>
        /// Any time within 0.01 of zero, including the default 0, means the skill's own animation
        /// time is used, and then m_SkillData must be set. The fill rises from 0 to 1; for example,
        /// an m_AniTime of 3 fills the image over 3 seconds.
        /// </summary>
        public void StartFillTip(float pAnimTime = 0)
        {
            if (Math.Abs(pAnimTime) < 0.01f)
            {
                pAnimTime = m_SkillData.m_AniTime;
            }

            LTDescr t = LeanTween.value(gameObject, (float pValue) =>
            {
                m_FillImage.fillAmount = pValue;
            }, 0f, 1f, pAnimTime);
            m_FillUniqueId = t.uniqueId;
        }

        /// <summary>
        /// m_FillUniqueId is not reset here, so a later call cancels the same id again before
        /// emptying the fill.
        /// </summary>
        public void StopFillTip()
        {
            if (m_FillUniqueId != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_FillUniqueId);
            }
            m_FillImage.fillAmount = 0f;
        }

        /// <summary>
        /// Makes the slot display-only: drag, click and press handling all return early from now
        /// on, and nothing here switches it back.
        /// </summary>
        public void InitDanceSkillUI()
        {
            m_IsDanceSkillUI = true;
            m_DeleteBtn.SetActive(false);
            m_Tip.SetActive(false);
        }
    }
}
