using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The move selection step: the list of moves (built from the move catalogue) and the slots of
    /// the show. A move tapped goes into the first empty slot, one dropped on a slot into that one;
    /// the play buttons light up once a slot holds a move; SaveSelectSkill hands the slots' moves
    /// (empty slots as null) to ContestData.
    /// </summary>
    public class GameDanceSelectDanceUIControl : GameView
    {
        [SerializeField]
        private CocoScrollControl m_SkillScroll;
        [SerializeField]
        private GameDanceSelectSkillItemButton[] m_SelectSkillItems = new GameDanceSelectSkillItemButton[0];
        [SerializeField]
        private GameDanceShowSkillButton[] m_PlayButtons = new GameDanceShowSkillButton[0];
        [SerializeField]
        private GameObject m_MainPanel;
        /// <summary>A drop within this many pixels of a slot's icon lands in it.</summary>
        [SerializeField]
        private float m_SlotRadius = 60f;

        [Inject]
        public ContestData contestData { get; set; }
        [Inject]
        public ContestStepControlSignal stepSignal { get; set; }
        [Inject]
        public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set; }

        private Coroutine m_ShowCoroutine;
        private bool m_Inited;

        protected override void AddListeners()
        {
            base.AddListeners();
            stepSignal.AddListener(OnStep);
            danceSkillItemBtnClick.AddListener(OnSkillItemClick);
        }

        protected override void RemoveListeners()
        {
            stepSignal.RemoveListener(OnStep);
            danceSkillItemBtnClick.RemoveListener(OnSkillItemClick);
            base.RemoveListeners();
        }

        private void OnStep(ContestStep step)
        {
            bool show = step == ContestStep.DesignDance;
            m_MainPanel.SetActive(show);
            if (show && !m_Inited)
            {
                Init();
            }
        }

        public void Init()
        {
            m_Inited = true;
            foreach (GameSkillsData skill in GameSkillsData.Catalogue())
            {
                GameDanceSkillListItemButton.Create(this, skill, m_SkillScroll.GridGroup.transform);
            }
            m_SkillScroll.InitSize();
            foreach (GameDanceShowSkillButton button in m_PlayButtons)
            {
                button.ChangeButtonStatus(false);
            }
        }

        private void OnSkillItemClick(GameDanceSkillListItemButton button, GameDanceSelectSkillItemButton slot)
        {
            if (slot != null)
            {
                slot.AddSkill(button, Resources.Load<Sprite>(button.DanceSkillData.m_IconPath));
            }
        }

        /// <summary>The first empty slot that is open, where a tapped move goes; null when none is left.</summary>
        public GameDanceSelectSkillItemButton GetLastSelectSkill()
        {
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                if (!slot.IsFill && !slot.IsLock)
                {
                    return slot;
                }
            }
            return null;
        }

        /// <summary>The slot under a screen point (within m_SlotRadius of its icon), or null.</summary>
        public GameDanceSelectSkillItemButton GetTouchSelectSkillItem(Vector2 screenPos)
        {
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                if (Vector2.Distance(CCTool.GetUIToScreenPos(slot.GetIconPos()), screenPos) <= m_SlotRadius)
                {
                    return slot;
                }
            }
            return null;
        }

        /// <summary>The play buttons work while at least one slot holds a move.</summary>
        public void ShowPlayDanceButton()
        {
            bool any = false;
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                any |= slot.IsFill;
            }
            foreach (GameDanceShowSkillButton button in m_PlayButtons)
            {
                button.ChangeButtonStatus(any);
            }
        }

        /// <summary>Each open slot's move, in slot order; an empty slot gives null.</summary>
        public void SaveSelectSkill()
        {
            StopCurSelectSkill();
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                if (!slot.IsLock)
                {
                    contestData.AddSelectSkill(slot.IsFill ? slot.SkillData : null);
                }
            }
        }

        /// <summary>Previews the chosen moves on the dancer one after another, filling each slot's bar as it plays.</summary>
        public void ShowCurSelectSkill()
        {
            StopCurSelectSkill();
            m_ShowCoroutine = StartCoroutine(ShowSelectSkills());
        }

        public void StopCurSelectSkill()
        {
            if (m_ShowCoroutine != null)
            {
                StopCoroutine(m_ShowCoroutine);
                m_ShowCoroutine = null;
            }
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                slot.StopFillTip();
            }
        }

        private IEnumerator ShowSelectSkills()
        {
            ContestSceneManager manager = FindObjectOfType<ContestSceneManager>();
            foreach (GameDanceSelectSkillItemButton slot in m_SelectSkillItems)
            {
                if (!slot.IsFill)
                {
                    continue;
                }
                manager.ShowCurSkill(slot.SkillData);
                slot.StartFillTip();
                yield return new WaitForSeconds(slot.SkillData.m_AniTime);
                slot.StopFillTip();
            }
            m_ShowCoroutine = null;
        }
    }
}
