/*
 * Lanch fills the shared fields and switches the role to the vault animator, so it must run first.
 * PlayBefore shows the contest pose at the runway start for a fixed three seconds while the
 * count-down runs. PlayCoreLogic chains run, vault and landing into one clip list for each move,
 * and paces the progress bar and the closing cheer by the sum of their lengths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Runs a vault routine (ICoreLogic): each move is one vault from the start of the runway: the
    /// run, the move's vault ("vault_move_" and the move index from 01) with its camera clip and the
    /// vault's prop state, and the landing, then the cheer.
    /// </summary>
    public class CoreLogicVault : MonoBehaviour, ICoreLogic
    {
        CocoRoleEntity m_CurRole;
        ContestData m_ContestData;
        Transform m_CameraAnimRoot;
        ContestPlayDanceUIControl m_PlayDanceUIControl;
        GameObject m_StageParent;

        /// <summary>
        /// Every move shares the run and landing clips; only the middle vault clip changes.
        /// </summary>
        readonly CCAnimationData m_Run = new CCAnimationData("vault_run", string.Empty, WrapMode.Once);
        readonly CCAnimationData m_Landing = new CCAnimationData("vault_landing", string.Empty, WrapMode.Once);

        public void Lanch(CoreParamEntity pParamEntity)
        {
            m_CurRole = pParamEntity.CurRole;
            m_CurRole.Animation.SetAnimatorController("vault_animator");
            m_ContestData = pParamEntity.ContestData;
            m_PlayDanceUIControl = pParamEntity.PlayDanceUIControl;
            m_CameraAnimRoot = pParamEntity.CameraAnimRoot;
            m_StageParent = pParamEntity.StageParent;
        }

        public void PlaceStage()
        {
            m_StageParent.transform.localPosition = new Vector3(6.47f, -0.15f, 8.19f);
            m_StageParent.transform.localEulerAngles = new Vector3(0, 90, 0);
            GameCameraAniControl.mainCamera.transform.localPosition = new Vector3(6.47f, 1.2f, 4f);
            GameCameraAniControl.mainCamera.transform.localEulerAngles = Vector3.zero;
            m_CameraAnimRoot.transform.localPosition = Vector3.zero;
            m_CameraAnimRoot.transform.localEulerAngles = Vector3.zero;
        }

        public IEnumerator PlayBefore()
        {
            m_CurRole.transform.localPosition = Vector3.zero;
            m_CurRole.Animation.Play(m_ContestData.ContestPose);
            m_ContestData.PlaySoundOnTarget(gameObject, "sound_effect/contest_07_handclap");
            if (m_PlayDanceUIControl != null)
                StartCoroutine(m_PlayDanceUIControl.ShowCountDown());
            // Waits a fixed 3 seconds, whatever the length of the pose clip.
            yield return new WaitForSeconds(3);
        }

        public IEnumerator PlayCoreLogic(List<GameSkillsData> pData)
        {
            m_CurRole.gameObject.SetActive(true);
            // Null entries are skipped but i is still used as the progress slot, so slots stay
            // aligned with pData.
            for (int i = 0; i < pData.Count; i++)
            {
                if (pData[i] == null)
                    continue;
                // Builds the vault clip name from m_Index + 1, padded to two digits. Example:
                // m_Index 0 gives "vault_move_01" and 9 gives "vault_move_10".
                var vault = new CCAnimationData(string.Format("vault_move_{0:D2}", pData[i].m_Index + 1), string.Empty, WrapMode.Once);
                var moves = new List<CCAnimationData> { m_Run, vault, m_Landing };
                float length = 0;
                // The length is the sum of the run, vault and landing clips, so the wait covers
                // the whole sequence.
                moves.ForEach(pAnim => length += m_CurRole.Animation.GetAnimatinClipLength(pAnim));
                // Each vault starts again from the runway start.
                m_CurRole.transform.localPosition = Vector3.zero;
                if (m_ContestData.PropAnimator != null)
                    m_ContestData.PropAnimator.Play(vault.AnimName, 0, 0);
                GameCameraAniControl.CreateCameraAnim("CameraAnim/camera@" + vault.AnimName, m_CameraAnimRoot, CocoLoad.TransStayOption.Non);
                m_CurRole.Animation.PlayList(moves);
                // Schedules the cheer for the end of the sequence, running alongside the progress
                // loop.
                StartCoroutine(CocoWait.WaitForTime(length, () => ContestData.PlayCheerSound(gameObject, 0f, string.Empty)));
                for (float time = 0; time < length; time += Time.deltaTime)
                {
                    // Progress for slot i goes from 0 toward 1 over the whole run, vault and
                    // landing.
                    if (m_PlayDanceUIControl != null)
                        m_PlayDanceUIControl.SetProgress(i, time / length);
                    yield return null;
                }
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
