/*
 * Perfume sprayer. While it is dragged, Update keeps the perfume particle at the nozzle and fills
 * a progress bar by 0.4 per second, so 2.5 s of steady dragging completes it. When the bar fills,
 * Update plays a face effect and ends the drag itself. Every drag end restores the shadow, the
 * eyes and SpaData dragging. Only when the amount reached 1 does it also play the perfume
 * animation, dispatch the next category and disable further drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 香水
/// </summary>
public class SpaPerfumeButton : SpaDragButton
{
    [SerializeField] Image m_Progress;
    [SerializeField] Transform m_ParticlePos;
    [SerializeField] GameObject m_Shadow;
    [SerializeField] private SpaCategory m_category;
    float m_Amount;

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if(!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }

        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        // Progress only goes back to zero here, so an early release loses what was filled.
        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        m_Progress.gameObject.SetActive(true);
        ZenmeNia.CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/spa_10_perfume", true);

    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);

    }
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        m_Progress.gameObject.SetActive(false);
        SpaData.Particle.HidePerfume();
        SpaData.CharacterControl.spaAnimtion.SetAutoSwithEnable(true);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
        // An exact comparison is reliable because Mathf.Clamp returns exactly 1 once the sum goes
        // past it.
        if (m_Amount == 1)
        {
            SpaData.CharacterControl.spaAnimtion.Play(SpaData.Instance.CA_Face_Perfume);
            m_NextSingal.Dispatch(SpaCategory.Perfume.GetNext());
            isCanDrag = false;
        }
        ZenmeNia.CocoAudio.StopOnTarget(this.gameObject);
    }

    void Update()
    {
        if (!m_InDrag)
        {
            return;
        }
        UpdateParticle();
        float oldAmount = m_Amount;
        // Unlike steam, the bar fills whether or not the nozzle is over the face.
        m_Amount += Time.deltaTime * 0.4f;

        m_Amount = Mathf.Clamp(m_Amount, 0, 1);
        m_Progress.fillAmount = m_Amount;
        // Checking oldAmount makes completion fire only on the frame the value first reaches 1.
        if (oldAmount < 1 && m_Amount == 1)
        {
            SpaData.CharacterControl.PlayFaceEffect();
            // There is no pointer event when the drag is ended automatically, so null is passed.
            OnCCDragEnd(null);
        }
            
    }

    void UpdateParticle()
    {
        // The nozzle's UI position is turned into a screen position for the particle effect.
        Vector3 pos = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowPerfume(pos);
    }
}
