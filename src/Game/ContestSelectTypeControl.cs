/*
 * Runs the event-selection screen of a contest. It listens to contest step signals and, on the
 * SelectType step, slides its title, home button, score bar and event items on screen; on any
 * other step it slides them off and then destroys itself. Start fills in the country and per-event
 * scores and parks every element at its off-screen position. ShowUI tweens the elements in, and
 * the last item's tween calls ShowFinish, which sets which items accept clicks, may show a hand
 * guide, and then either opens a popup for a locked scene or plays the one-time unlock animation
 * for a new segment. While the screen is shown, a coroutine keeps swinging the main camera between
 * two poses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using ZenmeNia;
using Game;

namespace Game
{
    public class ContestSelectTypeControl : GameView
    {
        [SerializeField]
        private GameObject m_TopTitle;
        [SerializeField]
        private GameObject m_HomBtn;
        [SerializeField]
        private GameObject m_BtmScore;
        [SerializeField]
        private GameObject[] m_Items;
        [SerializeField]
        private Image m_FlagImage;
        [SerializeField]
        private Image m_Mask;
        [SerializeField]
        private Image m_GuideMask;


        [SerializeField]
        private Text m_TextCountry;
        [SerializeField]
        private Text m_ScoreTotal;

        [SerializeField]
        private Text[] m_TextScoreTypes;

        [Inject]
        public ContestStepControlSignal stepSignal { get; set; }

        [Inject]
        public ContestData ContestData { get; set; }

        [Inject]
        public GameRecordStateModel stateModel { get; set; }

        [Inject]
        public GameGlobalData GameGlobalData { get; set; }

        [Inject]
        public GameGLDControl GLDControl { get; set; }

        /// <summary>
        /// Guards PartyStepCommond so a repeated SelectType step does not replay the show animation
        /// and a repeated other step does not hide twice. ShowUI sets it and HideUI clears it.
        /// </summary>
        private bool m_IsShowed = false;

        [SerializeField]
        private ContestSelectItemView[] m_ContestItemViews;

        [SerializeField]
        private GameMyRankView m_RankView;

        protected override void Start()
        {
            // These off-screen positions are where ShowUI's tweens start from; HideUI sends the
            // title, bottom bar and items back to the same Y values.
            m_HomBtn.transform.SetLocal_X(-164);
            m_TopTitle.transform.SetLocal_Y(100);
            m_BtmScore.transform.SetLocal_Y(-85);
            m_Items.ForEach(pI => pI.transform.SetLocal_Y(700));

            m_FlagImage.SetSprite(CountryJsonData.Instance.GetRecordCountryIcon());
            m_TextCountry.text = CountryJsonData.Instance.GetRecordCountryName();
            // Scores map by index to m_TextScoreTypes in the order floor, uneven, balance, valut,
            // so the serialized text array must hold at most four entries in that order.
            float[] scores = { stateModel.ContestScoreFloor, stateModel.ContestScoreUneven, stateModel.ContestScoreBalance, stateModel.ContestScoreValut };
            for (int i = 0; i < m_TextScoreTypes.Length; ++i)
            {
                // Values of 0.01 or below count as not yet scored and show "--"; any other value
                // shows two decimals, e.g. 8.456 becomes "8.46".
                m_TextScoreTypes[i].text = (scores[i] > 0.01f) ? string.Format("{0:F2}", scores[i]) : "--";
            }
            m_ScoreTotal.text = (stateModel.PlayerLevelScore > 0.01f) ? string.Format("{0:F2}", stateModel.PlayerLevelScore) : "--";
        }

        [Inject]
        public CocoStoreControl StoreControl { get; set; }

        /// <summary>
        /// Plays the unlock animation for the current gym segment the first time that segment is
        /// reached, with touch blocked while it runs. ShowFinish starts it when the current scene
        /// is not locked.
        /// </summary>
        IEnumerator ShowLevelUpSegmentEffect()
        {
            if (StoreControl.IsPurchased(CocoStoreID.DanceMoves))
                yield break;
            // Continues only if the segment has advanced past the one last recorded, e.g. last 1
            // and current 2 goes on, while last 2 and current 2 stops here.
            if (recordStateModel.LastGYMSegment >= GlobalData.CurGYMSegment)
                yield break;
            CocoMainController.Instance.TouchEnable = false;
            yield return new WaitForEndOfFrame();
            // The segment is recorded before the animation, so the effect is not offered again for
            // this segment even if the animation is cut short.
            recordStateModel.LastGYMSegment = GlobalData.CurGYMSegment;
            // A per-segment record key adds a second once-only guard; the stored value serves only
            // as a marker.
            if (recordStateModel.HasKey("ContestSelectType_" + GlobalData.CurGYMSegment) == false)
            {
                recordStateModel.SetData("ContestSelectType_" + GlobalData.CurGYMSegment, 1);
                ContestSelectItemView curUnlockItemView = null;
                for (int i = 0; i < m_ContestItemViews.Length; i++)
                {
                    // Picks the item whose contest type, cast to int, equals the segment number;
                    // if several match, the last one wins.
                    if ((int)m_ContestItemViews[i].m_ContestType == GlobalData.CurGYMSegment)
                        curUnlockItemView = m_ContestItemViews[i];
                }
                // With no matching item there is nothing to animate, so touch is restored before
                // leaving.
                if (curUnlockItemView == null)
                {
                    CocoMainController.Instance.TouchEnable = true;
                    yield break;
                }
                // The icon is moved under the rank view for its flight, and its old parent is kept
                // so it can be put back afterwards; assigning transform.parent keeps the world
                // position.
                Transform oldParent = curUnlockItemView.m_ItemIcon.transform.parent;
                curUnlockItemView.m_ItemIcon.transform.parent = m_RankView.transform;
                curUnlockItemView.m_IconBG.SetActive(true);
                curUnlockItemView.m_ItemIcon.GetComponentInChildren<ParticleSystem>().Play();
                // For 0.8 s the icon and its particle object grow to three times their size while
                // the icon flies to the screen centre, converted to world space through the UI
                // camera. The 1.3 s wait then holds it there for about 0.5 s.
                LeanTween.scale(curUnlockItemView.m_ItemIcon.gameObject, Vector3.one * 3, 0.8f);
                LeanTween.scale(curUnlockItemView.m_ItemIcon.GetComponentInChildren<ParticleSystem>().gameObject, Vector3.one * 3, 0.8f);
                LeanTween.move(curUnlockItemView.m_ItemIcon.gameObject, CocoMainController.UICamera.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width / 2.0f, UnityEngine.Screen.height / 2.0f)), 0.8f);
                CocoAudio.PlaySound(CocoAudioID.Update_115, false);
                yield return new WaitForSeconds(1.3f);

                // Second leg: the icon takes 0.5 s to return to the rank view's icon position at
                // normal scale, then the particles stop and the rank view changes its status.
                LeanTween.move(curUnlockItemView.m_ItemIcon.gameObject, m_RankView.getIconPos(), 0.5f);
                LeanTween.scale(curUnlockItemView.m_ItemIcon.gameObject, Vector3.one, 0.5f);
                LeanTween.scale(curUnlockItemView.m_ItemIcon.GetComponentInChildren<ParticleSystem>().gameObject, Vector3.one, 0.5f);
                yield return new WaitForSeconds(0.5f);
                curUnlockItemView.m_ItemIcon.GetComponentInChildren<ParticleSystem>().Stop();

                m_RankView.changeStatus();
                CocoAudio.PlaySound(CocoAudioID.Button_Click_03, false);
                // The flown icon is hidden and returned to its old parent before the item plays
                // its own unlock effect.
                curUnlockItemView.m_ItemIcon.gameObject.SetActive(false);
                curUnlockItemView.m_ItemIcon.transform.parent = oldParent;

                yield return StartCoroutine(curUnlockItemView.ShowUnlockEffect());
                curUnlockItemView.UnlockFinished();
                // Touch comes back only after the item's unlock effect has finished.
                CocoMainController.Instance.TouchEnable = true;
            }
        }

        protected override void AddListeners()
        {
            // Every contest step is routed to PartyStepCommond; RemoveListeners drops the same
            // handler.
            stepSignal.AddListener(PartyStepCommond);
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            stepSignal.RemoveListener(PartyStepCommond);
            base.RemoveListeners();
        }
        CCGuideManager m_GuideManager;
        Coroutine m_ShowBGAniCoroutine;

        /// <summary>
        /// Only SelectType shows the screen and any other step hides it. Anything happens only when
        /// the shown state actually changes, e.g. SelectType while already shown does nothing.
        /// </summary>
        void PartyStepCommond(ContestStep pStep)
        {
            bool tShow = pStep == ContestStep.SelectType;

            if (tShow && !m_IsShowed)
            {
                ShowUI();
                m_ShowBGAniCoroutine = StartCoroutine(ShowBGAni());
            }
            else if (!tShow && m_IsShowed)
            {
                HideUI();
                // Stops the looping camera swing; a camera tween that has already started still
                // runs to its end.
                if (m_ShowBGAniCoroutine != null)
                {
                    StopCoroutine(m_ShowBGAniCoroutine);
                }
            }
        }

        // gym 2.1 镜头移动
        IEnumerator ShowBGAni()
        {
            // This loop ends only when PartyStepCommond stops the coroutine or the object is
            // destroyed.
            while (true)
            {
                LeanTween.moveLocal(CocoMainController.MainCamera.gameObject, new Vector3(8.15f, 11.9f, -27.49f), 10f);
                LeanTween.rotateLocal(CocoMainController.MainCamera.gameObject, new Vector3(23.516f, 0, 0), 10f);

                // Each wait is 0.5 s longer than the 10 s tween, so the camera reaches each pose
                // before the next tween starts.
                yield return new WaitForSeconds(10.5f);

                LeanTween.moveLocal(CocoMainController.MainCamera.gameObject, new Vector3(20.2f, 12.78f, -23.48f), 10f);
                LeanTween.rotateLocal(CocoMainController.MainCamera.gameObject, new Vector3(27.6f, -25.94f, 0.0f), 10f);

                yield return new WaitForSeconds(10.5f);
            }
        }

        void ShowUI()
        {
            m_IsShowed = true;

            // After a 0.3 s delay the home button, title and bottom bar slide to their on-screen
            // positions.
            LeanTween.moveLocalX(m_HomBtn, 65, 0.3f).setDelay(0.3f);
            LeanTween.moveLocalY(m_TopTitle, 0, 0.3f).setDelay(0.3f);

            // The bottom bar stops lower, at 55 instead of 75, when the device reports a safe
            // area.
            if (GameGlobalData.IsSafeArea())
            {
                LeanTween.moveLocalY(m_BtmScore, 55, 0.3f).setDelay(0.3f);
            }
            else
            {
                LeanTween.moveLocalY(m_BtmScore, 75, 0.3f).setDelay(0.3f);
            }

            // Items drop in one after another, each delayed by 0.3 s per index; with four items
            // the last starts at 0.9 s and ends at 1.2 s. Only the last item's tween calls
            // ShowFinish, so with no items ShowFinish is never reached.
            for (int i = 0; i < m_Items.Length; ++i)
            {
                if (i == m_Items.Length - 1)
                {
                    LeanTween.moveLocalY(m_Items[i], 0, 0.3f).setDelay(i * 0.3f).setOnComplete(ShowFinish);
                }
                else
                {
                    LeanTween.moveLocalY(m_Items[i], 0, 0.3f).setDelay(i * 0.3f);
                }
            }

            m_Mask.gameObject.SetActive(true);
        }

        [Inject]
        public GameGlobalData GlobalData { get; set; }

        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        void ShowFinish()
        {
            // ShowCompleteTimes values 0 and 1 each log their own tutorial-step analytics event;
            // later values log nothing.
            if (recordStateModel.ShowCompleteTimes == 0)
            {
                GameFlurry.DeltaDNA_TutorialStepCompleted("Gymnasium_select_event_first", 14, false, string.Empty);
            }
            else if (recordStateModel.ShowCompleteTimes == 1)
            {
                GameFlurry.DeltaDNA_TutorialStepCompleted("Gymnasium_select_event_second", 32, true, string.Empty);
            }

            for (int i = 0; i < m_Items.Length; ++i)
            {
                ContestSelectItemView tItemView = m_Items[i].GetComponent<ContestSelectItemView>();
                // On the first showing only the first item can be clicked and a hand guide points
                // at it; on later showings every item can be clicked.
                if (recordStateModel.ShowCompleteTimes == 0)
                {
                    if (i == 0)
                    {
                        m_GuideManager = CCGuideManager.Create(m_Items[i].transform.parent);
                        m_GuideManager.ShowHandClick(m_Items[i].transform.position);
                        if (tItemView != null)
                            tItemView.m_IsCanClick = true;
                    }
                    else
                    {
                        if (tItemView != null)
                            tItemView.m_IsCanClick = false;
                    }
                }
                else
                {
                    if (tItemView != null)
                        tItemView.m_IsCanClick = true;
                }
            }

            // A locked current scene opens the no-star popup instead of the unlock animation, so
            // one ShowFinish call never runs both.
            if (GlobalData.IsSceneLock(GlobalData.CurSceneID))
            {
                GameFlurry.m_CurStoreTrigger = StoreTrigger.uncontrolled;
                CocoMainController.ShowPopup("Popup/NoStarPopup", IModalMaskType.NonMasked, CocoAudioID.None);
            }
            else
            {
                StartCoroutine(ShowLevelUpSegmentEffect());
            }
        }

        IEnumerator StartUpdateUnevenBarsStory()
        {
            string tHead = "judge_02";
            string[] tTexts = new string[]
            {
                GameLocalization.Get("txt_update_unevenbars_story_new_user"),
            };
            CocoStoryDialogDataModel tDialog = CocoStoryDialogDB.GeneralLeft(tHead, tTexts);
            // The dialog has no button or mask, shows its tip and closes itself after 4 s; the
            // coroutine returns once the dialog manager's ShowDialog coroutine completes.
            tDialog.buttonEnable = false;
            tDialog.tipEnable = true;
            tDialog.hasMask = false;
            tDialog.backEvent = true;
            tDialog.autoClose = true;
            tDialog.autoCloseTime = 4.0f;
            yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowDialog(tDialog, null));
        }

        void HideStart()
        {
            // The hand guide exists only if ShowFinish created it during the first showing.
            if (m_GuideManager != null)
            {
                m_GuideManager.HideHandClick();
            }
        }

        void HideUI()
        {
            m_IsShowed = false;
            m_HomBtn.transform.SetLocal_X(-165);
            LeanTween.moveLocalY(m_TopTitle, 100, 0.3f);
            LeanTween.moveLocalY(m_BtmScore, -85, 0.3f);
            // Clicks are switched off before the items leave, so nothing can be picked while they
            // slide out.
            m_Items.ForEach(pI =>
            {
                ContestSelectItemView tItemView = pI.GetComponent<ContestSelectItemView>();
                if (tItemView != null)
                {
                    tItemView.m_IsCanClick = false;
                }
            });
            m_Mask.gameObject.SetActive(false);

            HideStart();

            // Each item's tweens are cancelled first, so a drop-in still pending from ShowUI,
            // including the last item's ShowFinish callback, does not run alongside the exit
            // tween.
            for (int i = 0; i < m_Items.Length; ++i)
            {
                LeanTween.cancel(m_Items[i]);
                LeanTween.moveLocalY(m_Items[i], 700, 0.3f).setDelay(i * 0.1f);
            }
            // The view is not reused after hiding: its object is destroyed 3 s later, after the
            // exit tweens (at most 0.3 s plus 0.1 s per item) have finished.
            LeanTween.delayedCall(3, () => { Destroy(gameObject); });
        }
    }
}
