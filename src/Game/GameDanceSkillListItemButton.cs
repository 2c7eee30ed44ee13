/*
 * A skill entry in the scrolling skill list of the dance selection screen. Create loads the item
 * prefab, names it after the skill index, and sets up its icons and its lock state through a child
 * GameButtonStateControl. A click, or a drag dropped on a select slot, dispatches the skill item
 * signal. Every list item hears that signal and clears its own tip, and the item whose index
 * matches starts a fill animation. Drags along the scroll view's axis go to the scroll view; drags
 * in the default direction lift the item out.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class GameDanceSkillListItemButton : CocoScrollDragButton
    {
        /// <summary>
        /// The dance skill item prefabs path.技能动作Item预制体
        /// </summary>
        private const string DANCE_SKILL_ITEM_PREFABS_PATH = "SelectDance/Skill_ItemParent";

        /// <summary>
        /// The icon.技能Icon
        /// </summary>
        [SerializeField]
        private Image m_Icon;

        /// <summary>
        /// The drag icon.拖拽的时候显示的Icon
        /// </summary>
        [SerializeField]
        private Image m_DragIcon;

        /// <summary>
        /// The icon tip.当前Icon显示的提示
        /// </summary>
        [SerializeField]
        private Image m_IconTip;

        /// <summary>
        /// The dance skill data.当前技能数据
        /// </summary>
        private GameSkillsData m_DanceSkillData;

        /// <summary>
        /// The dance select UI control.当前跳舞的UI管理器
        /// </summary>
        private GameDanceSelectDanceUIControl m_DanceSelectUIControl;

        /// <summary>
        /// Tinted grey (100/255) when the item is locked or disabled and white when usable.
        /// ShowUnlockEffect fades it from grey to white.
        /// </summary>
        public Image m_DragImage;

        #region Inject

        [Inject]
        public GameGlobalData gameGlobalData { get; set; }

        [Inject]
        public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

        [Inject]
        public CocoStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

        #endregion

        [SerializeField]
        private GameObject m_Tip;

        public static GameDanceSkillListItemButton Create(GameDanceSelectDanceUIControl pUIControl, GameSkillsData pSkillData,Transform pArent)
        {
            GameDanceSkillListItemButton skillItemButton = CocoLoad.Instantiate<GameDanceSkillListItemButton>(DANCE_SKILL_ITEM_PREFABS_PATH, pArent, CocoLoad.TransStayOption.Non);
            skillItemButton.name = string.Format("skillItem_"+pSkillData.m_Index);
            skillItemButton.InitInfo(pUIControl, pSkillData);
            return skillItemButton;
        }

        /// <summary>
        /// Found among the children in InitStateControl and may be null; click and drag then skip
        /// the purchase check. The Enable setter needs it to be set.
        /// </summary>
        protected GameButtonStateControl m_ButtonState;

        private bool m_Enable = true;

        public bool Enable
        {
            get
            {
                return m_Enable;
            }
            // A change takes effect only while the state control's label is UNLOCK; in any other
            // state the call is ignored and m_Enable keeps its value.
            set
            {
                if (m_ButtonState.m_LabelState != ButtonLabelText.UNLOCK)
                {
                    return;
                }
                Debug.LogError("~~~~~~~~~ : " + gameObject.name);
                m_Enable = value;
                if (m_Enable)
                {
                    m_DragImage.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    m_DragImage.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1f);
                }
            }
        }

        public GameSkillsData DanceSkillData
        {
            get { return m_DanceSkillData; }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
            storeUpdateStateSignal.AddListener(OnUpdateState);
        }

        protected override void RemoveListeners()
        {
            danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
            storeUpdateStateSignal.RemoveListener(OnUpdateState);
            base.RemoveListeners();
        }

        /// <summary>
        /// Each item first stops its own fill and hides its tip object. Only the item with the same
        /// skill index as the dispatched button then restarts the fill and reports the dance-move
        /// achievement with that skill's icon path.
        /// </summary>
        private void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton pButton, GameDanceSelectSkillItemButton pSelectButton)
        {
            StopFillTip();
            if (m_Tip != null)
            {
                m_Tip.SetActive(false);
            }
            if ( pButton.DanceSkillData.m_Index == this.DanceSkillData.m_Index)
            {
                StartFillTip();
                GameCenterData.Instance.SetDanceMovesAchievements(pButton.DanceSkillData.m_IconPath);
            }
        }

        public void ShowTip()
        {
            if (m_Tip != null)
            {
                m_Tip.SetActive(true);
            }
        }

        /// <summary>
        /// 初始化界面信息
        /// </summary>
        private void InitInfo(GameDanceSelectDanceUIControl pUIControl, GameSkillsData pSkillData)
        {
            m_DanceSkillData = pSkillData;
            m_DanceSelectUIControl = pUIControl;
            Init();
        }

        /// <summary>
        /// The list icon and the drag icon both use the skill's icon path, and the tip fill starts
        /// empty.
        /// </summary>
        private void Init()
        {
            CocoSprite.SetSprite(m_Icon, m_DanceSkillData.m_IconPath);
            m_Icon.SetNativeSize();

            CocoSprite.SetSprite(m_DragIcon, m_DanceSkillData.m_IconPath);
            m_DragIcon.SetNativeSize();

            m_IconTip.fillAmount = 0;
            InitStateControl();
        }

        /// <summary>
        /// A disabled item does nothing. Otherwise the click is reported; an unpurchased item then
        /// hands over to the state control's Work instead of dispatching. Only a purchased item, or
        /// one without a state control, counts the use in OnWork and dispatches the signal with the
        /// last selected slot.
        /// </summary>
        protected override void OnClick()
        {
            if (!Enable)
            {
                return;
            }
            
            GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, true, string.Empty);

            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                return;
            }
            
            OnWork();
            danceSkillItemBtnClick.Dispatch(this, m_DanceSelectUIControl.GetLastSelectSkill());
        }

        /// <summary>
        /// Unlike OnClick, the purchase check comes before the Enable check here. An unpurchased
        /// item runs Work and ends the drag at once through the base handler, with a null event.
        /// </summary>
        protected override void OnStartDarg()
        {
            GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, false, string.Empty);

            if (m_ButtonState != null && !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                base.OnCCDragEnd(null);
                return;
            }

            if (!Enable)
            {
                return;
            }
            OnWork();
            base.OnStartDarg();
        }

        /// <summary>
        /// An RV skill adds one to the global RV use count on each click or drag start. An IAP
        /// skill sets a flag, and other lock types change nothing.
        /// </summary>
        private void OnWork()
        {
            if (m_DanceSkillData.m_LockType == CocoLockType.RV)
            {
                gameGlobalData.m_floorRvUseCount++;
            }
            else if (m_DanceSkillData.m_LockType == CocoLockType.IAP)
            {
                gameGlobalData.m_floorIAPUse = true;
            }
        }
        /// <summary>
        /// While CurMoveType is None, the first move picks a direction from the drag start to the
        /// pointer. On the scroll view's axis, the press visual is cleared and the scroll view
        /// starts dragging. On the default drag type, the item is lifted under the scroll view's
        /// drag root and the drag begins. Later moves either follow the pointer or keep forwarding
        /// to the scroll view.
        /// </summary>
        protected override void OnCCDragMove(PointerEventData pEventData)
        {
            if (!m_InDrag)
            {
                return;
            }

            // With moving turned off, every drag event goes to the scroll view.
            if (!m_EnableMove && m_ScrollView != null)
            {
                m_ScrollView.OnDrag(pEventData);
                return;
            }
            if (CurMoveType == DragMoveType.None)
            {
                CurMoveType = GetMoveType(DragStartPos, pEventData.position);
                if (m_ScrollView != null && CurMoveType == m_ScrollView.DragType)
                {
                    OnButtonPress(false);
                    if (m_ScrollView != null)
                    {
                        m_ScrollView.OnDragStart(pEventData);
                    }
                }
                else if (CurMoveType == m_DefaultDragType)
                {
                    if (!Enable)
                    {
                        return;
                    }
                    // An index of 1000 is past any normal sibling count, so Unity places the item
                    // last among its siblings.
                    m_DragTrans.SetSiblingIndex(1000);
                    m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform);
                    OnStartDarg();
                }
            }
            else if (CurMoveType == m_DefaultDragType)
            {
                if (!Enable)
                {
                    return;
                }
                if (m_EnableSetPos)
                {
                    m_DragTrans.position = CCTool.GetScreenToUIWorldPos(pEventData.position);
                }
            }
            else
            {
                // Any other direction restores the original sibling order and forwards the event
                // to the scroll view.
                m_DragTrans.SetSiblingIndex(startSiblingIndex);
                if (m_ScrollView != null)
                {
                    m_ScrollView.OnDrag(pEventData);
                }
            }
        }

        [Inject]
        public CocoDressStateModel dressStateModel { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        /// <summary>
        /// Asks the UI control which select slot, if any, lies under the drop point. Over a slot, a
        /// disabled item returns early; an enabled one dispatches the signal with that slot and
        /// runs the normal drag end after 0.2 s. Off any slot, the base drag end runs at once.
        /// </summary>
        protected override void OnCCDragEnd(PointerEventData pEventData)
        {
            GameDanceSelectSkillItemButton overButton = m_DanceSelectUIControl.GetTouchSelectSkillItem(pEventData.position);
            if (overButton != null)
            {
                if (!Enable)
                {
                    return;
                }
                danceSkillItemBtnClick.Dispatch(this, overButton);
                StartCoroutine(WaitFlyImage(pEventData));
            }
            else
            {
                base.OnCCDragEnd(pEventData);
            }
        }


        private void OnUpdateState()
        {
        }


        /// <summary>
        /// Fades the drag image from grey (100) to white (255) over 0.5 s, then hides the state
        /// icon after the same 0.5 s. The three-value Color constructor leaves alpha at 1.
        /// </summary>
        public IEnumerator ShowUnlockEffect()
        {
            LeanTween.value(gameObject, (pValue) =>
            {
                m_DragImage.color = new Color((pValue/ 255f), (pValue / 255f), (pValue / 255f));
            }, 100f,255f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            m_ButtonState.ShowORHideStateIcon(false);
        }

        IEnumerator WaitFlyImage(PointerEventData eventData)
        { 
            yield return new WaitForSeconds(0.2f);
            base.OnCCDragEnd(eventData);
        }

        /// <summary>
        /// Scale is set back to one after the base return logic has run.
        /// </summary>
        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();
            m_DragTrans.localScale = Vector3.one;
        }

        private int m_FillUniqueId = int.MaxValue;
        /// <summary>
        /// Unlike the select slot's fill, this one drains from 1 to 0 over the skill's animation
        /// time; for example, an m_AniTime of 2 empties the tip over 2 seconds.
        /// </summary>
        private void StartFillTip()
        {
            LTDescr t = LeanTween.value(gameObject, (float pValue) =>
            {
                m_IconTip.fillAmount = pValue;
            }, 1f, 0, m_DanceSkillData.m_AniTime);
            m_FillUniqueId = t.uniqueId;
        }

        /// <summary>
        /// Cancels the stored tween, if there is one, and leaves the tip empty.
        /// </summary>
        public void StopFillTip()
        {
            if (m_FillUniqueId != int.MaxValue)
            {
                LeanTween.cancel(gameObject, m_FillUniqueId);
            }
            m_IconTip.fillAmount = 0f;
        }

        /// <summary>
        /// 初始 button 状态控制器
        /// </summary>
        private void InitStateControl()
        {
            // Without a child state control, the item keeps its prefab colours and no lock
            // handling is set up.
            m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
            if (m_ButtonState == null)
            {
                return;
            }

            CocoLockType lockType = CocoLockType.Non;
            // isFullStar comes from the global data's gym-item check for the skill's lock level.
            bool isFullStar = gameGlobalData.CheckHasGymItem(m_DanceSkillData.m_LockLevel, false);

            m_ButtonState.ShowORHideStateIcon(!isFullStar);

            // If the item is not full-star and DanceMoves is not bought, the lock type is IAP and
            // the image is grey. Otherwise the skill's own lock type is used, and the image stays
            // grey with the state icon shown until the record key for that lock level exists
            // (level 3 gives gamemoveslocklevel_3).
            if (!isFullStar && !gameGlobalData.IsPurchased(CocoStoreID.DanceMoves))
            {
                lockType = CocoLockType.IAP;
                m_DragImage.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1f);
            }
            else
            {
                if (!recordStateModel.HasKey(string.Format("gamemoveslocklevel_{0}", m_DanceSkillData.m_LockLevel)))
                {
                    m_DragImage.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1f);
                    m_ButtonState.ShowORHideStateIcon(true);
                }
                else
                {
                    m_DragImage.color = new Color(1f, 1f, 1f, 1f);
                }
                lockType = m_DanceSkillData.m_LockType;
            }

            // The item id joins the contest type name, "move_" and the 1-based skill index, so
            // index 0 gives a name ending in move_1.
            CocoLockableItemData stateData = new CocoLockableItemData
            {
                itemId = contestData.CurContestType.ToString() + "move_" + (m_DanceSkillData.m_Index + 1),
                storeProductId = CocoStoreID.DanceMoves,
                lockType = lockType,
            };

            m_ButtonState.DDNA_categoryName = contestData.CurContestType.ToString();
            m_ButtonState.InitState(stateData, dressStateModel);
            // Releasing the state control runs this item's OnClick again.
            m_ButtonState.OnReleased = OnClick;
        }

        /// <summary>
        /// Supplies the current contest type for the item id and the category name in
        /// InitStateControl.
        /// </summary>
        [Inject]
        public ContestData contestData { get; set; }
    }
}
