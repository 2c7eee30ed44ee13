/*
 * Steam sprayer. A drag switches the icon to its drag sprite, shows a progress bar set to zero and
 * starts a looping spray sound. Each move puts the steam particle at the nozzle. During the drag,
 * Update raises progress by 0.4 per second, but only on frames where the nozzle's screen point
 * touches the face, so 2.5 s on the face completes it. On completion the steam textures are
 * erased, a face effect plays and the drag ends itself. A drag end with full progress dispatches
 * this category and disables dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game;

/// <summary>
/// 蒸汽按钮（拖拽按钮）
/// </summary>
public class SpaSteamButton : SpaDragButton
{
    [SerializeField] Sprite m_Spirte_Normal;
    [SerializeField] Sprite m_Spirte_Drag;
    [SerializeField] GameObject m_Shadow;
    [SerializeField] private SpaCategory m_category;
    [SerializeField] private Image m_Progress;
    [SerializeField] private Image m_IconImage;
    [SerializeField] Transform m_ParticlePos;
    float m_Amount;

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        // The sprite changes back to the normal one at drag end.
        m_IconImage.sprite = m_Spirte_Drag;
        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        m_Progress.gameObject.SetActive(true);
        ZenmeNia.CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/hospital_05_spray", true);

        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        // The particle moves only on drag moves, while Update checks the touch test every frame.
        this.UpdateParticle();
    }
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        Debug.LogError("||||||||||||||| OnCCDragEnd = " + m_category);
        base.OnCCDragEnd(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        m_IconImage.sprite = m_Spirte_Normal;
        m_Progress.gameObject.SetActive(false);
        SpaData.Particle.HideSteam();
        // An exact comparison is reliable because Mathf.Clamp returns exactly 1.
        if (m_Amount == 1)
        {
            m_NextSingal.Dispatch(m_category);
            isCanDrag = false;
        }
        ZenmeNia.CocoAudio.StopOnTarget(this.gameObject);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
    }

    void Update()
    {
        if (!m_InDrag)
        {
            return;
        }
        Vector3 particlePos = CCTool.GetUIToScreenPos(m_ParticlePos.transform.position);
        // Progress only grows while the nozzle is over the face; time spent off the face does not
        // reduce it.
        bool isTouch = SpaData.CharacterControl.IsTouchFace(particlePos);
        if (isTouch)
        {
            float oldAmount = m_Amount;
            m_Amount += Time.deltaTime * 0.4f;
            m_Amount = Mathf.Clamp(m_Amount, 0, 1);
            m_Progress.fillAmount = m_Amount;
            // Checking oldAmount makes the erase and the automatic drag end run once, on the frame
            // the value reaches 1.
            if (oldAmount < 1 && m_Amount == 1)
            {
                SpaData.CharacterControl.EraseTextures(SpaCategory.Steam);
                SpaData.CharacterControl.PlayFaceEffect();
                OnCCDragEnd(null);
            }
        }
    }

    /// <summary>
    /// 更新粒子
    /// </summary>
    void UpdateParticle()
    {
        Vector3 particlePos = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowSteam(particlePos);
    }
}
