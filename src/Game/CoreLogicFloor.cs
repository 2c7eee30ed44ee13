/*
 * Plays the floor-exercise part of a contest on one role. Lanch must run first, since every other
 * method reads the fields it fills and the pose helper it creates. PlaceStage sets the stage and
 * camera, and the three coroutines play the intro, the skills and the outro. Each coroutine paces
 * itself by waiting on camera-clip or animation-clip lengths. Role place and facing come from
 * DancePosControl points, with CurPointIndex and isCenter carrying the role's position from one
 * skill to the next and into PlayAfter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenmeNia;

namespace Game
{

	public class CoreLogicFloor : MonoBehaviour, ICoreLogic
	{
		private CocoRoleEntity m_CurRole;
		private ContestData m_ContestData;
		private Transform m_CameraAnimRoot;
		private ContestPlayDanceUIControl m_PlayDanceUIControl;
		private DancePosControl m_PoseControl;
		private GameObject m_StageParent;

		/// <summary>
		/// Home position shared by PlaceStage and PlayBefore, which puts the stage back here after
		/// the dance_in_01 shot.
		/// </summary>
		private readonly UnityEngine.Vector3 m_StagePlayPos = new UnityEngine.Vector3(6.47f, -0.15f, 8.19f);
		private readonly UnityEngine.Vector3 m_StagePlayAngle = new UnityEngine.Vector3(0, 135, 0);
		public CoreLogicFloor()
		{
		}

		/// <summary>
		/// The floor animator controller is set before any clip plays; the pose helper is a child
		/// of this object and is destroyed in DestroySelf.
		/// </summary>
		public void Lanch(CoreParamEntity pParamEntity)
		{
			m_CurRole = pParamEntity.CurRole;
			m_CurRole.Animation.SetAnimatorController("contest_floor_animator");
			m_ContestData = pParamEntity.ContestData;
			m_PlayDanceUIControl = pParamEntity.PlayDanceUIControl;
			m_CameraAnimRoot = pParamEntity.CameraAnimRoot;
			m_PoseControl = CocoLoad.InstantiateOrCreate<DancePosControl>("prop/FloorPosFummy", transform, CocoLoad.TransStayOption.Non);
			m_StageParent = pParamEntity.StageParent;
		}

		/// <summary>
		/// Stage parent and main camera take the same position and angle, and the camera animation
		/// root, under which camera clips are created, is zeroed.
		/// </summary>
		public void PlaceStage()
		{
			m_StageParent.transform.localPosition = m_StagePlayPos;
			m_StageParent.transform.localEulerAngles = m_StagePlayAngle;
			GameCameraAniControl.mainCamera.transform.localPosition = m_StagePlayPos;
			GameCameraAniControl.mainCamera.transform.localEulerAngles = m_StagePlayAngle;
			m_CameraAnimRoot.transform.localPosition = Vector3.zero;
			m_CameraAnimRoot.transform.localEulerAngles = Vector3.zero;
		}

		public IEnumerator PlayBefore()
		{
			m_CurRole.gameObject.SetActive(false);
			m_StageParent.transform.localEulerAngles = m_StagePlayAngle;
			var anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@in", m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			var floorInEffect = CocoLoad.InstantiateOrCreate("prop/FloortInEffect", transform, CocoLoad.TransStayOption.Non);
			// The role stays hidden for the whole entrance camera clip; its hand and foot
			// particles start 0.3 s and 3.4 s after it reappears.
			yield return new WaitForSeconds(anim.Length);
			m_CurRole.gameObject.SetActive(true);
			//表演前粒子特效
			var floorEffectHand = floorInEffect.transform.Find("floor_effect_hand").GetComponent<ParticleSystem>();
			var floorEffectFoot = floorInEffect.transform.Find("floor_effect_foot").GetComponent<ParticleSystem>();
			StartCoroutine(CocoWait.WaitForTime(0.3f, () => { floorEffectHand.Play(); }));
			StartCoroutine(CocoWait.WaitForTime(3.4f, () => { floorEffectFoot.Play(); }));
			m_StageParent.transform.localPosition = new Vector3(5.06f, 0.22f, 8.86f);
			m_CurRole.Animation.PlayList(m_ContestData.ContestDanceIn);
			var danceInCameraPath = "CameraAnim/camera@dance_in_01";
			anim = GameCameraAniControl.CreateCameraAnim(danceInCameraPath, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			yield return new WaitForSeconds(anim.Length);
			m_StageParent.transform.localPosition = m_StagePlayPos;
			danceInCameraPath = "CameraAnim/camera@dance_in_02";
			anim = GameCameraAniControl.CreateCameraAnim(danceInCameraPath, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);

			yield return new WaitForSeconds(anim.Length);
			// Random.Range with int bounds excludes 4, so the index is 1 to 3: it picks
			// ContestShowAnim entry 0 to 2 and camera clip dance_show01 to dance_show03.
			int randomshowIndex = UnityEngine.Random.Range(1, 4);
			var animData = m_ContestData.ContestShowAnim[randomshowIndex - 1];
			GameCameraAniControl.CreateCameraAnim(string.Format("CameraAnim/camera@dance_show0{0}", randomshowIndex), m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			CocoAudio.PlaySound("sound_effect/contest_07_handclap", false);
			// The entry needs at least three clips: the first plays for its length, the countdown
			// starts, the second is held a fixed 3 seconds, and the third plays out before the
			// intro effect is destroyed.
			m_CurRole.Animation.Play(animData[0]);
			yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(animData[0]));
			if(m_PlayDanceUIControl != null)
				StartCoroutine(m_PlayDanceUIControl.ShowCountDown());
			m_CurRole.Animation.Play(animData[1]);
			yield return new WaitForSeconds(3);
			m_CurRole.Animation.Play(animData[2]);
			yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(animData[2]));
			Destroy(floorInEffect.gameObject);
			floorInEffect = null;
		}
		public IEnumerator PlayCoreLogic(List<GameSkillsData> pData)
		{
			// CurPointIndex is reset to 0 and the role placed there first. Null entries are
			// skipped but still count toward the odd-index cheer and the UI slot i.
			m_PoseControl.CurPointIndex = 0;
			m_PoseControl.isCenter = false;
			UpdateCameraPos(m_PoseControl.GetCurPoint, 0);
			for(int i = 0; i < pData.Count; i++)
			{
				if(pData[i] == null)
					continue;
				int targetIndex = 0;
				SkillMoveType movetype = pData[i].m_moveType;
				var targetPoint = m_PoseControl.GetTargetPoint(movetype, ref targetIndex);
				var animData = m_ContestData.GetFloorAnim(pData[i].m_Index);
				m_CurRole.Animation.Play(animData);
				var anim = GameCameraAniControl.CreateCameraAnim(pData[i].m_AniCameraPath, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
				if(i % 2 == 1)
					StartCoroutine(CocoWait.WaitForTime(pData[i].cheerTime, () =>
					{
						ContestData.PlayCheerSound(gameObject, 0f, string.Empty);
					}));
				// A skill lasts as long as its camera clip; each frame the role's layer 0
				// normalizedTime goes to UI slot i.
				while(anim.IsPlaying)
				{
					yield return new WaitForEndOfFrame();
					var curAnimProgerss = m_CurRole.Animation.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
					if(m_PlayDanceUIControl != null)
						m_PlayDanceUIControl.SetProgress(i, curAnimProgerss);
				}

				// isCenter says the role ended the previous skill on the center point, which
				// decides the follow-up move.
				if(m_PoseControl.isCenter)
				{
					if(movetype == SkillMoveType.Stay)
					{
						// Stay twice in a row, or Stay as the last skill, keeps the role at
						// center; otherwise it plays the link clip and camera, waits, and moves
						// out to a diagonal point.
						if((i < pData.Count - 1 && pData[i + 1] != null && pData[i + 1].m_moveType == SkillMoveType.Stay) || i == pData.Count - 1)
						{
							targetPoint = m_PoseControl.GetTargetPoint(SkillMoveType.Center, ref targetIndex);
							UpdateCameraPos(targetPoint, targetIndex);
							m_PoseControl.isCenter = true;
						}
						else
						{
							targetPoint = m_PoseControl.GetTargetPoint(SkillMoveType.Center, ref targetIndex);
							UpdateCameraPos(targetPoint, targetIndex);
							m_CurRole.Animation.Play(m_ContestData.ContestLink);
							anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_link", m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
							yield return new WaitForSeconds(anim.Length);
							targetPoint = m_PoseControl.GetTargetPoint(SkillMoveType.Diagonaphal, ref targetIndex);
							UpdateCameraPos(targetPoint, targetIndex);
							m_PoseControl.CurPointIndex = targetIndex;
							m_PoseControl.isCenter = false;
						}
					}
					else
					{
						// Leaving center for a non-Stay skill: role and camera root move first,
						// the turn clip plays out, and only then UpdateCameraPos applies the
						// facing for targetIndex.
						targetPoint = m_PoseControl.GetTargetPoint(SkillMoveType.Diagonaphal, ref targetIndex);
						targetPoint.y = 0;
						m_CameraAnimRoot.transform.localPosition = targetPoint;
						m_CurRole.transform.localPosition = targetPoint;
						m_CurRole.Animation.Play(m_ContestData.ContestTurn);
						yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(m_ContestData.ContestTurn));
						UpdateCameraPos(targetPoint, targetIndex);
						m_PoseControl.CurPointIndex = targetIndex;
						m_PoseControl.isCenter = false;
					}
				}
				else
				{
					if(movetype == SkillMoveType.Center)
					{
						// A Center move stays centered when the next skill is Center or Stay or
						// this is the last one; otherwise the role reaches center, plays the link
						// and ends on a diagonal point.
						if((i < pData.Count - 1 && pData[i + 1] != null && (pData[i + 1].m_moveType == SkillMoveType.Center || pData[i + 1].m_moveType == SkillMoveType.Stay)) || i == pData.Count - 1)
						{
							UpdateCameraPos(targetPoint, targetIndex);
							m_PoseControl.isCenter = true;
						}
						else
						{
							UpdateCameraPos(targetPoint, targetIndex);
							m_CurRole.Animation.Play(m_ContestData.ContestLink);
							anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_link", m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
							yield return new WaitForSeconds(anim.Length);
							targetPoint = m_PoseControl.GetTargetPoint(SkillMoveType.Diagonaphal, ref targetIndex);
							UpdateCameraPos(targetPoint, targetIndex);
							m_PoseControl.CurPointIndex = targetIndex;
							m_PoseControl.isCenter = false;
						}
					}
					else
					{
						UpdateCameraPos(targetPoint, targetIndex);
						m_PoseControl.CurPointIndex = targetIndex;
						m_PoseControl.isCenter = false;
					}
				}
			}
		}

		/// <summary>
		/// Moves role and camera root together onto y = 0 and turns both -90 degrees per point
		/// index, so index 2 gives (0, -180, 0).
		/// </summary>
		void UpdateCameraPos(Vector3 pOs, int pIndex)
		{
			pOs.y = 0F;
			m_CurRole.transform.localPosition = pOs;
			m_CurRole.transform.localEulerAngles = new Vector3(0, -90, 0) * pIndex;
			m_CameraAnimRoot.transform.localPosition = pOs;
			m_CameraAnimRoot.transform.localEulerAngles = new Vector3(0, -90, 0) * pIndex;
		}
		/// <summary>
		/// A random show plays first, then the end clip with applause; the rose effect sits 5 units
		/// ahead along the role's local z axis with the role's world rotation and is destroyed 3
		/// seconds after the end camera clip.
		/// </summary>
		public IEnumerator PlayAfter()
		{
			yield return StartCoroutine(PlayContestShowRandom(m_CurRole));
			m_CurRole.Animation.Play(m_ContestData.ContestEnd);
			CocoAudio.PlaySound("sound_effect/contest_08_applauded", false);
			var anim = GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@dance_end", m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			var floorRoseEffect = CocoLoad.InstantiateOrCreate<ShowDropRoseView>("DanceEffect/RoseEffect", transform, CocoLoad.TransStayOption.Local);
			floorRoseEffect.transform.localEulerAngles = new Vector3(0, -90, 0) * m_PoseControl.CurPointIndex;
			var pos = m_CurRole.transform.TransformPoint(new Vector3(0, 0, 5));
			var rotate = m_CurRole.transform.eulerAngles;
			floorRoseEffect.transform.position = pos;
			floorRoseEffect.transform.eulerAngles = rotate;
			floorRoseEffect.ShowRoseEffectEvent();
			yield return new WaitForSeconds(anim.Length);
			Destroy(floorRoseEffect.gameObject, 3);
		}

		public void StopCoreSound()
		{
			ContestData.StopCheerSound(gameObject);
		}

		IEnumerator PlayContestShowRandom(CocoRoleEntity pRole)
		{
			int randomshowIndex = UnityEngine.Random.Range(1, 4);
			var animData = m_ContestData.ContestShowAnim[randomshowIndex - 1];
			// Waits for the sum of the chosen clips, e.g. clips of 2, 1.5 and 3 seconds give a 6.5
			// second wait.
			float animTime = animData.Sum(pAnim => pRole.Animation.GetAnimatinClipLength(pAnim));
			pRole.Animation.PlayList(animData);
			GameCameraAniControl.CreateCameraAnim(string.Format("CameraAnim/camera@dance_show0{0}", randomshowIndex), m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
			yield return new WaitForSeconds(animTime);
		}

		public void DestroySelf()
		{
			// Callbacks become empty handlers so they no longer point at this component; the pose
			// helper object and then this component are destroyed.
			m_CurRole.Animation.m_OnPlayAnimation = (pVal) => { };
			m_CurRole.Animation.m_OnFinishAnimation = (pVal) => { };
			m_CurRole = null;
			m_ContestData = null;
			m_PlayDanceUIControl = null;
			m_CameraAnimRoot = null;
			if(m_PoseControl != null)
			{
				Destroy(m_PoseControl.gameObject);
				m_PoseControl = null;
			}

			m_StageParent = null;
			Destroy(this);
		}
	}
}
