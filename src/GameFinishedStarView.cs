/*
 * Runs the end-of-scene reward popup. On registration it counts completions made after the star
 * maximum is reached and raises the stored star count. Start then finds the scene's star icon and
 * cameras and plays a timed sequence: a star flies to the progress bar, a skill icon flies to the
 * profile panel, and that skill's bar fills. Skill progress and level are written to the record
 * model at the start of the sequence, before any animation, so the tweens only display values
 * already saved. The modal closes and the finished signal is dispatched whether the sequence ends
 * on its own or an end-scene signal cuts it short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class GameFinishedStarView: GameView
{
	[Inject]
	public SoundManager soundManager { get; set; }
	[Inject]
	public GameGlobalData GlobalData { get; set; }
	[Inject]
	public GameRecordStateModel recordStateModel { get; set; }
	[Inject]
	public EndSceneSignal endSceneSignal { get; set; }
	[Inject]
	public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }
	[Inject]
	public ProgressData progressData {get;set;}

	/// <summary>
	/// Star icon in the scene UI, found by name in Start; its screen position is where the flying
	/// star and icon begin.
	/// </summary>
	private GameObject starUI;
	private Camera uiCamera;
	/// <summary>
	/// Camera of the dialog canvas; going through screen space maps the star's position from the
	/// scene UI camera into this camera's world space.
	/// </summary>
	private Camera popupUICamera;
	
	public GameObject flyStarUI;
	public GameObject progressBarUI;
	public GameObject profileUI;

	private float timeCount = 0;

	private Vector3 recordScale;

	/// <summary>
	/// Indexed 0 style, 1 fitness, 2 dance, matching the switch in ProcessEffect; profileFillUIs,
	/// flyIconUIs and levelTexts follow the same order.
	/// </summary>
	public GameObject[] profileIcons;
	public GameObject[] profileFillUIs;
	/// <summary>
	/// Element 0 trails the flying icon, and element 1 bursts at the profile icon where the icon
	/// lands.
	/// </summary>
	public ParticleSystem[] profileParticles;

	public GameObject[] flyIconUIs;
	private GameObject flyIconUI;
	public Text[] levelTexts;
	
	/// <summary>
	/// Tint given to the skill rows that this scene does not raise.
	/// </summary>
	public Color changeColor;
	
	public GameObject shiledImage;

	/// <summary>
	/// Star count before this scene's award, captured in OnRegister so the bar can start from the
	/// old value and animate up to the new one.
	/// </summary>
	private int curStarNum;

	/// <summary>
	/// Kept so onEndSceneEvent can stop the sequence partway.
	/// </summary>
	private Coroutine effectCoro;

	/// <summary>
	/// Shared by both fall callbacks, so at most one landing sound plays.
	/// </summary>
	private bool landSoundPlayed;
	
	protected override void OnRegister()
	{
		base.OnRegister();
		for (int i = 0; i < flyIconUIs.Length; i++) {
			// Parks every flying icon far above the view, so none shows until the sequence moves
			// one to the star.
			flyIconUIs[i].transform.localPosition = Vector3.up * 1000f;
		}
		
		endSceneSignal.AddListener(onEndSceneEvent);
		
		shiledImage.SetActive(false);

		// Counts scenes completed while the star count is already at its maximum. It applies only
		// to unlocked play scenes after the first-time flow, and only while UltimateDance is not
		// bought. The running count is stored and sent as an analytics event.
		if (!GlobalData.IsSceneLock(GlobalData.CurSceneID) &&
		    GlobalData.CurSceneID != CocoSceneID.Map &&
		    GlobalData.CurSceneID != CocoSceneID.Contest &&
		    GlobalData.CurSceneID != CocoSceneID.CoverPage &&
		    GlobalData.FirstTimeFlowFinished &&
		    recordStateModel.currentStar >= recordStateModel.maxStar &&
		    !GlobalData.IsPurchased(CocoStoreID.UltimateDance)) {
			Debug.LogError("ss\t2");
			int count = recordStateModel.GetInt("Scenes_completed_after_3stars_reached");
			count += 1;
			recordStateModel.SetData("Scenes_completed_after_3stars_reached", count);
			CocoFlurry.LogEvent("Scenes_completed_after_3stars_reached", "Count", count.ToString());
		}
		
		// The old count is read before the increment below, so ProcessEffect can animate from it.
		curStarNum = recordStateModel.currentStar;
		// Contest gives no star. Elsewhere the stored count rises by one, capped at maxStar, so 3
		// of a maximum of 3 stays 3.
		if (GlobalData.CurSceneID != CocoSceneID.Contest)
		{
			recordStateModel.currentStar = Mathf.Clamp(recordStateModel.currentStar + 1, 0, recordStateModel.maxStar);
			progressData.AddSceneFinishStar(GlobalData.CurSceneID);
		}
	}

	protected override void OnUnRegister()
	{
		endSceneSignal.RemoveListener(onEndSceneEvent);
		
		base.OnUnRegister();
	}

	/// <summary>
	/// The listener is removed first, so this runs at most once. The running sequence is stopped,
	/// and the same close and finished dispatch that end ProcessEffect are done here.
	/// </summary>
	void onEndSceneEvent(CocoSceneID pSceneId)
	{
		endSceneSignal.RemoveListener(onEndSceneEvent);
		
		if (effectCoro != null) {
			StopCoroutine(effectCoro);
		}
		
		GetComponent<AppModalView>().Close();
		finishedStarCompleteSignal.Dispatch();
	}

	/// <summary>
	/// Runs after OnRegister's state changes. Objects named "statesIcon" and "DialogCanvas Camera"
	/// must exist in the loaded scene, since Find returns null otherwise.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		this.starUI = GameObject.Find("statesIcon");
		this.uiCamera = starUI.GetComponentInParent<Camera>();
		// The scale is saved so the star branch can restore it, because the Contest branch shrinks
		// the star to zero.
		this.recordScale = starUI.transform.localScale;

		this.popupUICamera = GameObject.Find("DialogCanvas Camera").GetComponent<Camera>();

		ShowStarEffect();
	}

	private void ShowStarEffect() {
		effectCoro = StartCoroutine(ProcessEffect());
	}
	
	/// <summary>
	/// LeanTween plays the moves while WaitForSeconds steps set the timing between them.
	/// </summary>
	IEnumerator ProcessEffect()
	{
		// All three bars first show the saved values from before this scene's gain.
		profileFillUIs[0].GetComponent<Image>().fillAmount = recordStateModel.styleProgress;
		levelTexts[0].text = "Lvl." + recordStateModel.styleLevel.ToString();
		profileFillUIs[1].GetComponent<Image>().fillAmount = recordStateModel.fitnessProgress;
		levelTexts[1].text = "Lvl." + recordStateModel.fitnessLevel.ToString();
		profileFillUIs[2].GetComponent<Image>().fillAmount = recordStateModel.danceProgress;
		levelTexts[2].text = "Lvl." + recordStateModel.danceLevel.ToString();

		Vector3 pOldPos = progressBarUI.transform.localPosition;
		// The star progress bar starts off to the left at x -210 and slides in later.
		pOldPos.x = -210f;
		progressBarUI.transform.localPosition = pOldPos;


		GameObject pFillUI = null;
		GameObject pEndPosUI = null;
		int pCurIndex = -1;
		Text pLevelText = null;
		float pFromValue = 0f;
		float pToValue = 1f;
		int pCurLevel = 1;
		bool pFlyStar = true;
		bool pFlyIcon = true;
		// Picks the skill row: the five salon scenes raise style, Clinic and Gym raise fitness,
		// and Contest raises dance and flies no star. Any other scene leaves pCurIndex at -1 with
		// no fill or end icon, so every row is tinted and no bar fills.
		switch (GlobalData.CurSceneID)
		{
			case CocoSceneID.Hairsalon:
			case CocoSceneID.NailSalon:
			case CocoSceneID.Spa:
			case CocoSceneID.Makeup:
			case CocoSceneID.Dressup:
			{
				pEndPosUI = profileIcons[0];
				flyIconUI = flyIconUIs[0];
				pFillUI = profileFillUIs[0];
				pLevelText = levelTexts[0];
				pCurIndex = 0;
				
				pCurLevel = recordStateModel.styleLevel;
				pFromValue = recordStateModel.styleProgress;
				// Gain is 0.5 minus 0.05 per level above 1, floored at 0.15, which it reaches at
				// level 8. Example: level 3 with progress 0.8 gains 0.4, making 1.2. Progress is
				// saved as 0.2 and the level rises to 4.
				pToValue = pFromValue + Mathf.Clamp(0.5f - 0.05f * (recordStateModel.styleLevel - 1) * 1f, 0.15f, float.MaxValue);
				recordStateModel.styleProgress = pToValue % 1f;
				recordStateModel.styleLevel += Mathf.FloorToInt(pToValue);
				
				// Logs the new level and the progress as a percentage, so 0.2 is sent as 20.
				CocoFlurry.LogEvent("Skills_Progress", "Style", "Level_" + recordStateModel.styleLevel.ToString() + "_Skill_" + Mathf.RoundToInt(recordStateModel.styleProgress * 100));
				break;
			}
			case CocoSceneID.Clinic:
			{
				pEndPosUI = profileIcons[1];
				flyIconUI = flyIconUIs[1];
				pFillUI = profileFillUIs[1];
				pLevelText = levelTexts[1];
				pCurIndex = 1;
				
				pCurLevel = recordStateModel.fitnessLevel;
				pFromValue = recordStateModel.fitnessProgress;
				pToValue = pFromValue + Mathf.Clamp(0.5f - 0.05f * (recordStateModel.fitnessLevel - 1) * 1f, 0.15f, float.MaxValue);
				recordStateModel.fitnessProgress = pToValue % 1f;
				recordStateModel.fitnessLevel += Mathf.FloorToInt(pToValue);
				
				CocoFlurry.LogEvent("Skills_Progress", "Skills", "Level_" + recordStateModel.fitnessLevel.ToString() + "_Skill_" + Mathf.RoundToInt(recordStateModel.fitnessProgress * 100));
				break;
			}
			case CocoSceneID.Gym:
			{
				pEndPosUI = profileIcons[1];
				flyIconUI = flyIconUIs[1];
				pFillUI = profileFillUIs[1];
				pLevelText = levelTexts[1];
				pCurIndex = 1;
				
				pCurLevel = recordStateModel.fitnessLevel;
				pFromValue = recordStateModel.fitnessProgress;
				float addValue = 1;
				// Same formula as Clinic; addValue of 1 leaves the gain unchanged.
				pToValue = pFromValue + Mathf.Clamp(0.5f - 0.05f * (recordStateModel.fitnessLevel - 1), 0.15f, float.MaxValue) * addValue;
				recordStateModel.fitnessProgress = pToValue % 1f;
				recordStateModel.fitnessLevel += Mathf.FloorToInt(pToValue);
				
				CocoFlurry.LogEvent("Skills_Progress", "Skills", "Level_" + recordStateModel.fitnessLevel.ToString() + "_Skill_" + Mathf.RoundToInt(recordStateModel.fitnessProgress * 100));
				break;
			}
			case CocoSceneID.Contest:
			{
				pEndPosUI = profileIcons[2];
				flyIconUI = flyIconUIs[2];
				pFillUI = profileFillUIs[2];
				pLevelText = levelTexts[2];
				pCurIndex = 2;

				pCurLevel = recordStateModel.danceLevel;
				pFromValue = recordStateModel.danceProgress;
				pToValue = pFromValue + Mathf.Clamp(0.5f - 0.05f * (recordStateModel.danceLevel - 1) * 1f, 0.15f, float.MaxValue);
				recordStateModel.danceProgress = pToValue % 1f;
				recordStateModel.danceLevel += Mathf.FloorToInt(pToValue);

				CocoFlurry.LogEvent("Skills_Progress", "Dance", "Level_" + recordStateModel.danceLevel.ToString() + "_Skill_" + Mathf.RoundToInt(recordStateModel.danceProgress * 100));
				// OnRegister skips the star increment for Contest as well, so only the icon flies
				// later.
				pFlyStar = false;
				break;
			}
		}

		// Dims every row except the one this scene raises.
		for (int i = 0; i < 3; i++) {
			if (pCurIndex != i) {
				profileFillUIs[i].transform.parent.GetComponent<Image>().color = changeColor;
				profileFillUIs[i].GetComponent<Image>().color = changeColor;
				profileIcons[i].GetComponentInChildren<Image>().color = changeColor;
				levelTexts[i].color = changeColor;
			}
		}
		
		
		// pFlyIcon stays true, so pFlyStar alone chooses between the star-and-icon branch and the
		// icon-only branch.
		if (pFlyStar && pFlyIcon)
		{
			pOldPos = profileUI.transform.localPosition;
			// The profile panel waits at x -500 and slides in once the star reaches the bar.
			pOldPos.x = -500f;
			profileUI.transform.localPosition = pOldPos;
			
			ProgressBarControl pBarContrl = progressBarUI.GetComponent<ProgressBarControl>();
			
			// The bar first shows the old star count. curStarNum is then raised to the value
			// OnRegister stored, and the fill uses it later.
			pBarContrl.updateStatus(curStarNum, recordStateModel.maxStar);
			curStarNum = Mathf.Clamp(curStarNum + 1, 0, recordStateModel.maxStar);
			
			this.starUI.transform.localScale = recordScale;

			
			// Converts the scene star to screen space with its own camera, then into the popup
			// camera's world space, so the flying star starts exactly over it.
			Vector3 pStartPos = this.uiCamera.WorldToScreenPoint(this.starUI.transform.position);
			
			pStartPos = this.popupUICamera.ScreenToWorldPoint(pStartPos);
			this.flyStarUI.transform.position = pStartPos;
			// Scenes without a skill (CoverShoot, for one) have no icon: only the star flies.
			if (flyIconUI != null) this.flyIconUI.transform.position = pStartPos;


			Transform pShineParticleTrans = flyStarUI.transform.Find("Particle System - Star");
			ParticleSystem pShineParticle = pShineParticleTrans == null ? null : pShineParticleTrans.GetComponent<ParticleSystem>();
			
			if (pShineParticle != null)
			{
				pShineParticle.Play();
			}

			Transform pLightTrans = flyStarUI.transform.Find("GiftLighting");
			// Glow halos start at zero scale and grow in after 0.1 seconds.
			pLightTrans.localScale = Vector3.zero;
			Transform pIconLightTrans = flyIconUI != null ? flyIconUI.transform.Find("GiftLighting") : null;
			if (pIconLightTrans != null) pIconLightTrans.localScale = Vector3.zero;
			
			// The spin direction depends on where the star starts: right of x -100 it spins one
			// way, otherwise the other.
			float pDir = flyStarUI.transform.localPosition.x > -100f ? 1f : -1f;
			float pFallTime = 1f;
			if (flyIconUI != null) LeanTween.moveLocalY(flyIconUI, -28f, pFallTime).setEase(LeanTweenType.easeOutBounce);
			if (flyIconUI != null) LeanTween.moveLocalX(flyIconUI, 100f, pFallTime);
			LeanTween.rotateAroundLocal(flyStarUI.transform.Find("Image_Star").GetComponent<RectTransform>(), Vector3.forward, 144f * pDir, pFallTime);
			LeanTween.moveLocalY(flyStarUI, 0f, pFallTime).setEase(LeanTweenType.easeOutBounce).setOnUpdate(onStarFallUpdate);
			LeanTween.moveLocalX(flyStarUI, -30f, pFallTime);
			LeanTween.scale(flyStarUI, Vector3.one * 1.5f, pFallTime * 0.66f);

			float pShowLightTime = 0.1f;
			yield return new WaitForSeconds(pShowLightTime);
			LeanTween.scale(pLightTrans.gameObject, Vector3.one, 0.3f);
			if (pIconLightTrans != null) LeanTween.scale(pIconLightTrans.gameObject, Vector3.one, 0.3f);
			// Waits 0.7 seconds more, so the bar starts sliding in at 0.8 seconds, just before the
			// one-second fall ends.
			yield return new WaitForSeconds(pFallTime - pShowLightTime - 0.2f);
			
			
			LeanTween.moveLocalX(progressBarUI, 126.7324f, 0.3f).setEase(LeanTweenType.easeOutBack);
			yield return new WaitForSeconds(0.35f);
			if (pShineParticle != null)
			{
				pShineParticle.Play();
			}
			
			yield return new WaitForSeconds(0.01f);
			float pFlyTime = 0.65f;
			LeanTween.scale(pLightTrans.gameObject, Vector3.zero, pFlyTime * 0.8f);
			LeanTween.rotateAroundLocal(flyStarUI.transform.Find("Image_Star").GetComponent<RectTransform>(), Vector3.forward, 144f, pFlyTime);
			LeanTween.scale(flyStarUI, Vector3.one * 0.5f, pFlyTime);

			// Builds a spline from the star to the bar's star slot, with the end points doubled as
			// control points. The middle points lie a third and two thirds of the way across,
			// pushed opposite the target in y by 40% and 30% of the height gap. Example: from
			// (0,0) to (300,100), they are (99,-40) and (198,-30).
			Vector3 pFirstPos = flyStarUI.transform.position;
			Vector3 pEndPos = progressBarUI.transform.Find("star").position;
			float pFactor = (pEndPos.y - pFirstPos.y) / (pEndPos.x - pFirstPos.x);
			List<Vector3> pPath = new List<Vector3>();
			pPath.Add(pFirstPos);
			pPath.Add(pFirstPos);
			float pX = pFirstPos.x + (pEndPos.x - pFirstPos.x) * 0.33f;
			float pY = pFirstPos.y - (pEndPos.y - pFirstPos.y) * 0.4f;
			Vector3 pTempPos = new Vector3(pX, pY, pFirstPos.z);
			pPath.Add(pTempPos);
			
			pX = pFirstPos.x + (pEndPos.x - pFirstPos.x) * 0.66f;
			pY = pFirstPos.y - (pEndPos.y - pFirstPos.y) * 0.3f;
			pTempPos = new Vector3(pX, pY, pFirstPos.z);
			pPath.Add(pTempPos);

			pPath.Add(pEndPos);
			pPath.Add(pEndPos);

			LeanTween.moveSpline(flyStarUI, pPath.ToArray(), pFlyTime);

			yield return new WaitForSeconds(pFlyTime);

			// On arrival the star hides, the bar plays its particle and animation, and its fill
			// moves to the new count.
			flyStarUI.SetActive(false);
			ParticleSystem pParticle = progressBarUI.GetComponentInChildren<ParticleSystem>();
			pParticle.Play();
			Animation pBarStarAnim = progressBarUI.GetComponentInChildren<Animation>();
			pBarStarAnim.Play();
			CocoAudio.PlaySound(CocoAudioID.Button_Click_04);
			
			pBarContrl.setProgressPrecent(curStarNum, recordStateModel.maxStar);

			yield return new WaitForSeconds(0.3f);
			LeanTween.moveLocalX(profileUI, 0f, 0.3f).setEase(LeanTweenType.easeOutBack);

			yield return new WaitForSeconds(0.35f);
			
			// The icon and a trailing particle fly together to this skill's profile icon, and the
			// icon shrinks to 0.55 scale.
			if (pEndPosUI != null)
			{
				profileParticles[0].transform.position = flyIconUI.transform.position;
				profileParticles[0].Play();
				LeanTween.move(profileParticles[0].gameObject, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(pIconLightTrans.gameObject, Vector3.zero, pFlyTime * 0.8f);
				LeanTween.move(flyIconUI, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(flyIconUI, Vector3.one * 0.55f, pFlyTime);
			}

			yield return new WaitForSeconds(pFlyTime);
			CocoAudio.PlaySound(CocoAudioID.Button_Click_03);
			if (flyIconUI != null) flyIconUI.SetActive(false);
			profileParticles[0].Stop();
			// After the icon lands, a burst plays at the profile icon, along with the icon's
			// animation if it has one.
			if (pEndPosUI != null)
			{
				profileParticles[1].transform.position = pEndPosUI.transform.position;
				profileParticles[1].Play();
				Animation pAnim = pEndPosUI.GetComponent<Animation>();

				if (pAnim != null)
				{
					pAnim.Play();
				}
			}
		
			
			
			
			yield return new WaitForSeconds(0.4f);
			
			if (pFillUI != null)
			{
				Image pFillImage = pFillUI.GetComponent<Image>();
				// Tweens from the old progress to the new one over 0.6 seconds. The fraction
				// drives the fill and the whole part adds levels, so going from 0.8 to 1.2 wraps
				// the bar past full and bumps the label by one as f crosses 1.
				LeanTween.value(gameObject, pFromValue, pToValue, 0.6f).setOnUpdate((float f) => {
					pFillImage.fillAmount = f % 1f;
					int curLevel = pCurLevel + Mathf.FloorToInt(f);
					if (pLevelText != null)
					{
						pLevelText.text = "Lvl." + curLevel.ToString();
					}
				});
				
				yield return new WaitForSeconds(0.7f);
			}

			// Both panels slide back out before the popup closes.
			LeanTween.moveLocalX(profileUI, -500f, 0.3f).setEase(LeanTweenType.easeInBack);
			LeanTween.moveLocalX(progressBarUI, -210f, 0.3f).setEase(LeanTweenType.easeInBack);
			yield return new WaitForSeconds(0.3f);
		}

		else if (!pFlyStar && pFlyIcon)
		{
			pOldPos = profileUI.transform.localPosition;
			pOldPos.x = -500f;
			profileUI.transform.localPosition = pOldPos;
			
			starUI.transform.localScale = Vector3.zero;

			Vector3 pStartPos = uiCamera.WorldToScreenPoint(starUI.transform.position);
			
			pStartPos = popupUICamera.ScreenToWorldPoint(pStartPos);
			flyStarUI.SetActive(false);
			flyIconUI.transform.position = pStartPos;
			
			Transform pIconLightTrans = flyIconUI.transform.Find("GiftLighting");
			pIconLightTrans.localScale = Vector3.zero;
			
			float pFallTime = 1f;
			LeanTween.moveLocalY(flyIconUI, -28f, pFallTime).setEase(LeanTweenType.easeOutBounce).setOnUpdate(onIconFallUpdate);
			LeanTween.moveLocalX(flyIconUI, 100f, pFallTime);

			float pShowLightTime = 0.1f;
			yield return new WaitForSeconds(pShowLightTime);
			LeanTween.scale(pIconLightTrans.gameObject, Vector3.one, 0.3f);
			// Waits 0.71 seconds more, then slides the profile panel in directly, since this
			// branch has no star bar step.
			yield return new WaitForSeconds(pFallTime - pShowLightTime - 0.2f + 0.01f);
			float pFlyTime = 0.65f;

			LeanTween.moveLocalX(profileUI, 0f, 0.3f).setEase(LeanTweenType.easeOutBack);

			yield return new WaitForSeconds(0.35f);

			if (pEndPosUI != null)
			{
				profileParticles[0].transform.position = flyIconUI.transform.position;
				profileParticles[0].Play();
				LeanTween.move(profileParticles[0].gameObject, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(pIconLightTrans.gameObject, Vector3.zero, pFlyTime * 0.8f);
				LeanTween.move(flyIconUI, pEndPosUI.transform.position, pFlyTime);
				LeanTween.scale(flyIconUI, Vector3.one * 0.55f, pFlyTime);
			}

			yield return new WaitForSeconds(pFlyTime);
			CocoAudio.PlaySound(CocoAudioID.Button_Click_04);
			flyIconUI.SetActive(false);
			profileParticles[0].Stop();
			if (pEndPosUI != null)
			{
				profileParticles[1].transform.position = pEndPosUI.transform.position;
				profileParticles[1].Play();
				Animation pAnim = pEndPosUI.GetComponent<Animation>();

				if (pAnim != null)
				{
					pAnim.Play();
				}
			}
			
			yield return new WaitForSeconds(0.4f);
			
			if (pFillUI != null)
			{
				Image pFillImage = pFillUI.GetComponent<Image>();
				LeanTween.value(gameObject, pFromValue, pToValue, 0.6f).setOnUpdate((float f) => {
					pFillImage.fillAmount = f % 1f;
					int curLevel = pCurLevel + Mathf.FloorToInt(f);
					if (pLevelText != null)
					{
						pLevelText.text = "Lvl." + curLevel.ToString();
					}
				});
				
				yield return new WaitForSeconds(0.7f);
			}
			
			LeanTween.moveLocalX(profileUI, -500f, 0.3f).setEase(LeanTweenType.easeInBack);
			yield return new WaitForSeconds(0.3f);
		}
		
		GetComponent<AppModalView>().Close();
		finishedStarCompleteSignal.Dispatch();
	}

	/// <summary>
	/// Removes the Button from the flying star, so a click is taken only once, and resets
	/// timeCount.
	/// </summary>
	void onStarClicked()
	{
		var pButton = flyStarUI.GetComponent<UnityEngine.UI.Button>();
		if (pButton != null)
		{
			Destroy(pButton);
		}
		timeCount = 0f;
	}
	
	/// <summary>
	/// Plays the landing sound once, on the first tween update with the star within 5 units of its
	/// rest height.
	/// </summary>
	void onStarFallUpdate(float pValue)
	{
		if (flyStarUI.transform.localPosition.y > 5f || landSoundPlayed) {
			return;
		}
		
		landSoundPlayed = true;
		CocoAudio.PlaySound(CocoAudioID.Button_Click_01);
	}
	/// <summary>
	/// Icon counterpart of onStarFallUpdate; since landSoundPlayed is shared, only the first of the
	/// two to come within 5 units plays the sound.
	/// </summary>
	void onIconFallUpdate(float pValue)
	{
		if (flyIconUI.transform.localPosition.y > 5f || landSoundPlayed) {
			return;
		}
		
		landSoundPlayed = true;
		CocoAudio.PlaySound(CocoAudioID.Button_Click_01);
	}
}
