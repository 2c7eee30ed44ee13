/*
 * Plays back a recorded dance clip in a popup and lets the player give it one to three votes. Init
 * subscribes to the record manager's finish and play events, shows its render texture, and starts
 * a fixed 15-second progress tween. Voting sets m_CanClosePop. If playback has already finished,
 * the popup closes after a one-second delay; otherwise it closes when OnRecordVideoFinish fires.
 * ClosePopup removes the event handlers and cleans up the video.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GameDanceVideoPopup: CocoGenericPopupBase
	{
		[SerializeField]
		private GameObject[] m_Vote;

		[SerializeField]
		private GameObject m_PlayBtn;

		[SerializeField]
		private GameObject m_ReplayBtn;

		[SerializeField]
		private Text m_VideoName;

        [SerializeField]
        private Text m_VideoTime;

		[SerializeField]
		private Image m_VideoBar;

		[SerializeField]
		private Image m_VideoBar01;

		[SerializeField]
		private GameObject m_Tip;

		[SerializeField]
		private RawImage m_RowImage;

		private bool m_CanClosePop;
		private bool m_PlayFinish;

		private int m_VoteNum;

		[Inject]
		public GameRecordManage recordVideoManage {get; set;}

		[Inject]
		public GameGlobalData gameGlobalData {get; set;}

		protected override void Init ()
		{
			base.Init ();

			m_PlayBtn.SetActive(false);
			m_ReplayBtn.SetActive(false);
			m_VideoName.text = GameLocalization.Get("txt_vote_clip_by")+" "+recordVideoManage.ClipName;
			// These handlers are removed again in ClosePopup.
			recordVideoManage.RecordVideoFinish += OnRecordVideoFinish;
			recordVideoManage.RecordVideoPlay += ShowVideoBar;

			m_RowImage.texture = recordVideoManage.RenderTexture;

			// Starts the bar for the first playback. A replay restarts it through the
			// RecordVideoPlay event.
			ShowVideoBar ();

			if (!gameGlobalData.FirstTimeFlowFinished) {
				CocoFlurry.LogEvent ("FirstTimeFlow_13_Voting_Video_Start");
			}
		}

		private void ShowVideoBar()
		{
			m_PlayFinish = false;
			// Tweens 0 to 15 over 15 seconds, so the value is the elapsed seconds. For example, at
			// 7.4 the label reads "00:07", m_VideoBar is about 0.49 and m_VideoBar01 is about
			// 0.59.
			LeanTween.value (gameObject, 0.0f, 15f, 15f).setOnUpdate((float pPercent) => {
				m_VideoTime.text = string.Format("00:{0:D2}", (int)(pPercent)); 
				m_VideoBar.fillAmount = pPercent/15.0f;
				// Keeps this bar 0.1 ahead of m_VideoBar. Unity's Image clamps fillAmount to the 0
				// to 1 range.
				m_VideoBar01.fillAmount = pPercent/15.0f +0.1f;
			}).setOnComplete(() => {
				// Completion marks playback done, so a later vote closes the popup through
				// DelayClose.
				m_PlayFinish = true;
				m_Tip.SetActive(true);
			});
		}

		protected override void Clean ()
		{
			if(m_RowImage!=null)
				m_RowImage.texture = null;
			
			m_Vote = null;
			m_PlayBtn = null;
			m_ReplayBtn = null;
			m_VideoName = null;
			m_VideoTime = null;
			m_VideoBar = null;
			m_VideoBar01 = null;
			m_Tip = null;
			gameGlobalData = null;

			base.Clean ();
		}

		[Inject]
		public GameGlobalData GlobalData {get; set;}

		private void OnRecordVideoFinish()
		{
			m_ReplayBtn.SetActive (true);
			// The popup closes here only if a vote was already cast while the clip was still
			// playing.
			if (m_CanClosePop) {
				m_Tip.SetActive (false);
				CloseBtnClick ();
			}
		}

		protected override void OnButtonClickWithButtonName (string pButtonName)
		{
			base.OnButtonClickWithButtonName (pButtonName);

			switch (pButtonName) {
				case "DanceVote01":
					m_VoteNum = 1;
					m_Tip.SetActive(false);
					m_CanClosePop = true;

					if (!gameGlobalData.FirstTimeFlowFinished) {
						CocoFlurry.LogEvent ("FirstTimeFlow_13a_Vote");
					}

					break;
				case "DanceVote02":	
					m_VoteNum = 2;
					m_Tip.SetActive(false);
					m_CanClosePop = true;

					if (!gameGlobalData.FirstTimeFlowFinished) {
						CocoFlurry.LogEvent ("FirstTimeFlow_13a_Vote");
					}

					break;
				case "DanceVote03":	
					m_VoteNum = 3;
					m_Tip.SetActive(false);
					m_CanClosePop = true;

					if (!gameGlobalData.FirstTimeFlowFinished) {
                        CocoFlurry.LogEvent ("FirstTimeFlow_13a_Vote");
					}

					break;

				case "VideoPlay":


					break;
				case "VideoRePlay":
				
					m_ReplayBtn.SetActive(false);
					recordVideoManage.PlayDance();
					break;
			}

			// This is reached after a vote once the 15-second bar has completed. A vote cast
			// earlier waits for OnRecordVideoFinish instead.
			if (m_CanClosePop && m_PlayFinish) {
				m_Tip.SetActive (false);
				StartCoroutine (DelayClose ());
			}

			// Runs on every button click, including replay, so the shown votes always match
			// m_VoteNum.
			AddVote();
		}

		protected override void ClosePopup ()
		{
			base.ClosePopup ();
			if (recordVideoManage != null) {
				recordVideoManage.RecordVideoFinish -= OnRecordVideoFinish;
				recordVideoManage.RecordVideoPlay -= ShowVideoBar;
				recordVideoManage.CleanVideo ();
				recordVideoManage = null;
			}
		}

		private void AddVote()
		{
			for(int i = 0 ;  i < m_Vote.Length ; i ++)
			{
				// Shows the first m_VoteNum vote objects. For example, m_VoteNum 2 with three
				// objects shows indices 0 and 1 and hides index 2.
				m_Vote[i].SetActive(i < m_VoteNum);
			}
		}

		private IEnumerator DelayClose()
		{
			// Touch stays disabled during the one-second wait, so no other input reaches the popup
			// before it closes.
			CocoMainController.Instance.TouchEnable = false;
			yield return new WaitForSeconds (1.0f);
			CloseBtnClick ();
			CocoMainController.Instance.TouchEnable = true;
		}
	}
}
