/*
 * Registers itself as SpaData.Instance.m_Particle and uses the Camera on the same object to place
 * three particle systems at screen points. Pimple bursts use depth 3.2; steam and perfume use
 * depth 1. Steam and perfume follow every call but start only when not already running.
 */
using UnityEngine;

public class SpaParticleControl : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_pimple = null;
    [SerializeField]
    private ParticleSystem m_Steam = null;

    [SerializeField]
    private ParticleSystem m_Perfume = null;

    private Camera m_Camera;

    void Start()
    {
        SpaData.Instance.m_Particle = this;
        m_Camera = GetComponent<Camera>();
    }

    public void ShowPimple(Vector3 screenPos)
    {
        Vector3 wordPos = screenPos;
        wordPos.z = 3.2f;
        m_pimple.transform.position = m_Camera.ScreenToWorldPoint(wordPos);
        m_pimple.Play();
    }

    /// <summary>
    /// HideSteam clears this flag, so the next ShowSteam starts the steam again.
    /// </summary>
    private bool InShowSteam = false;
    public void ShowSteam(Vector3 screenPos)
    {
        Vector3 wordPos = screenPos;
        wordPos.z = 1f;
        m_Steam.transform.position = m_Camera.ScreenToWorldPoint(wordPos);
        if(InShowSteam == false)
        {
            InShowSteam = true;
            m_Steam.Play();
        }
    }
    public void HideSteam()
    {
        m_Steam.Stop();
        InShowSteam = false;
    }

    public void ShowPerfume(Vector3 screenPos)
    {
        Vector3 wordPos = screenPos;
        wordPos.z = 1f;
        m_Perfume.transform.position = m_Camera.ScreenToWorldPoint(wordPos);
        if (m_Perfume.isPlaying == false)
        {
            m_Perfume.Play();
        }
    }

    public void HidePerfume()
    {
        m_Perfume.Stop();
    }



}
