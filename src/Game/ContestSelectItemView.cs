/*
 * A menu button for one contest type that decides whether the type is locked and, on click, either
 * starts that contest or opens the mini store for the DanceMoves item. Start counts how many of
 * the type's three gym levels the player owns, replaces the count with 3 when DanceMoves has been
 * bought, and then shows the lock or a level icon. Store updates reapply the purchase check
 * through the signal, and UnlockFinished clears the lock directly. A click starts the flow only
 * while no contest type is chosen yet; it then sets the chosen type and dispatches the next step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class ContestSelectItemView : ZenmeNia.CocoUINormalButton
    {
        [UnityEngine.SerializeField]
        private ContestSceneManager m_ContestSceneManager;
        protected GameButtonStateControl m_StateControl;
        [SerializeField]
        public GameObject m_LockObj;
        public GameObject m_ItemIcon;
        public GameObject m_IconBG;
        [SerializeField]
        public ContestType m_ContestType;
        public bool m_IsCanClick;
        /// <summary>
        /// Number of gym levels owned for this contest type, from 0 to 3; a DanceMoves purchase
        /// forces it to 3.
        /// </summary>
        private int mOwnerGym;
        [SerializeField]
        private Image m_LevelIcon;
        [SerializeField]
        private Image lockBG;
        [SerializeField]
        private Text lockTxt;
        [SerializeField]
        private Image lockMask;
        [Inject]
        public ContestStepControlSignal stepSignal
        {
            get;
            set;
        }
        [Inject]
        public ContestData contestData
        {
            get;
            set;
        }
        [Inject]
        public CocoStoreUpdateStateSignal UpdateStoreStateSingal
        {
            get;
            set;
        }
        [Inject]
        public CocoStoreControl StoreControl
        {
            get;
            set;
        }
        [Inject]
        public GameRecordStateModel stateModel
        {
            get;
            set;
        }
        [Inject]
        public GameGlobalData gameGlobalData
        {
            get;
            set;
        }
        /// <summary>
        /// Starts locked; Start is the first place it can become false.
        /// </summary>
        private bool m_IsLocked = true;
        /// <summary>
        /// The owned count is computed first so the purchase check can override it, and
        /// ChangeStatus then shows the result.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            m_LevelIcon.gameObject.SetActive(false);
            CheckIsLock();
            OnUpdateStoreHandler();
            ChangeStatus();
        }
        /// <summary>
        /// Each of the four listed types maps to its own three gym levels; any other type keeps a
        /// count of 0 and so stays locked here.
        /// </summary>
        private void CheckIsLock()
        {
            switch (m_ContestType)
            {
                case ContestType.Floor:
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Beginner_I))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Beginner_II))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Beginner_III))
                    {
                        mOwnerGym++;
                    }
                    break;
                case ContestType.UnevenBars:
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Advanced_I))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Advanced_II))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Advanced_III))
                    {
                        mOwnerGym++;
                    }
                    break;
                case ContestType.BalanceBeam:
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Pro_I))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Pro_II))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Pro_III))
                    {
                        mOwnerGym++;
                    }
                    break;
                case ContestType.Vault:
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Champ_I))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Champ_II))
                    {
                        mOwnerGym++;
                    }
                    if (gameGlobalData.CheckHasGymItem(GYMLevel.Level_Champ_III))
                    {
                        mOwnerGym++;
                    }
                    break;
                default:
                    break;
            }
            this.m_IsLocked = (mOwnerGym == 0);
        }
        /// <summary>
        /// The icon name is the lower-case type plus 4 minus the owned count in three digits: Floor
        /// with one level owned gives "floor_003", and with all three gives "floor_001". While
        /// locked, the icon is left as it is, which Start has hidden.
        /// </summary>
        private void ChangeStatus()
        {
            m_LockObj.SetActive(m_IsLocked);
            if (!m_IsLocked)
            {
                string loadName = string.Format("{0}_{1:D3}", m_ContestType.ToString().ToLower(), 4 - mOwnerGym);
                CocoSprite.SetSprite(m_LevelIcon, loadName);
                m_LevelIcon.gameObject.SetActive(true);
            }
        }
        protected override void AddListeners()
        {
            base.AddListeners();
            this.UpdateStoreStateSingal.AddListener(OnUpdateStoreHandler);
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            this.UpdateStoreStateSingal.RemoveListener(OnUpdateStoreHandler);
        }
        [Inject]
        public CocoGlobalRecordModel globalRecordModel
        {
            get;
            set;
        }
        /// <summary>
        /// Does nothing until DanceMoves is purchased; after that, the item counts as holding all
        /// three levels.
        /// </summary>
        private void OnUpdateStoreHandler()
        {
            if (!StoreControl.IsPurchased(CocoStoreID.DanceMoves))
            {
                return;
            }
            this.m_IsLocked = false;
            this.mOwnerGym = 3;
            ChangeStatus();
        }
        /// <summary>
        /// Clears the lock but keeps the owned count, so the icon name uses whatever count is
        /// stored.
        /// </summary>
        public void UnlockFinished()
        {
            this.m_IsLocked = false;
            ChangeStatus();
        }
        /// <summary>
        /// Both guards drop the click: m_IsCanClick must be set, and no contest type may be chosen
        /// yet. The analytics key uses the lock state as it is at click time.
        /// </summary>
        protected override void OnClick()
        {
            if (!this.m_IsCanClick)
            {
                return;
            }
            if (this.contestData.CurContestType != ContestType.None)
            {
                return;
            }
            CocoFlurry.LogEvent("Main_scene_select_event", "Event_type", GetFlurryKey(this.m_IsLocked));
            GameFlurry.DeltaDNA_UIInteraction(this.m_ContestType.ToString(), UIType.Item, true, string.Empty);
            if (!this.m_IsLocked)
            {
                doWork();
            }
            else
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.click;
                GameFlurry.m_CurStoreItem = this.m_ContestType.ToString();
                CocoMainController.Instance.ShowMiniStorePopup(CocoStoreID.DanceMoves, CocoMiniStoreOpenType.ItemClickMiniStore);
            }
        }
        /// <summary>
        /// Repeats the chosen-type guard, then sets CurContestType, so a later click on this item
        /// returns early while it stays set. The step is Compete when FlowStep is 1 and
        /// DanceSelectUI otherwise.
        /// </summary>
        private void doWork()
        {
            if (this.contestData.CurContestType != ContestType.None)
            {
                return;
            }
            this.contestData.CurContestType = this.m_ContestType;
            FindObjectOfType<GameDanceSelectDanceUIControl>().Init();
            this.m_ContestSceneManager.SetRoleAnimator();
            ContestStep pStep = (this.stateModel.FlowStep == 1) ? ContestStep.Compete : ContestStep.DanceSelectUI;
            this.stepSignal.Dispatch(pStep);
            if (!this.gameGlobalData.FirstTimeFlowFinished)
            {
                CocoFlurry.LogEvent("FirstTimeFlow_8a_Select_event",
                    "Event_type", this.m_ContestType.ToString());
            }
            // "Previous" carries the key saved by the prior selection, since ContestLastType is
            // only overwritten after these events are logged.
            var attributes = new Dictionary<string, object>()
            {
                { "Top_gymnast_rank",VideoData.Instance.GetGymnastLevel()},
                {"Top_country_rank",CountryScoreData.Instance.curCountryIndex},
                {"Popularity",VideoData.Instance.CharacterPopularCurIndex },
                {"Previous",stateModel.ContestLastType },
                {"Country",CountryJsonData.Instance.GetRecordCountryName() }
            };
            if (m_IsLocked)
                CocoFlurry.LogEvent(string.Format("Main_scene_{0}_selected_locked", gameObject.name), attributes);
            else
                CocoFlurry.LogEvent(string.Format("Main_scene_{0}_selected_unlocked", gameObject.name), attributes);
            stateModel.ContestLastType = GetFlurryKey(this.m_IsLocked);
        }
        /// <summary>
        /// DanceMoves yields its bare name; other types get a lock suffix, so Floor while locked
        /// gives "Floor_locked".
        /// </summary>
        private string GetFlurryKey(bool pIsLock)
        {
            if (m_ContestType == ContestType.DanceMoves)
            {
                return this.m_ContestType.ToString();
            }
            string flurryKey = this.m_ContestType + "_" + (pIsLock ? "locked" : "unlocked");
            return flurryKey;
        }
        /// <summary>
        /// Fades the lock background and text from opaque to clear over 0.5 s, then the mask from
        /// alpha 93/255 to 0 over 0.3 s; the waits let a caller yield on the whole 0.8 s sequence.
        /// </summary>
        public IEnumerator ShowUnlockEffect()
        {
            LeanTween.value(gameObject, delegate (float value)
            {
                lockBG.color = new Color(1, 1, 1, value);
                lockTxt.color = new Color(1, 1, 1, value);
            }, 1f, 0, 0.5f);
            yield return new WaitForSeconds(0.5f);
            LeanTween.value(gameObject, delegate (float value)
            {
                lockMask.color = new Color(1, 1, 1, value);
            }, 93f / 255f, 0, 0.3f);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
