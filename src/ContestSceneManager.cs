/*
 * Runs the contest scene as a step machine. Every stage change arrives as a ContestStep through
 * stepSignal and is handled in PartyStepCommond, which stores it in contestData.curDanceStep,
 * resets the camera field of view and the footstep follower, then sets up the camera, popup,
 * dialog or coroutine for that step. Popup-close and dialog-close callbacks move the flow on by
 * dispatching the next step, so a show runs PlayDance, SaveVideo, ViewVideo, ShowFinalScore,
 * GetPride, then a rate prompt or the map. The PlayDance coroutine chains camera animations with
 * role clips, walks the chosen skills across stage points held by poseControl, then updates saved
 * progress and builds two podium rivals for ShowGetPride. Touch and field-of-view settings saved
 * in OnRegister are restored in OnUnRegister, and objects spawned here are destroyed in
 * cleanCharacter.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using Game;

public class ContestSceneManager : GameGenericSceneBase
{
	[SerializeField] Transform CameraAnimRoot;
	[SerializeField] DancePosControl poseControl;
	[SerializeField] GameTalkControl talkControl;
	[SerializeField] GameObject podium;
	[SerializeField] ContestStep startStep;
	[SerializeField] ContestEventTip eventTip;

	[SerializeField] ParticleSystem effect1;
	[SerializeField] ParticleSystem effect2;

	[SerializeField] ShowDropRoseView roseEffect;

	[SerializeField] GameFollowName[] gameFollowName;
	[SerializeField] GameFollowName myRoleName;
	Vector3[] m_SelectDanceStartPos;

	/// <summary>
	/// Top dress items that initCharacter hides for the contest and cleanCharacter shows again.
	/// </summary>
	List<CocoDressItemModelSet> topCloth;
	
	[SerializeField] GameObject flagsPanel;
	
	/// <summary>
	/// Camera pose stored by the last stage category pick. Vector3.zero means no stored pose, and
	/// PartyStepCommond then uses the default Decorate pose instead.
	/// </summary>
	Vector3 lastPos = Vector3.zero;
	Vector3 lastRote = Vector3.zero;
	/// <summary>
	/// Rotation the role is put back to after skill previews, on the podium and in cleanCharacter.
	/// </summary>
	Vector3 originRotate;
	
	[Inject] public ContestStepControlSignal stepSignal { get; set;}
	[Inject] public GameDanceSkillItemBtnClickSignal danceSkillItemBtnClick { get; set;}
	[Inject] public ContestData contestData { get;set;}
	[Inject] public CocoDressupData dressData { get;set;}
	[Inject] public GameTalkDialogCloseSignal talkDialogCloseSignal { get; set;}
	[Inject] public GameRecordManage recordManager { get; set; }
	[Inject] public GameVideoRecordModel videoRecordModel { get; set; }
	[Inject] public IRateUsService rateUsService { get; set; }
	[Inject] public ProgressData progressData { get; set; }
	
	ContestDesignStageControl designStageControl;
	GameDanceSelectDanceUIControl DanceSkillUIControl;
	ContestPlayDanceUIControl playDanceUIControl;
	PrizePanelControl prizePanelControl;
	Camera mainCamera;
	FootSoundControl soundControl;
	/// <summary>
	/// Input.multiTouchEnabled and the camera field of view as they were on entry, restored in
	/// OnUnRegister.
	/// </summary>
	bool recordTouch;
	RateUsService m_RateUsService;
	float recordView;
	/// <summary>
	/// Each subscription here is undone in RemoveListeners. The PausePopup events are static, so
	/// they would keep calling into this scene if they were not removed.
	/// </summary>
	protected override void AddListeners()
	{
		base.AddListeners();
		danceSkillItemBtnClick.AddListener(OnDanceSkillItemBtnClick);
		stepSignal.AddListener(PartyStepCommond);
		talkDialogCloseSignal.AddListener(OnDialogClose);
		PausePopup.OnPopupOpen += PauseSound;
		PausePopup.OnPopupClose += ResumeSound;
		GameCameraAniControl.mainCamera = Camera.main;
		if(!gameGlobalData.FirstTimeFlowFinished)
		{
			CocoFlurry.LogEvent("FirstTimeFlow_8_Enter_Competition");
		}
	}
	
	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		danceSkillItemBtnClick.RemoveListener(OnDanceSkillItemBtnClick);
		stepSignal.RemoveListener(PartyStepCommond);
		talkDialogCloseSignal.RemoveListener(OnDialogClose);
		PausePopup.OnPopupOpen -= PauseSound;
		PausePopup.OnPopupClose -= ResumeSound;
		GameCameraAniControl.mainCamera = null;
	}
	
	/// <summary>
	/// Leaving the finished-star flow starts the show.
	/// </summary>
	protected override void SceneComplete()
	{
		stepSignal.Dispatch(ContestStep.PlayDance);
	}

	protected override void OnRegister()
	{
		mainCamera = Camera.main;
		// Multi-touch is saved before it is turned off so that OnUnRegister can put back the
		// user's setting.
		recordTouch = Input.multiTouchEnabled;
		Input.multiTouchEnabled = false;
		// Cast to the concrete type so ShowRate can read NeverShow. The cast throws
		// InvalidCastException if another IRateUsService implementation is injected.
		m_RateUsService = (RateUsService) rateUsService;
		// Saved because the steps set the field of view to 55 or 50 and the podium tweens it to
		// 20.
		recordView = mainCamera.fieldOfView;
		base.OnRegister ();
	}

	protected override void OnUnRegister ()
	{
		Input.multiTouchEnabled = recordTouch;
		mainCamera.fieldOfView = recordView;
		// Leaving once the show has begun, at PlayDance or any later step, clears rewarded-video
		// use and the star counters. Leaving during either design step, or before any step, keeps
		// them.
		if(contestData.curDanceStep != ContestStep.DesignDance && contestData.curDanceStep != ContestStep.DesignStage && contestData.curDanceStep != ContestStep.None)
		{
			GlobalData.ClearRvUseState();
			recordStateModel.currentStar = 0;
			progressData.originStar = 0;
			progressData.CleanSceneFinishStar();
		}
		// Closes the duration timer that AddScenePartFlurry left open for the current section.
		if(!curSendKey.IsNullOrEmpty())
		{
			EndSceneDuration(curSendKey + "_duration_unlocked");
		}
		base.OnUnRegister ();
	}
	
	/// <summary>
	/// Each known popup key moves the flow to its next step, and any other key falls through to the
	/// base handler.
	/// </summary>
	protected override void OnPopupClose (string key)
	{
		if(key.Equals("SaveVideo"))
		{
			roseEffect.HideRoseEffect();
			stepSignal.Dispatch(ContestStep.ViewVideo);
		}
		else if(key.Equals("FinalScore"))
		{
			// Full-version owners go straight to the podium. Others see SpecialOffer first, and
			// its own close branch also dispatches GetPride, so both paths reach the podium.
			if(gameGlobalData.IsPurchased(CocoStoreID.FullVersion))
			{
				stepSignal.Dispatch(ContestStep.GetPride);
			}
			else
			{
				ShowPopup("SpecialOffer",IModalMaskType.NonMasked);
				if(!gameGlobalData.FirstTimeFlowFinished)
				{
					CocoFlurry.LogEvent("FirstTimeFlow_15_Special_Offer_PoUp_Open");
				}
			}
		}
		else if(key.Equals("recordVideo"))
		{
			stepSignal.Dispatch(ContestStep.ShowFinalScore);
			ResumeSound();
		}
		else if(key.Equals("Rateus"))
		{
			CocoMainController.EnterScene(CocoSceneID.Map);
		}
		else if(key.Equals("SpecialOffer"))
		{
			stepSignal.Dispatch(ContestStep.GetPride);
		}
		else if(key.Equals("NoStarPopup"))
		{
			// NoStarPopup is opened by AddSceneLock. If the scene is still locked when it closes,
			// the player goes to the map; otherwise play starts at startStep.
			if(GlobalData.IsSceneLock(GlobalData.CurSceneID))
			{
				m_SceneLock = true;
				CocoMainController.EnterScene(CocoSceneID.Map);
			}
			else
			{
				stepSignal.Dispatch(startStep);
			}
		}
		else
		{
			base.OnPopupClose(key);
		}
	}
	
	protected override void PlayEnd ()
	{
		CocoAudio.StopSound ();
		base.PlayEnd ();
	}
	
	/// <summary>
	/// Handles the dialogs opened by talkControl in the ViewVideo and ShowFinalScore steps.
	/// </summary>
	void OnDialogClose(DanceDialogType type)
	{
		switch (type)
		{
		case DanceDialogType.DanceDialog_DanceVideo:
			// Shows a random recorded video under a random player name. Sound stays paused until
			// the "recordVideo" popup closes, and that close also dispatches ShowFinalScore.
			GameVideoData randvideo = GlobalData.RandomVideoData();
			// Integer Random.Range excludes its maximum, so the index falls in 0..Length-1.
			string recordMan = RankData.Instance.GamePlayersName[UnityEngine.Random.Range(0,RankData.Instance.GamePlayersName.Length)];
			recordManager.ShowVideo(randvideo,recordMan,true);
			PauseSound();
			break;
		case DanceDialogType.DanceDialog_DanceResult:
			ShowPopup("Popup/FinalScorePopup",IModalMaskType.NonMasked);
			break;
		}
	}

	void PauseSound()
	{
		CocoAudio.PauseOnTarget(designStageControl.m_Scene_music, true);
		CocoAudio.PauseSound(true);
	}

	/// <summary>
	/// Scene music is unpaused only once canPlay is set in PlayDance, so resuming during design or
	/// the intro does not start it early. Other sounds are always unpaused.
	/// </summary>
	void ResumeSound()
	{
		if(canPlay)
		{
			CocoAudio.PauseOnTarget(designStageControl.m_Scene_music, false);
		}
		CocoAudio.PauseSound(false);
	}

	/// <summary>
	/// Switches the role to the contest animator and turns off automatic clip switching, so this
	/// scene picks every clip itself.
	/// </summary>
	protected override void initCharacter ()
	{
		base.initCharacter ();
		m_CurRole.Animation.SetAnimatorController("contest_animator");
		m_CurRole.Animation.SetAutoSwithEnable(false);
		topCloth = m_CurRole.Dress.GetDressItemsByCategory("top");
		if (topCloth != null){
			foreach (CocoDressItemModelSet item in topCloth) {
				item.IsActive = false;
			}
		}
		// A separate footstep follower takes over from the role's own sounds. PartyStepCommond
		// turns it off on each step change and back on only for DesignDance and PlayDance.
		soundControl = CocoLoad.Instantiate("DanceEffect/jumpSoundControl", transform, CocoLoad.TransStayOption.Non).GetComponent<FootSoundControl>();
		soundControl.Follower = m_CurRole.transform;
		m_CurRole.Animation.SetSoundEnable(false);
	}

	/// <summary>
	/// Undoes initCharacter and destroys what the show and podium created. Each block checks for
	/// null because these objects exist only if their steps were reached.
	/// </summary>
	protected override void cleanCharacter ()
	{
		if (topCloth != null){
			foreach (CocoDressItemModelSet item in topCloth) {
				item.IsActive = true;
			}
		}
		if(soundControl!= null)
		{
			DestroyObject(soundControl.gameObject);
			soundControl = null;
		}
		m_CurRole.Shadow.gameObject.SetActive(true);
		m_CurRole.transform.localEulerAngles = originRotate;
		GameCameraAniControl.ClearCameraAnim();


		if (prizeList != null) {
			foreach (var item in prizeList) {
				Destroy(item);
			}
			prizeList = null;
		}

		if (PrideRoles != null) {
			foreach (var item in PrideRoles) {
				if (item != null) {
					Destroy(item.gameObject);
				}
			}
			PrideRoles = null;
		}

		if (shadowEffect != null) {
			Destroy (shadowEffect);
			shadowEffect = null;
		}
		base.cleanCharacter ();
	}

	/// <summary>
	/// A locked scene waits for the NoStarPopup close handler instead. With no completed show the
	/// flow opens at move selection; otherwise it opens at the inspector's startStep.
	/// </summary>
	protected override void OnLoadingFinished ()
	{
		base.OnLoadingFinished ();
		if(!m_SceneLock)
		{
			if(recordStateModel.ShowCompleteTimes <=0)
			{
				stepSignal.Dispatch(ContestStep.DesignDance);
			}
			else
			{
				stepSignal.Dispatch(startStep);
			}
		}
	}

	/// <summary>
	/// The ContestGod flag bypasses the lock. Otherwise a locked scene blocks the flow and opens
	/// NoStarPopup.
	/// </summary>
	protected override void AddSceneLock ()
	{
		if(GlobalData.ContestGod)
		{
			m_SceneLock = false;
		}
		else
		{
			if(GlobalData.IsSceneLock(GlobalData.CurSceneID))
			{
				sceneisLockBase = true;
				m_SceneLock = true;
				ShowPopup("Popup/NoStarPopup",IModalMaskType.NonMasked);
			}
		}
	}

	protected override void Start ()
	{
		base.Start ();

		// Child controls are found once, inactive ones included, and the stage control's category
		// callback is wired only when it is first found.
		if(DanceSkillUIControl == null)
		{
			DanceSkillUIControl = GetComponentInChildren<GameDanceSelectDanceUIControl>(true);
		}
		if(designStageControl == null)
		{
			designStageControl = GetComponentInChildren<ContestDesignStageControl>(true);
			designStageControl.OnSelectCategory = OnSelectCategory;
		}
		if(playDanceUIControl == null)
		{
			playDanceUIControl = GetComponentInChildren<ContestPlayDanceUIControl>(true);
		}
		if(prizePanelControl == null)
		{
			prizePanelControl = GetComponentInChildren<PrizePanelControl>(true);
		}

		podium.SetActive(false);
		// Same camera pose as the Decorate category and the DesignStage default.
		mainCamera.transform.localPosition = new Vector3(-17.9f,8,7.9f);
		mainCamera.transform.localEulerAngles = new Vector3(15,80,0);

		RandomFlag();
	}

	/// <summary>
	/// Picks two rival country names, from the country score list when it has entries and from
	/// random icons otherwise. The picks are independent, so both can be the same. The names must
	/// be set before InitFlags, which reads them, and they are used again by CreateTempCharacter
	/// and ShowGetPride.
	/// </summary>
	void RandomFlag()
	{
		countryName = new string[2]{string.Empty,string.Empty};
		CountryScoreData.Instance.Init();
		List<CountryData> dataLis = countryScoreModel.CountryDataList;
		for (int i = 0; i < countryName.Length; i++) {
			if(dataLis.Count >0)
			{
				countryName[i] = dataLis[UnityEngine.Random.Range(0,dataLis.Count)].countrySimpleName;
			}
			else
			{
				countryName[i] = CountryJsonData.Instance.GetRandomCountryIcon();
			}
		}
		InitFlags();
	}
		
	/// <summary>
	/// The array is allocated before the first yield, so both slots exist at once. Each rival is
	/// built on its own frame and stays hidden until ShowGetPride places it.
	/// </summary>
	IEnumerator CreateTempRole() {
		PrideRoles = new CocoRoleEntity[2];
		yield return new WaitForEndOfFrame();
		PrideRoles[0] = CreateTempCharacter(0);
		PrideRoles[0].gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		PrideRoles[1] = CreateTempCharacter(1);
		PrideRoles[1].gameObject.SetActive(false);
	}

	/// <summary>
	/// Category picks move the camera only while the stage is being designed. Music stores a zero
	/// pose, so the next entry to DesignStage falls back to the default camera.
	/// </summary>
	void OnSelectCategory(Game.ContestCategoryButton button)
	{
		if(contestData.curDanceStep != ContestStep.DesignStage)
		{
			return;
		}
		Vector3 pos = Vector3.zero;
		Vector3 rote = Vector3.zero;
		bool isMove = false;
		switch (button.category) {
		case ContestCategory.Decorate:
			pos = new Vector3(-17.9f,8,7.9f);
			rote = new Vector3(15,80,0);
			isMove = true;
			break;
		case ContestCategory.Floor:
			pos = new Vector3(-17.9f,9.9f,8);
			rote = new Vector3(30,107,0);
			isMove = true;
			break;
		case ContestCategory.Wall:
			pos = new Vector3(-11.55f,9.230001f,5.74f);
			rote = new Vector3(15,107,0);
			isMove = true;
			break;
		case ContestCategory.Roof:
			pos = new Vector3(-29,12,18.7f);
			rote = new Vector3(-5,125,0);
			isMove = true;
			break;
		case ContestCategory.Music:
			isMove = false;
			break;
		}
		lastPos = pos;
		lastRote = rote;
		if(isMove)
		{
			// Cancelling first stops a half-finished 0.6 s tween from fighting the new one.
			LeanTween.cancel(mainCamera.gameObject);
			LeanTween.moveLocal(mainCamera.gameObject,pos,0.6f).setEase(LeanTweenType.easeOutQuad);
			LeanTween.rotateLocal(mainCamera.gameObject,rote,0.6f).setEase(LeanTweenType.easeOutQuad);
		}
	}
	
	/// <summary>
	/// Role visibility and the analytics call run before the duplicate check. AddScenePartFlurry
	/// therefore still sees the previous curDanceStep, and visibility is applied even when the same
	/// step is dispatched again.
	/// </summary>
	void PartyStepCommond (ContestStep step)
	{
		if(step == ContestStep.DesignStage)
		{
			m_CurRole.gameObject.SetActive(false);
		}
		else
		{
			m_CurRole.gameObject.SetActive(true);
		}

		AddScenePartFlurry(step);

		if((contestData.curDanceStep == step))
		{
			return;
		}
		contestData.curDanceStep = step;
		// Any running skill preview is stopped so it cannot move the camera after the step
		// changes.
		if(m_ShowSkillDanceCoroutine != null)
		{	
			StopCoroutine(m_ShowSkillDanceCoroutine);
		}
		mainCamera.fieldOfView = recordView;
		soundControl.enabled = false;
		switch (step)
		{
		case ContestStep.DesignStage:
			GameCameraAniControl.ClearCameraAnim();
			if(lastPos != Vector3.zero)
			{
				mainCamera.transform.localPosition = lastPos;
				mainCamera.transform.localEulerAngles = lastRote;
			}
			else
			{
				mainCamera.transform.localPosition = new Vector3(-17.9f,8,7.9f);
				mainCamera.transform.localEulerAngles = new Vector3(15,80,0);
			}
			break;
		case ContestStep.DesignDance:
			if(!gameGlobalData.FirstTimeFlowFinished)
			{
				CocoFlurry.LogEvent("FirstTimeFlow_9_Select_Dance_Moves");
			}
			m_CurRole.transform.localEulerAngles = new Vector3(0,0,0);
			m_CurRole.Animation.Play(contestData.ContestStandBy);
			mainCamera.transform.localPosition = new Vector3(0,1.35f,3.35f);
			mainCamera.transform.localEulerAngles = new Vector3(10,180,0);
			mainCamera.fieldOfView = 55f;
			soundControl.enabled = true;
			break;
		case ContestStep.PlayDance:
			if(!gameGlobalData.FirstTimeFlowFinished)
			{
				CocoFlurry.LogEvent("FirstTimeFlow_10_Dance_Moves_Completed");
				CocoFlurry.LogEvent("FirstTimeFlow_11_Start_Show");
			}
			mainCamera.fieldOfView = 50;
			soundControl.enabled = true;
			StartCoroutine(PlayDance());
			break;
		case ContestStep.SaveVideo:
			ShowPopup("Popup/SaveVideoPopup",IModalMaskType.NonMasked);
			break;
		case ContestStep.ViewVideo:
			// Places the camera at a point in the role's local space in front of it, then faces it
			// back with a 180° yaw and a 12° downward tilt.
			Vector3 campos = m_CurRole.transform.TransformPoint(new Vector3(0.05f,1.09f,1.6f));
			Vector3 cameraRot = m_CurRole.transform.eulerAngles + new Vector3(12,180,0);
			mainCamera.transform.position = campos;
			mainCamera.transform.localEulerAngles = cameraRot;
			talkControl.ShowTalk(GameLocalization.Get("txt_tutorial_1_14_judge"),DanceDialogType.DanceDialog_DanceVideo);
			break;
		case ContestStep.ShowFinalScore:
			talkControl.ShowTalk(GameLocalization.Get("txt_tutorial_1_16_judge"),DanceDialogType.DanceDialog_DanceResult);
			break;
		case ContestStep.GetPride:
			if(!gameGlobalData.FirstTimeFlowFinished)
			{
				CocoFlurry.LogEvent("FirstTimeFlow_16_Medals");
			}
			StartCoroutine(ShowGetPride());
			break;
		}
	}
	
	protected override void Pause (bool isPause)
	{		
		base.Pause (isPause);
		// Going to the background in the middle of the show opens the pause popup.
		if(isPause && contestData.curDanceStep == ContestStep.PlayDance ){
			PausePopup.CreatePapupPopup();
		}
	}
	
	protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName){
		base.OnButtonClickWithButtonName(button, pButtonName);
		switch (pButtonName) {
		case "GotoSelectMove":
			stepSignal.Dispatch(ContestStep.DesignDance);
			break;
		case "ToDesiginState":
			stepSignal.Dispatch(ContestStep.DesignStage);
			break;
		case "ToDance":
			if(!todance)
			{
				todance = true;
				DanceSkillUIControl.SaveSelectSkill();
				ShowPopup("FinishedStarPrefab",IModalMaskType.NonMasked);
			}
			break;
		case "Pause":
			PausePopup.CreatePapupPopup();
			break;
		case "ShowCurSkill":
			DanceSkillUIControl.ShowCurSelectSkill();
			break;
		}
	}
	
	void OnDanceSkillItemBtnClick(GameDanceSkillListItemButton button,GameDanceSelectSkillItemButton selectButton) 
	{
		DanceSkillUIControl.StopCurSelectSkill();
		ShowCurSkill(button.DanceSkillData);
	}

	/// <summary>
	/// Only one preview runs at a time. The handle is kept so PartyStepCommond can stop the preview
	/// on a step change.
	/// </summary>
	public void ShowCurSkill(GameSkillsData skillData)
	{
		if(m_ShowSkillDanceCoroutine != null)
		{	
			StopCoroutine(m_ShowSkillDanceCoroutine);
		}
		m_ShowSkillDanceCoroutine = StartCoroutine(ShowSkillDanceAni(skillData));
	}

	/// <summary>
	/// Plays the skill's clip and camera path, waits the clip length, then returns to standby and
	/// the DesignDance camera pose.
	/// </summary>
	IEnumerator ShowSkillDanceAni(GameSkillsData skillData)
	{
		CCAnimationData animData = contestData.GetDanceAnim(skillData.m_Index);
		var animTime = m_CurRole.Animation.GetAnimatinClipLength(animData);
		m_CurRole.Animation.Play(animData);
		var anim = GameCameraAniControl.CreateCameraAnim(skillData.m_AniCameraPath, CameraAnimRoot);
		
		yield return new WaitForSeconds(animTime);
		m_CurRole.Animation.Play(contestData.ContestStandBy);
		m_CurRole.transform.localEulerAngles = originRotate;
		mainCamera.transform.localPosition = new Vector3(0,1.35f,3.35f);
		mainCamera.transform.localEulerAngles = new Vector3(10,180,0);
	}

	/// <summary>
	/// Hides the role through the intro camera, brings it in with a shadow effect and a random
	/// entry camera pair, then plays a random show clip set with a countdown. After that it starts
	/// music and runs the chosen skills and a closing show. It ends with roses, Finish and
	/// SaveVideo.
	/// </summary>
	IEnumerator PlayDance()
	{
		CocoAudio.PauseOnTarget(designStageControl.m_Scene_music, true);
		m_CurRole.gameObject.SetActive(false);
		CocoAudio.PlaySound("sound_effect/contest_18_intro_crowd_cheering", false);
		var anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@in", CameraAnimRoot);
		yield return new WaitForSeconds(anim.Length);

		m_CurRole.gameObject.SetActive(true);
		m_CurRole.Shadow.gameObject.SetActive(false);
		shadowEffect = CocoLoad.InstantiateOrCreate("dance@dance_in_shadow", m_CurRole.transform);
		// The timers run beside this coroutine and fire 0.3 s and 3.4 s into the entry.
		StartCoroutine(CocoWait.WaitForTime(0.3f,(() => {
			effect1.Play();
		})));
		StartCoroutine(CocoWait.WaitForTime(3.4f,(() => {
			effect2.Play();
		})));
		m_CurRole.Animation.PlayList(contestData.ContestDanceIn);
		
		// Integer range 1..3. For example, 2 selects camera@dance_in_002_01 here and
		// camera@dance_in_002_02 after it, so both halves belong to the same entry.
		int cameraInIndex = UnityEngine.Random.Range(1,4);
		string randomDance = string.Format("CameraAnim/camera@dance_in_00{0}_01",cameraInIndex);
		anim = GameCameraAniControl.CreateCameraAnim(randomDance, CameraAnimRoot);
		yield return new WaitForSeconds(anim.Length);
		if(shadowEffect != null)
		{
			Destroy(shadowEffect);
			shadowEffect = null;
		}
		m_CurRole.Shadow.gameObject.SetActive(true);
		randomDance = string.Format("CameraAnim/camera@dance_in_00{0}_02",cameraInIndex);
		anim = GameCameraAniControl.CreateCameraAnim(randomDance, CameraAnimRoot);
		yield return new WaitForSeconds(anim.Length);
		
		int randomshowIndex = UnityEngine.Random.Range(1,4);
		
		// Maps 1..3 to entries 0..2. Each entry must hold at least three clips, because [0], [1]
		// and [2] are all played below.
		var animData = contestData.ContestShowAnim[randomshowIndex-1];
		GameCameraAniControl.CreateCameraAnim(string.Format("CameraAnim/camera@dance_show0{0}",randomshowIndex), CameraAnimRoot);

		CocoAudio.PlaySound("sound_effect/contest_07_handclap", false);
		m_CurRole.Animation.Play(animData[0]);
		yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(animData[0]));
		StartCoroutine(playDanceUIControl.ShowCountDown());
		m_CurRole.Animation.Play(animData[1]);
		// The second clip plays for a fixed 3 seconds while the countdown runs.
		yield return new WaitForSeconds(3f);
		m_CurRole.Animation.Play(animData[2]);
		yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(animData[2]));
		CocoAudio.StopOnTarget(gameObject);
		// canPlay is set before the music starts so that pause and resume calls from this point on
		// also unpause the scene music.
		canPlay = true;
		CocoAudio.PlayTargetSound(designStageControl.m_Scene_music, true);
		playDanceUIControl.ShowProgress();
		
		// The screenshot runs beside the show and does not delay it.
		StartCoroutine(ScreenShoot());
		yield return StartCoroutine(ShowSlectAnim(contestData.SelectSkills));
		yield return StartCoroutine(PlayContestShowRadnom(m_CurRole));

		playDanceUIControl.HideProgress();
		m_CurRole.Animation.Play(contestData.ContestEnd);
		CocoAudio.PlaySound("sound_effect/contest_08_applauded", false);
		anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_end", CameraAnimRoot);
		roseEffect.transform.localEulerAngles = new Vector3(0,-90,0)*poseControl.CurPointIndex;
		// Rose effect is placed 5 units ahead of the role, facing the role's way.
		Vector3 pos = m_CurRole.transform.TransformPoint(new Vector3(0, 0, 5f));
		Vector3 rotate = m_CurRole.transform.eulerAngles;
		roseEffect.transform.position = pos;
		roseEffect.transform.eulerAngles = rotate;
		roseEffect.ShowRoseEffectEvent();
		yield return new WaitForSeconds(anim.Length);
		// Finish runs before SaveVideo is dispatched, which starts the rival build well before the
		// podium needs it.
		Finish();
		// Pose clip data with automatic switching replaces manual control for the rest of the
		// scene.
		m_CurRole.Animation.SetAnimationData(new ContestPoseAnimData());
		m_CurRole.Animation.SetAutoSwithEnable(true);
		m_CurRole.Animation.Play(dressData.CA_Dressup_Standby);
		stepSignal.Dispatch(ContestStep.SaveVideo);
	}

	/// <summary>
	/// Counts the completed show and awards country points by rank: rank 1 gives 3, rank 2 gives 2,
	/// any other rank gives 1. For example, rank 2 adds 2 to CountryScore and stores 2 as
	/// CurContestScore. Then the list is re-sorted, the post-3-star counters are reset and rival
	/// creation starts.
	/// </summary>
	void Finish()
	{
		if(!gameGlobalData.FirstTimeFlowFinished)
	    {
			CocoFlurry.LogEvent("FirstTimeFlow_12_Show_Completed");
	    }
		recordStateModel.ShowCompleteTimes++;
		gameGlobalData.showSceneComplete = true;
		// Only the first completion moves FlowStep to 2.
		if(recordStateModel.ShowCompleteTimes == 1)
		{
			recordStateModel.FlowStep = 2;
		}
		gameGlobalData.SetContestScore(recordStateModel.ShowCompleteTimes);
		int addGlobalScore = GlobalData.RankNum() == 1 ? 3 : GlobalData.RankNum() == 2 ? 2 : 1;
		recordStateModel.CountryScore += addGlobalScore;
		gameGlobalData.CurContestScore = addGlobalScore;
		CountryScoreData.Instance.SortCountryDataList();
		recordStateModel.SetData("Scenes_entered_after_3stars_reached",0);
		recordStateModel.SetData("Scenes_completed_after_3stars_reached",0);
		eventTip.UpdateLabel(recordStateModel.ShowCompleteTimes);
		StartCoroutine(CreateTempRole());

	}

	/// <summary>
	/// For each non-null skill: play its clip and camera path, report progress each frame until the
	/// camera animation ends, then move the role to the next stage point by the rules below. Each
	/// move updates poseControl.isCenter and CurPointIndex so the next skill branches from the
	/// right place.
	/// </summary>
	IEnumerator ShowSlectAnim(List<GameSkillsData> data)
	{
		for (int i = 0; i < data.Count; i++) {
			if(data[i] == null)
			{
				continue;
			}
			int targetIndex = 0;
			SkillMoveType movetype = data[i].m_moveType;
			Vector3 targetPoint = poseControl.GetTargetPoint(movetype,ref targetIndex);
			CCAnimationData animData = contestData.GetDanceAnim(data[i].m_Index);
			var animTime = m_CurRole.Animation.GetAnimatinClipLength(animData);
			m_CurRole.Animation.Play(animData);
			var anim = GameCameraAniControl.CreateCameraAnim(data[i].m_AniCameraPath, CameraAnimRoot);
			// Odd indexes (the 2nd, 4th and so on) get a random cheer after the skill's cheerTime.
			if(i%2 == 1)
			{
				StartCoroutine(CocoWait.WaitForTime(data[i].cheerTime,() =>{
					string soundId = CCRandom.Bool ? "sound_effect/contest_08_applauded" : "sound_effect/contest_07_handclap";
					CocoAudio.PlaySound(soundId,false);
				}));
			}
			// Progress is the normalized time of animator layer 0, reported for skill slot i.
			while (anim.IsPlaying) {
				yield return new WaitForEndOfFrame();
				float curAnimProgerss = m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
				playDanceUIControl.SetProgress(i,curAnimProgerss);
			}

			if(poseControl.isCenter)// check current pos is center
			{
				if(movetype == SkillMoveType.Stay)// next move is stay you dont need go to next point
				{
					// Because of the i == data.Count-1 check, the last skill never plays the link.
					// A null next entry falls to the else branch and links out to the diagonal
					// point.
					if((i<data.Count-1 && data[i+1] != null && data[i+1].m_moveType == SkillMoveType.Stay) || i == data.Count-1)// next move is stay, current sill pos still keep center
					{
						targetPoint = poseControl.GetTargetPoint(SkillMoveType.Center,ref targetIndex); 
						UpdateCameraPos(targetPoint,targetIndex);
						poseControl.isCenter = true;
					}
					else// next move is middle or lblr
					{
						targetPoint = poseControl.GetTargetPoint(SkillMoveType.Center,ref targetIndex);
						UpdateCameraPos(targetPoint,targetIndex);
						m_CurRole.Animation.Play(contestData.ContestLink);
						anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_link", CameraAnimRoot);
						yield return new WaitForSeconds(anim.Length);
						targetPoint = poseControl.GetTargetPoint(SkillMoveType.Diagonaphal,ref targetIndex);
						UpdateCameraPos(targetPoint,targetIndex);
						poseControl.CurPointIndex = targetIndex;
						poseControl.isCenter = false;
					}
				}
				else //move is middle or lblr
				{
					// Height is flattened to 0, and the camera root and role jump to the diagonal
					// point together before the turn clip. The facing is set only after the turn
					// ends.
					targetPoint = poseControl.GetTargetPoint(SkillMoveType.Diagonaphal,ref targetIndex);
					targetPoint.y = 0;
					CameraAnimRoot.transform.localPosition = targetPoint;
					m_CurRole.transform.localPosition = targetPoint;
					m_CurRole.Animation.Play(contestData.ContestTurn);
					yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(contestData.ContestTurn));
					UpdateCameraPos(targetPoint,targetIndex);
					poseControl.CurPointIndex = targetIndex;
					poseControl.isCenter = false;
				}
			}
			else //current pos is lblr, show the last move that in center, next move to middle+lblr
			{
				if(movetype == SkillMoveType.Center)
				{
					// Leaves the role at the centre when the next move also stays central or this
					// is the last skill. Otherwise it links out to a diagonal point.
					if((i<data.Count-1 && data[i+1] != null && (data[i+1].m_moveType == SkillMoveType.Center || data[i+1].m_moveType == SkillMoveType.Stay)) || i == data.Count-1)
					{
						UpdateCameraPos(targetPoint,targetIndex);
						poseControl.isCenter = true;
					}
					else
					{
						UpdateCameraPos(targetPoint,targetIndex);
						m_CurRole.Animation.Play(contestData.ContestLink);
						anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_link", CameraAnimRoot);
						yield return new WaitForSeconds(anim.Length);
						targetPoint = poseControl.GetTargetPoint(SkillMoveType.Diagonaphal,ref targetIndex);
						UpdateCameraPos(targetPoint,targetIndex);
						poseControl.CurPointIndex = targetIndex;
						poseControl.isCenter = false;
					}
				}
				else
				{
					UpdateCameraPos(targetPoint,targetIndex);
					poseControl.CurPointIndex = targetIndex;
					poseControl.isCenter = false;
				}
			}
		}
	}

	/// <summary>
	/// Plays one random show entry and waits for the sum of its clip lengths, so the wait covers
	/// the whole PlayList. The pick is independent of the one in PlayDance and can repeat it.
	/// </summary>
	IEnumerator PlayContestShowRadnom(CocoRoleEntity role)
	{
		int randomshowIndex = UnityEngine.Random.Range(1,4);
		var animData = contestData.ContestShowAnim[randomshowIndex-1];
		float animTime = 0;
		foreach (var anim in animData) {
			animTime += role.Animation.GetAnimatinClipLength(anim);
		}
		role.Animation.PlayList(animData);
		GameCameraAniControl.CreateCameraAnim(string.Format("CameraAnim/camera@dance_show0{0}",randomshowIndex), CameraAnimRoot);
		yield return new WaitForSeconds(animTime);
	}
	
	/// <summary>
	/// Yaw is index × −90°; for example, index 2 gives (0,−180,0). Role and camera root get the
	/// same pose, so camera animations under the root follow the role.
	/// </summary>
	void UpdateCameraPos(Vector3 pos,int index)
	{
		pos.y = 0;
		m_CurRole.transform.localPosition = pos;
		m_CurRole.transform.localEulerAngles = new Vector3(0,-90,0)*index;

		CameraAnimRoot.transform.localPosition = pos;
		CameraAnimRoot.transform.localEulerAngles = new Vector3(0,-90,0)*index;
	}

	/// <summary>
	/// Waits a random 2–10 s into the show, then stores an RGB24 capture of the rectangle from
	/// (0,0) of size 696×416.4 in contestData.m_CurVideoImage.
	/// </summary>
	IEnumerator ScreenShoot()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f,10f));
		contestData.m_CurVideoImage = CCShot.GetScreenShotWithRect(new Rect(0,0,696f,416.4f),null,TextureFormat.RGB24);
	}

	List<GameObject> prizeList;
	CocoRoleEntity[] PrideRoles;
	string[] countryName;
	/// <summary>
	/// Needs PrideRoles from CreateTempRole and GlobalData.RankNum() in 1..3. The player takes
	/// their rank, and the two ranks left go to the rivals in order. For example, RankNum 2 leaves
	/// {1,3}, so rival 0 stands on podium 1 and rival 1 on podium 3.
	/// </summary>
	IEnumerator ShowGetPride()
	{
		CameraAnimRoot.transform.localPosition = Vector3.zero;
		CameraAnimRoot.transform.localEulerAngles = Vector3.zero;
		yield return new WaitForEndOfFrame();
		prizeList = new List<GameObject>();
		podium.SetActive(true);
		m_CurRole.Animation.SetAnimationData(new ContestWinerAnimData());
		m_CurRole.Animation.SetAutoSwithEnable(true);
		m_CurRole.Animation.Play(dressData.CA_Dressup_Standby);
		List<int> allRnak = new List<int>{1,2,3};
		int myRankIndex = GlobalData.RankNum()-1;
		int myRnak = allRnak[myRankIndex];
		allRnak.RemoveAt(myRankIndex);
		m_CurRole.transform.localPosition = contestData.podiumPos[myRnak-1];
		for (int i = 0; i < PrideRoles.Length; i++) {
			int ranknum = allRnak[i];
			PrideRoles[i].gameObject.SetActive(true);
			
			PrideRoles[i].transform.position = contestData.podiumPos[ranknum-1];
			string path = string.Format("Prize/rank_{0}",ranknum);
			var prize = CocoLoad.InstantiateOrCreate(path,PrideRoles[i].transform);
			var anim = prize.GetComponent<Animation>();
			WinnerAnimControl animcontrol = PrideRoles[i].gameObject.AddComponent<WinnerAnimControl>();
			animcontrol.InitData(PrideRoles[i],anim);
			prizeList.Add(prize);
			
			var name = RankData.Instance.GamePlayersName[UnityEngine.Random.Range(0,RankData.Instance.GamePlayersName.Length)];
			gameFollowName[i].InitFollowParent(PrideRoles[i].transform,name);
			gameFollowName[i].gameObject.SetActive(true);
			// Each rival's country gets the same 3/2/1 points per rank that Finish gives the
			// player.
			int addGlobalScore = ranknum == 1 ? 3 : ranknum == 2 ? 2 : 1;
			countryScoreModel.AddCountryData(countryName[i],addGlobalScore);
		}

		CountryScoreData.Instance.SortCountryDataList();
		myRoleName.InitFollowParent(m_CurRole.transform,"You");
		myRoleName.gameObject.SetActive(true);
		Vector3 camerapos = new Vector3(0,1.81f,3.7f);
		Vector3 cameraRot = new Vector3(12,180,0);
		mainCamera.transform.position = camerapos;
		mainCamera.transform.eulerAngles = cameraRot;
		m_CurRole.transform.localEulerAngles = originRotate;
		var cameraanim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_pose", CameraAnimRoot);
		// The camera root slides to the role and the field of view narrows to 20, both over the
		// length of the pose camera animation.
		LeanTween.move(CameraAnimRoot.gameObject,m_CurRole.transform.position,cameraanim.Length);
		var curField = mainCamera.fieldOfView;
		LeanTween.value(mainCamera.gameObject,(float value) => {
			mainCamera.fieldOfView = value;
		},curField,20,cameraanim.Length);

		yield return new WaitForSeconds(1);
		// Once the medal panel calls back, the player gets their prize and winning clip, and the
		// rate prompt follows 4.5 s later.
		prizePanelControl.ShowMedal(myRnak, ()=>{
			m_CurRole.Animation.SetAutoSwithEnable(false);
			string path = string.Format("Prize/rank_{0}",myRnak);
			var prize = CocoLoad.InstantiateOrCreate(path,m_CurRole.transform);
			prizeList.Add(prize);
			m_CurRole.Animation.Play(contestData.ContestWinnig);
			string contestSound = CCRandom.Bool ? "sound_effect/contest_08_applauded" : "sound_effect/contest_07_handclap";
			CocoAudio.PlaySound(contestSound,false);
			var anim = prize.GetComponent<Animation>();
			anim.Play("winning");
			LeanTween.move(CameraAnimRoot.gameObject,m_CurRole.transform.position,1);
			GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_winning", CameraAnimRoot);
			StartCoroutine(showRateUs());
		} );
	}

	IEnumerator showRateUs()
	{
		yield return new WaitForSeconds(4.5f);
		ShowRate();
	}
	
	/// <summary>
	/// If NeverShow is set the player goes straight to the map. Otherwise the rate popup opens, and
	/// the "Rateus" close branch also enters the map.
	/// </summary>
	void ShowRate()
	{
		if(!gameGlobalData.FirstTimeFlowFinished)
		{
			CocoFlurry.LogEvent("FirstTimeFlow_17_RateUs_PopUp");
		}
		if(m_RateUsService.NeverShow)
		{
			CocoMainController.EnterScene(CocoSceneID.Map);
		}
		else
		{
			ShowRateUSPopup();
		}
	}
	
	void ShowRateUSPopup()
	{
		ShowPopup("Panel_RateUSPop",IModalMaskType.NonMasked);
	}

	

	[Inject] public ShapingRoleData shapingData { get; set; }
	
	[Inject] public GameCountryScoreStateModel countryScoreModel { get; set; }



	/// <summary>
	/// Builds a rival from the Ava config under the podium's parent, with dress, shape and makeup
	/// from random character data. Its flag is countryName[index], so index 0 or 1 ties the rival
	/// to a rival country slot.
	/// </summary>
	CocoRoleEntity CreateTempCharacter(int index)
	{
		CocoRoleEntity PrideRole = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(GameRoleID.Ava), "temp", podium.transform.parent,false);
		PrideRole.Animation.SetAnimatorController("contest_animator");
		PrideRole.Animation.SetAutoSwithEnable(false);
		PrideRole.Animation.Play(contestData.ContestPose);
		GameCharacterVideoData fakecharVideoData = GlobalData.RandomCharacterData();
		List<string> dressdata = fakecharVideoData.m_CurPlayerDressData;
		foreach (var item in dressdata) {
			PrideRole.Dress.AddDressItem(item);
		}
		shapingData.SetRoleData(PrideRole,fakecharVideoData.m_CurRoleData);
		shapingData.SetAllMakeupData(PrideRole,fakecharVideoData.m_CurPlayerMakeupData);
		shapingData.SetRoleData(PrideRole,fakecharVideoData.m_CurRoleData);
		shapingData.SetCountryFlag(PrideRole,countryName[index]);
		PrideRole.Shadow.gameObject.SetActive(true);
		return PrideRole;
	}
	
	/// <summary>
	/// Back leaves for the map from DesignStage, and from DesignDance before any show is completed.
	/// After a completed show, back from DesignDance returns to DesignStage. During the show it
	/// pauses. Later steps ignore it, except that ViewVideo closes an open dialog.
	/// </summary>
	protected override void OnBackButtonClick ()
	{
		switch (contestData.curDanceStep) {
			case ContestStep.DesignStage:
			CocoMainController.EnterScene(CocoSceneID.Map);
			break;
			case ContestStep.DesignDance:
			if(recordStateModel.ShowCompleteTimes ==0 )
			{
				CocoMainController.EnterScene(CocoSceneID.Map);
			}
			else
			{
				stepSignal.Dispatch(ContestStep.DesignStage);
			}
			break;
			case ContestStep.PlayDance:
			PausePopup.CreatePapupPopup();
			break;
			case ContestStep.SaveVideo:

			break;
			case ContestStep.ViewVideo:
			if(talkControl.DialogIsShow)
			{
				talkControl.HideTalk();
			}
			break;
			case ContestStep.ShowFinalScore:

			break;
			case ContestStep.GetPride:

			break;
			
		}
	}
	
	
	
	/// <summary>
	/// Waits one frame, then unpauses the scene music only if the show music has already started.
	/// </summary>
	protected override IEnumerator PlayBgMusic ()
	{
		yield return new WaitForEndOfFrame();
		if(canPlay)
		{
			CocoAudio.PauseOnTarget(designStageControl.m_Scene_music, false);
		}
	}
	/// <summary>
	/// False until PlayDance starts the show music; gates every unpause of the scene music.
	/// </summary>
	bool canPlay;
	bool todance =false;//防止双击
	
	Coroutine m_ShowSkillDanceCoroutine;
	GameObject shadowEffect;

	void ShowPopup(string path, TabTale.IModalMaskType maskType = TabTale.IModalMaskType.NonMasked)
	{
		CocoMainController.ShowPopup(path, maskType, CocoAudioID.None);
	}
	/// <summary>
	/// Each child of flagsPanel must have a "flag_001" child with a SkinnedMeshRenderer. Reading
	/// .material gives each renderer its own copy, so each flag can show a different texture.
	/// </summary>
	void InitFlags()
	{
		List<Material> flagList =  new List<Material>();
		var anims = flagsPanel.GetComponentsInChildren<Animation>();
		for (int i = 0; i < flagsPanel.transform.childCount ;i ++) {
			Material flagmat = flagsPanel.transform.GetChild(i).FindChild("flag_001").GetComponent<SkinnedMeshRenderer>().material;
			flagList.Add(flagmat);
		}
		string countrytex = string.Empty;
		foreach (var item in flagList) {
			// Each flag shows the recorded country icon half the time and each rival's country a
			// quarter of the time.
			if(CCRandom.Bool)
			{
				countrytex = CountryJsonData.Instance.GetRecordCountryIcon();
			}
			else
			{
				if (CCRandom.Bool)
				{
					countrytex = countryName[0];
				}
				else
				{
					countrytex = countryName[1];
				}
			}
			var bglogo = Resources.Load(countrytex) as Texture2D;
			item.SetTexture("_MainTex",bglogo);
		}
		foreach (var anim in anims) {
			// A random speed from 0.5 to 1.2 per flag keeps them from waving in step.
			anim["flag"].speed = UnityEngine.Random.Range(0.5f,1.2f);
			anim.Play();
		}
	}

	string curSendKey = string.Empty;
	/// <summary>
	/// Groups steps into four analytics sections, with every step after PlayDance sharing one key.
	/// Moving between those steps therefore keeps one timer running. A new section ends the
	/// previous duration and then logs entry, start and section events for the new one.
	/// </summary>
	void AddScenePartFlurry(ContestStep step)
	{
		if(contestData.curDanceStep == step)
		{
			return;
		}
		string sendKey = string.Empty;
		switch(step)
		{
			case ContestStep.DesignStage:
			sendKey = "Competition_Stage_Design";
			break;
			case ContestStep.DesignDance:
			sendKey = "Competition_Moves_Design";
			break;
			case ContestStep.PlayDance:
			sendKey = "Competition_Play_Show";
			break;
			default:
			sendKey = "Competition_Play_Voting_and_Results";
			break;
		}
		if(curSendKey.Equals(sendKey))
		{
			return;
		}

		if(!curSendKey.IsNullOrEmpty())
		{
			EndSceneDuration(curSendKey + "_duration_unlocked");
		}
		SceneEntryEvent(sendKey + "_entry_unlocked");
		StartSceneDuration(sendKey + "_duration_unlocked");
		SendSceneEntry(sendKey + "_unlocked");
		curSendKey = sendKey;
	}
}
