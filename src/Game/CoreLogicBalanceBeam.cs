/*
 * Lanch must run first, because every other member reads the fields it fills. PlayBefore plays the
 * mount and stores a random landing outcome in videoParamsDict. PlayCoreLogic reads that outcome
 * back, walks the role along the beam points move by move, and ends with a random dismount and the
 * stored landing. The role, the camera animation root and the prop animator are driven together
 * for each clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Runs a balance-beam routine (ICoreLogic): the mount, each move at the next beam point (A to
    /// E, then A again) with its clip ("balance_" and the move type: Spot01 and on by move index),
    /// its camera clip and the beam's prop state, then the dismount from X and a landing or a fall
    /// (kept in videoParamsDict so a replay repeats it).
    /// </summary>
    public class CoreLogicBalanceBeam : MonoBehaviour, ICoreLogic
    {
        CocoRoleEntity m_CurRole;
        ContestData m_ContestData;
        Transform m_CameraAnimRoot;
        ContestPlayDanceUIControl m_PlayDanceUIControl;
        GameObject m_StageParent;

        /// <summary>Where each BalancePoint is on the beam (stage space, 1.2 up); X is past the end.</summary>
        static readonly float[] s_PointZ = { 0f, -2f, -1f, 0f, 1f, 2f, 3f };

        /// <summary>
        /// Switches the role to the beam's animator controller before any clip is played.
        /// </summary>
        public void Lanch(CoreParamEntity pParamEntity)
        {
            m_CurRole = pParamEntity.CurRole;
            m_CurRole.Animation.SetAnimatorController("balance_beam_animator");
            m_ContestData = pParamEntity.ContestData;
            m_PlayDanceUIControl = pParamEntity.PlayDanceUIControl;
            m_CameraAnimRoot = pParamEntity.CameraAnimRoot;
            m_StageParent = pParamEntity.StageParent;
        }

        /// <summary>
        /// Uses fixed stage and camera placements. Resetting the camera animation root gives MoveTo
        /// a known origin to offset from.
        /// </summary>
        public void PlaceStage()
        {
            m_StageParent.transform.localPosition = new Vector3(-13.453f, -0.143f, 9.6f);
            m_StageParent.transform.localEulerAngles = new Vector3(0, 90, 0);
            GameCameraAniControl.mainCamera.transform.localPosition = new Vector3(1.62f, 1.42f, 3.68f);
            GameCameraAniControl.mainCamera.transform.localEulerAngles = new Vector3(0, -155f, 0);
            m_CameraAnimRoot.transform.localPosition = Vector3.zero;
            m_CameraAnimRoot.transform.localEulerAngles = Vector3.zero;
        }

        public IEnumerator PlayBefore()
        {
            // Puts the prop in its "empty" state before the mount starts.
            if (m_ContestData.PropAnimator != null)
                m_ContestData.PropAnimator.Play("empty");
            // Clip gives "balance_start01", the same name the camera clip path below uses.
            CCAnimationData anim = Clip(BalanceAnimType.Start01);
            GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@balance_start01", m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
            m_CurRole.Animation.Play(anim);
            m_ContestData.PlaySoundOnTarget(gameObject, "sound_effect/contest_07_handclap");
            if (m_PlayDanceUIControl != null)
                StartCoroutine(m_PlayDanceUIControl.ShowCountDown());
            // Stores a coin flip so that PlayCoreLogic picks the same landing that was decided
            // here.
            m_ContestData.videoParamsDict["animation_landing"] = CCTool.RandomBool;
            // Waits out the mount clip's length while the count-down coroutine runs alongside it.
            yield return new WaitForSeconds(m_CurRole.Animation.GetAnimatinClipLength(anim));
        }

        public IEnumerator PlayCoreLogic(List<GameSkillsData> pData)
        {
            m_CurRole.gameObject.SetActive(true);
            // If the key is absent, it falls back to a fresh coin flip.
            bool landing = m_ContestData.videoParamsDict.ContainsKey("animation_landing") ? (bool)m_ContestData.videoParamsDict["animation_landing"] : CCTool.RandomBool;
            // Counts only the non-null moves, so skipped entries do not advance the role along the
            // beam.
            int point = 0;
            for (int i = 0; i < pData.Count; i++)
            {
                if (pData[i] == null)
                    continue;
                // point % 5 + 1 cycles from 1 to 5, so the sixth move returns to the first point;
                // the same value indexes s_PointZ.
                MoveTo((BalancePoint)(point % 5 + 1));
                point++;
                // Maps move index to clip type, offset from Spot01 and clamped to Long05. Example:
                // m_Index 2 gives Spot01 + 2, and an index past the range stops at Long05.
                BalanceAnimType type = (BalanceAnimType)Mathf.Clamp((int)BalanceAnimType.Spot01 + pData[i].m_Index, (int)BalanceAnimType.Spot01, (int)BalanceAnimType.Long05);
                // Cheers on odd loop indices, cheerTime seconds into the move, without holding up
                // the move itself.
                if (i % 2 == 1)
                    StartCoroutine(CocoWait.WaitForTime(pData[i].cheerTime, () => ContestData.PlayCheerSound(gameObject, 0f, string.Empty)));
                // Waits for the move to finish before the next move starts.
                yield return StartCoroutine(PlayMove(type, i));
            }
            MoveTo(BalancePoint.X);
            // The dismount is a random choice between End01 and End02. Index -1 keeps the progress
            // bar untouched.
            yield return StartCoroutine(PlayMove(CCTool.RandomBool ? BalanceAnimType.End01 : BalanceAnimType.End02, -1));
            ContestData.PlayCheerSound(gameObject, 0f, string.Empty);
            // The landing clip follows the outcome stored in PlayBefore, or the fallback coin
            // flip.
            yield return StartCoroutine(PlayMove(landing ? BalanceAnimType.Landing01 : BalanceAnimType.Landing02, -1));
        }

        /// <summary>Plays a clip with its camera clip and prop state; the progress of move index (none below 0) follows it.</summary>
        IEnumerator PlayMove(BalanceAnimType type, int index)
        {
            CCAnimationData anim = Clip(type);
            // The length is read before playing, and it paces the progress loop below.
            float length = m_CurRole.Animation.GetAnimatinClipLength(anim);
            if (m_ContestData.PropAnimator != null)
                m_ContestData.PropAnimator.Play(anim.AnimName, 0, 0);
            GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@" + anim.AnimName, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
            m_CurRole.Animation.Play(anim);
            // Progress runs from 0 toward 1 as time / length. A zero-length clip yields no frames
            // and sets no progress.
            for (float time = 0; time < length; time += Time.deltaTime)
            {
                if (m_PlayDanceUIControl != null && index >= 0)
                    m_PlayDanceUIControl.SetProgress(index, time / length);
                yield return null;
            }
        }

        CCAnimationData Clip(BalanceAnimType type)
        {
            return new CCAnimationData("balance_" + type.ToString().ToLower(), string.Empty, WrapMode.Once);
        }

        void MoveTo(BalancePoint point)
        {
            // Keeps the role at height 1.2 with z from s_PointZ. The camera root moves with it, so
            // each camera clip plays relative to the current point.
            Vector3 pos = new Vector3(0, 1.2f, s_PointZ[(int)point]);
            m_CurRole.transform.localPosition = pos;
            m_CameraAnimRoot.transform.localPosition = pos;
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
            // Drops the references, then removes only this component, not its GameObject.
            m_CurRole = null;
            m_ContestData = null;
            m_PlayDanceUIControl = null;
            m_CameraAnimRoot = null;
            m_StageParent = null;
            Destroy(this);
        }
    }
}
