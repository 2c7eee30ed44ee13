/*
 * Drives the dance-play screen: the step signal slides the pause button in for the PlayDance step
 * and out for every other step, and ShowCountDown plays a 3-2-1-go count. ShowProgress and
 * HideProgress bracket a recording period. During that period a coroutine counts frames, and each
 * effect the player picks in m_EffectControl is appended to contestData.CurPlayerEffectData with
 * the current frame count. HideProgress stops the coroutine stored by ShowProgress, so it must
 * follow a ShowProgress call.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class ContestPlayDanceUIControl : TabTale.GameView
    {
        [UnityEngine.SerializeField]
        private GameObject m_PauseButton;
        [UnityEngine.SerializeField]
        private Image m_CountDownImage;
        [UnityEngine.SerializeField]
        private GameObject m_SelectEffectPanel;
        [UnityEngine.SerializeField]
        private ContestEffectControl m_EffectControl;
        /// <summary>
        /// Created on first use by DanceProgress; every later read reuses it.
        /// </summary>
        private GameObject m_DanceProgress;
        [UnityEngine.SerializeField]
        private Transform m_ProgerssParent;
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
        protected override void AddListeners()
        {
            base.AddListeners();
            this.stepSignal.AddListener(ContstStepCommond);
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            this.stepSignal.RemoveListener(ContstStepCommond);
        }
        /// <summary>
        /// Any step other than PlayDance sends the pause button to x -164, even if it is already
        /// there.
        /// </summary>
        private void ContstStepCommond(ContestStep pStep)
        {
            if (pStep == ContestStep.PlayDance)
            {
                ShowUI();
            }
            else
            {
                HideUI();
            }
        }
        protected override void Start()
        {
            base.Start();
            this.m_CountDownImage.gameObject.SetActive(false);
        }
        [Inject]
        public GameRecordStateModel recordStateModel
        {
            get;
            set;
        }
        /// <summary>
        /// The prefab path depends on recordStateModel.ShowCompleteTimes: zero loads
        /// "Update/progress_3", otherwise the slot number is inserted, so slot 2 gives
        /// "Update/progress_2_1". The bar starts at local y 84, the same place HideProgress returns
        /// it to, and ShowProgress lowers it to -42.
        /// </summary>
        private GameObject DanceProgress
        {
            get
            {
                if (m_DanceProgress == null)
                {
                    if (recordStateModel.ShowCompleteTimes == 0)
                    {
                        m_DanceProgress = CocoLoad.Instantiate("Update/progress_3", m_ProgerssParent, CocoLoad.TransStayOption.Local);
                    }
                    else
                    {
                        m_DanceProgress = CocoLoad.Instantiate("Update/progress_" + contestData.GetSlot().ToString() + "_1", m_ProgerssParent, CocoLoad.TransStayOption.Local);
                    }
                    m_DanceProgress.transform.SetLocal_Y(84.0f);
                }
                return m_DanceProgress;
            }
        }
        private void ShowUI()
        {
            LeanTween.moveLocalX(m_PauseButton, 64f, 0.5f).setEase(LeanTweenType.easeOutBack);
        }
        private void HideUI()
        {
            LeanTween.moveLocalX(m_PauseButton, -164f, 0.5f).setEase(LeanTweenType.easeInBack);
        }
        /// <summary>
        /// The bar is reset before subscribing, and the counter restarts at zero, so recorded times
        /// are frame counts since this call.
        /// </summary>
        public void ShowProgress()
        {
            LeanTween.moveLocalY(DanceProgress, -42f, 0.5f).setEase(LeanTweenType.easeOutCubic);
            InitProgress();
            LeanTween.moveLocalX(m_SelectEffectPanel, 0, 0.5f).setEase(LeanTweenType.easeOutCubic);
            m_EffectControl.OnSelectEffect += OnSelectEffect;
            // The counter coroutine loops until HideProgress stops it.
            m_RecordCoroutine = StartCoroutine(recordSelectEffect());
        }
        public void HideProgress()
        {
            LeanTween.moveLocalY(DanceProgress, 84f, 0.5f).setEase(LeanTweenType.easeInCubic);
            LeanTween.moveLocalX(m_SelectEffectPanel, 300, 0.5f).setEase(LeanTweenType.easeInCubic);
            m_EffectControl.OnSelectEffect -= OnSelectEffect;
            StopCoroutine(m_RecordCoroutine);
        }
        /// <summary>
        /// Expects the bar to have at least one child per selected skill; each of those children
        /// has its "grey" overlay hidden and its fill cleared.
        /// </summary>
        private void InitProgress()
        {
            for (int i = 0; i < contestData.SelectSkills.Count; i++)
            {
                Transform pChild = DanceProgress.transform.GetChild(i);
                pChild.Find("grey").gameObject.SetActive(false);
                pChild.GetComponent<Image>().fillAmount = 0f;
            }
        }
        /// <summary>
        /// pPercent is an Image fill amount, so 0 is empty and 1 is full.
        /// </summary>
        public void SetProgress(int pIndex, float pPercent)
        {
            Transform child = DanceProgress.transform.GetChild(pIndex);
            child.GetComponent<Image>().fillAmount = pPercent;
        }
        /// <summary>
        /// Each of the four steps swaps the sprite, grows the image to 2x over 0.4 s and then back
        /// to 1x over 0.4 s, plays a click and waits 1 s. The whole count takes about 4 s before
        /// the image is hidden, and it returns at once if no image is assigned.
        /// </summary>
        public IEnumerator ShowCountDown()
        {
            if (m_CountDownImage == null)
            {
                yield break;
            }
            m_CountDownImage.gameObject.transform.localScale = Vector3.one;
            m_CountDownImage.gameObject.SetActive(true);

            CocoSprite.SetSprite(m_CountDownImage, "tip_3");
            LeanTween.scale(m_CountDownImage.gameObject, Vector3.one * 2f, 0.4f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
            {
                LeanTween.scale(m_CountDownImage.gameObject, Vector3.one, 0.4f);
            });
            CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
            yield return new WaitForSeconds(1f);

            CocoSprite.SetSprite(m_CountDownImage, "tip_2");
            LeanTween.scale(m_CountDownImage.gameObject, Vector3.one * 2f, 0.4f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
            {
                LeanTween.scale(m_CountDownImage.gameObject, Vector3.one, 0.4f);
            });
            CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
            yield return new WaitForSeconds(1f);

            CocoSprite.SetSprite(m_CountDownImage, "tip_1");
            LeanTween.scale(m_CountDownImage.gameObject, Vector3.one * 2f, 0.4f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
            {
                LeanTween.scale(m_CountDownImage.gameObject, Vector3.one, 0.4f);
            });
            CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
            yield return new WaitForSeconds(1f);

            CocoSprite.SetSprite(m_CountDownImage, "tip_go", true);
            LeanTween.scale(m_CountDownImage.gameObject, Vector3.one * 2f, 0.4f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
            {
                LeanTween.scale(m_CountDownImage.gameObject, Vector3.one, 0.4f);
            });
            CocoAudio.PlaySound(CocoAudioID.Button_Click_20, false);
            yield return new WaitForSeconds(1f);
            m_CountDownImage.gameObject.SetActive(false);
            yield break;
        }
        /// <summary>
        /// Frames counted since the last ShowProgress; at 60 frames per second, a pick made two
        /// seconds in records 120.
        /// </summary>
        private int m_Time = 0;
        private Coroutine m_RecordCoroutine;
        private IEnumerator recordSelectEffect()
        {
            m_Time = 0;
            while (true)
            {
                // Waiting for end of frame makes the count advance once per rendered frame.
                yield return new WaitForEndOfFrame();
                m_Time++;
            }
        }
        /// <summary>
        /// The list is created on the first selection, and entries keep the order in which the
        /// picks arrived.
        /// </summary>
        private void OnSelectEffect(ContestCategory pCategory, int pIndex)
        {
            if (contestData.CurPlayerEffectData == null)
            {
                contestData.CurPlayerEffectData = new List<GameSceneEffectData>();
            }
            contestData.CurPlayerEffectData.Add(new GameSceneEffectData(m_Time, pCategory, pIndex));
        }
    }
}
