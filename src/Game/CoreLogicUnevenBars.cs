/*
 * Plays the uneven-bars part of a contest. Lanch fills the fields, installs the role's play and
 * finish callbacks and loads the pose effects. PlayBefore plays the entrance, and PlayCoreLogic
 * turns the skill list into one clip sequence and plays it in order. OnRolePlayAnimation,
 * installed as the play callback, restarts the PlayAnimSound watcher, which follows that clip's
 * progress each frame to fire bar sounds and particles. OnRoleFinishAnimation and DestroySelf stop
 * the watcher and share m_LastProgress with it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game
{

	public class CoreLogicUnevenBars : MonoBehaviour, ICoreLogic
	{
		ContestEffect m_UnevenHandEffect;
		GameObject m_UnevenHighEffect;
		GameObject m_UnevenLowEffect;
		CocoRoleEntity m_CurRole;
		ContestData m_ContestData;
		Animator m_PropAnimator;
		Transform m_CameraAnimRoot;
		ContestPlayDanceUIControl m_PlayDanceUIControl;
		GameObject m_StageParent;
		public GameObject PoseEffect;
		/// <summary>
		/// Progress at which PlayAnimSound last fired a cue; a cue fires only when progress crosses
		/// its point from below this value.
		/// </summary>
		float m_LastProgress;
		/// <summary>
		/// The running PlayAnimSound watcher, kept so only one runs at a time.
		/// </summary>
		Coroutine m_PlayAnimSoundCoroutine;
		public CoreLogicUnevenBars()
		{
		}

		public void Lanch(CoreParamEntity pParamEntity)
		{
			m_CurRole = pParamEntity.CurRole;
			m_CurRole.Animation.SetAnimatorController("unevenBar_animator");
			// Callbacks are installed before any clip plays, so the entrance clip already gets a
			// watcher.
			m_CurRole.Animation.m_OnPlayAnimation = OnRolePlayAnimation;
			m_CurRole.Animation.m_OnFinishAnimation = OnRoleFinishAnimation;
			m_ContestData = pParamEntity.ContestData;
			m_PlayDanceUIControl = pParamEntity.PlayDanceUIControl;
			m_CameraAnimRoot = pParamEntity.CameraAnimRoot;
			m_StageParent = pParamEntity.StageParent;
			// The pose effect, parented to the stage, must hold Uneven_Hand, Uneven_High and
			// Uneven_Lower children.
			PoseEffect = CocoLoad.InstantiateOrCreate("prop/UnevenBarPoseEffect", m_StageParent.transform, CocoLoad.TransStayOption.Non);
			m_UnevenHandEffect = PoseEffect.transform.Find("Uneven_Hand").GetComponent<ContestEffect>();
			m_UnevenHighEffect = PoseEffect.transform.Find("Uneven_High").gameObject;
			m_UnevenLowEffect = PoseEffect.transform.Find("Uneven_Lower").gameObject;
		}

		public void PlaceStage()
		{
			m_StageParent.transform.localPosition = new Vector3(-13.453F, -0.143F, 9.6F);
			m_StageParent.transform.localEulerAngles = new Vector3(0, 90, 0);
			GameCameraAniControl.mainCamera.transform.localPosition = new Vector3(1.62f, 1.42f, 3.68f);
			GameCameraAniControl.mainCamera.transform.localEulerAngles = new Vector3(1.25f, -155.786f, -0.69f);
			m_CameraAnimRoot.transform.localPosition = Vector3.zero;
			m_CameraAnimRoot.transform.localEulerAngles = Vector3.zero;
		}

		public IEnumerator PlayBefore()
		{
			if(m_PropAnimator == null)
			{
				m_PropAnimator = m_ContestData.PropAnimator;
			}

			m_PropAnimator.Play("empty");
			UnevenBarsCCAnimationData anim_in = m_ContestData.GetUnevenBarsAnimationData(UnevenBarAnimType.In);
			float animInPlayTime = m_CurRole.Animation.GetAnimatinClipLength(anim_in);
			if(!string.IsNullOrEmpty(anim_in.AniCameraPath))
			{
				GameCameraAniControl.CreateCameraAnim(anim_in.AniCameraPath, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			}
			m_CurRole.Animation.Play(anim_in);
			// The countdown starts 3 seconds before the entrance clip ends; with the final
			// 3-second wait the total equals the clip, e.g. a 10 s clip gives 7 s then 3 s.
			yield return new WaitForSeconds(animInPlayTime - 3);
			m_ContestData.PlaySoundOnTarget(gameObject, "sound_effect/contest_07_handclap");
			if(m_PlayDanceUIControl != null)
				StartCoroutine(m_PlayDanceUIControl.ShowCountDown());
			// The landing choice is stored for PlayCoreLogic, which draws its own if the key is
			// missing.
			m_ContestData.videoParamsDict.Add("animation_landing", CCTool.RandomBool);
			yield return new WaitForSeconds(3);
		}
		public IEnumerator PlayCoreLogic(List<GameSkillsData> pData)
		{
			GameCameraAniControl.ClearCameraAnim();
			m_CurRole.gameObject.SetActive(true);
			if(m_PropAnimator == null)
			{
				m_PropAnimator = m_ContestData.PropAnimator;
			}

			bool landingVal = m_ContestData.videoParamsDict.ContainsKey("animation_landing") ? (bool)m_ContestData.videoParamsDict["animation_landing"] : CCTool.RandomBool;
			UnevenBarAnimType last = UnevenBarAnimType.None;
			UnevenBarsCCAnimationData startAnim = m_ContestData.GetUnevenBarsAnimationData(UnevenBarAnimType.Start);
			// For skills A then B the list becomes Start, A, the A-to-B transitions, B, then B's
			// end transitions with the landing flag; if every skill is null only Start remains.
			var allAnim = new List<UnevenBarsCCAnimationData>() { startAnim };
			for(int i = 0; i < pData.Count; i++)
			{
				if(pData[i] == null)
					continue;
				List<UnevenBarsCCAnimationData> animdata = new List<UnevenBarsCCAnimationData>();
				var anim = m_ContestData.GetUnevenBarsAnimationData(pData[i].UnevenBarAnimType);
				// Transitions come only between consecutive skills; the dismount follows the last
				// skill, after the loop.
				if(last != UnevenBarAnimType.None)
				{
					animdata.AddRange(m_ContestData.GetUnevenbarsTransitionAnim(last, pData[i].UnevenBarAnimType));
					animdata.Add(anim);
					last = pData[i].UnevenBarAnimType;
				}
				else
				{
					animdata.Add(anim);
					last = pData[i].UnevenBarAnimType;
				}

				allAnim.AddRange(animdata);
			}
			if(last != UnevenBarAnimType.None)
				allAnim.AddRange(m_ContestData.GetUnevenbarsTransitionEndAnim(last, landingVal));

			if(m_PlayDanceUIControl != null)
			{
				// One tween drives the UI from 0 to Count*100-1 over the total clip time: the
				// hundreds give the slot, clamped to 0..7, and the remainder the progress. With 3
				// skills it runs 0 to 299, and 150 gives slot 1 at 0.5.
				float timeTest = allAnim.Sum(pAnim => m_CurRole.Animation.GetAnimatinClipLength(pAnim));
				int progressTest = pData.Count * 100 - 1;
				LeanTween.value(m_PlayDanceUIControl.gameObject, (float pVal) =>
				{
					int curIndex = Mathf.FloorToInt(pVal / 100);
					curIndex = Mathf.Clamp(curIndex, 0, 7);
					float progress = (pVal % 100) / 100;
					m_PlayDanceUIControl.SetProgress(curIndex, progress);
				}, 0, progressTest, timeTest);
			}

			for(int i = 0; i < allAnim.Count; i++)
			{
				var item = allAnim[i];
				var playTime = m_CurRole.Animation.GetAnimatinClipLength(item);
				if(!string.IsNullOrEmpty(item.PropAnimPath))
				{
					// The prop clip restarts from time 0 on layer 0 even if that state is already
					// playing.
					m_PropAnimator.Play(item.PropAnimPath, 0, 0);
				}

				if(!string.IsNullOrEmpty(item.AniCameraPath))
				{
					GameCameraAniControl.CreateCameraAnim(allAnim[i].AniCameraPath, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
				}

				// Cheers follow odd-numbered entries longer than 1 second, and always the last
				// entry, after the entry's CheerTime.
				if((i % 2 == 1 && playTime > 1f) || i == allAnim.Count - 1)
					StartCoroutine(CocoWait.WaitForTime(allAnim[i].CheerTime, () =>
					{
						ContestData.PlayCheerSound(gameObject, 0f, string.Empty);
					}));
				m_CurRole.Animation.Play(allAnim[i]);
				yield return new WaitForSeconds(playTime);
			}
		}
		public IEnumerator PlayAfter()
		{

			yield break;
		}

		public void StopCoreSound()
		{
			ContestData.StopCheerSound(gameObject);
		}

		public void DestroySelf()
		{
			// Stops the watcher first, then empties callbacks so they no longer point at this
			// component, and destroys the pose effect and this component.
			OnRoleFinishAnimation(null);
			m_CurRole.Animation.m_OnPlayAnimation = (pVal) => { };
			m_CurRole.Animation.m_OnFinishAnimation = (pVal) => { };
			m_CurRole = null;
			m_ContestData = null;
			m_PlayDanceUIControl = null;
			m_CameraAnimRoot = null;
			m_StageParent = null;
			m_UnevenHandEffect = null;
			m_UnevenHighEffect = null;
			m_UnevenLowEffect = null;
			Destroy(PoseEffect.gameObject);
			PoseEffect = null;
			Destroy(this);
		}

		private void OnRolePlayAnimation(CCAnimationData pCCAnimationData)
		{
			// Only uneven-bars data starts a watcher; any earlier one is stopped first.
			var data = pCCAnimationData as UnevenBarsCCAnimationData;
			if(data != null)
			{
				if(m_PlayAnimSoundCoroutine != null)
				{
					StopCoroutine(m_PlayAnimSoundCoroutine);
					m_PlayAnimSoundCoroutine = null;
				}
				m_PlayAnimSoundCoroutine = StartCoroutine(PlayAnimSound(data));
			}
		}

		private void OnRoleFinishAnimation(CCAnimationData pCCAnimationData)
		{
			if(m_PlayAnimSoundCoroutine != null)
			{
				StopCoroutine(m_PlayAnimSoundCoroutine);
				m_PlayAnimSoundCoroutine = null;
				m_LastProgress = 0f;
			}
		}

		IEnumerator PlayAnimSound(UnevenBarsCCAnimationData pAnimData)
		{
			// Never ends by itself: it checks once per frame until stopped, acting only while the
			// layer 0 state has the clip's name, and takes the fraction of normalizedTime so
			// looping clips map to 0..1.
			m_LastProgress = 0f;
			while(true)
			{
				if(m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).IsName(pAnimData.AnimName))
				{
					float progress = m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
					// The two fall dismounts have fixed cues at 0.05, 0.33 and 0.7; the else-if
					// chain fires at most one per frame.
					if(pAnimData.AnimName == "unevenbar_end_fall01" || pAnimData.AnimName == "unevenbar_end_fall02")
					{
						//dismount_final
						if(m_LastProgress < 0.05f && progress >= 0.05f)
						{
							m_LastProgress = progress;
							m_ContestData.PlaySoundOnTarget(gameObject, "unevenbar/final_jump_woosh");
						}
						else if(m_LastProgress < 0.33f && progress >= 0.33f)
						{
							m_LastProgress = progress;
							m_ContestData.PlaySoundOnTarget(gameObject, "unevenbar/land");
						}
						else if(m_LastProgress < 0.7f && progress >= 0.7f)
						{
							m_LastProgress = progress;
							var tada = CCTool.RandomBool ? "tada_1" : "tada_2";
							m_ContestData.PlaySoundOnTarget(gameObject, "unevenbar/" + tada);
						}
					}

					// Each list fires at most one cue per frame; because a hit raises
					// m_LastProgress to the current progress, later lists that frame only fire for
					// points above it.
					foreach(var item in pAnimData.PropSoundNormalizeds)
					{
						if(m_LastProgress < item && progress >= item)
						{
							m_LastProgress = progress;
							string[] soundtype = new string[] { "bar_squeak_big", "bar_squeak_small-01", "bar_squeak_small-02", "bar_squeak_small-03", "bar_squeak_small" };
							var soundName = soundtype[UnityEngine.Random.Range(0, soundtype.Length)];
							m_ContestData.PlaySoundOnTarget(gameObject, "unevenbar/" + soundName);
							break;
						}
					}

					//switch_bar
					foreach(var item in pAnimData.ChangeSoundNormalizeds)
					{
						if(m_LastProgress < item && progress >= item)
						{
							m_LastProgress = progress;
							string[] soundtype = new string[] { "jump_between_bar_woosh-01", "jump_between_bar_woosh-02", "jump_between_bar_woosh" };
							var soundName = soundtype[UnityEngine.Random.Range(0, soundtype.Length)];
							m_ContestData.PlaySoundOnTarget(gameObject, "unevenbar/" + soundName);
							break;
						}
					}

					//powder_poof
					foreach(var item in pAnimData.PlayPowderEffectNormalizeds)
					{
						if(m_LastProgress < item.x && progress >= item.x)
						{
							m_LastProgress = progress;
							// x is the progress point; positive y picks the high-bar powder,
							// otherwise the low-bar one.
							var effect = item.y > 0 ? m_UnevenHighEffect : m_UnevenLowEffect;
							effect.GetComponentsInChildren<ParticleSystem>().ForEach(pVal => pVal.Play());
							break;
						}
					}

					//起跑后的效果派发
					if(pAnimData.AnimName.Equals("unevenbar_in"))
					{
						m_UnevenHandEffect.gameObject.SetActive(true);
						if(m_UnevenHandEffect.Follower == null)
							m_UnevenHandEffect.Follower = m_CurRole.transform;

						// Thresholds are these values over 245, about 0.453, 0.563 and 0.812, and
						// each replays the hand particles.
						int[] frameTest = new int[] { 111, 138, 199 };
						if(m_LastProgress < (float)frameTest[0] / 245 && progress >= (float)frameTest[0] / 245)
						{
							m_LastProgress = progress;
							m_UnevenHandEffect.GetComponentsInChildren<ParticleSystem>().ForEach(pVal => pVal.Play());
						}
						else if(m_LastProgress < (float)frameTest[1] / 245 && progress >= (float)frameTest[1] / 245)
						{
							m_LastProgress = progress;
							m_UnevenHandEffect.GetComponentsInChildren<ParticleSystem>().ForEach(pVal => pVal.Play());
						}
						else if(m_LastProgress < (float)frameTest[2] / 245 && progress >= (float)frameTest[2] / 245)
						{
							m_LastProgress = progress;
							m_UnevenHandEffect.GetComponentsInChildren<ParticleSystem>().ForEach(pVal => pVal.Play());
						}
					}

				}
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
