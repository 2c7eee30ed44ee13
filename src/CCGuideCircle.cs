using UnityEngine;

public enum GuideArrowType
{
    Up,
}

/// <summary>
/// A hint circle over a point, with an optional arrow pointing at it. Parts missing from the
/// prefab are made as empty children.
/// </summary>
public class CCGuideCircle : MonoBehaviour
{
    [SerializeField] GameObject m_Circle;
    [SerializeField] GameObject m_Arrow;
    bool m_ArrowEnable = true;
    Coroutine m_Showing;

    /// <summary>Places the circle at the world position, the arrow pointing the given way.</summary>
    public void SetTipPosition(Vector3 position, GuideArrowType arrowType)
    {
        transform.position = position;
        // Up is the arrow's own orientation.
        CCGuideManager.Part(transform, ref m_Arrow, "arrow").transform.localEulerAngles = Vector3.zero;
    }

    public void SetArrowEnable(bool enable)
    {
        m_ArrowEnable = enable;
        GameObject arrow = CCGuideManager.Part(transform, ref m_Arrow, "arrow");
        if (!enable)
            arrow.SetActive(false);
    }

    /// <summary>Shows the circle (and the arrow, when enabled) after the delay in seconds.</summary>
    public void ShowTip(float delay)
    {
        gameObject.SetActive(true);
        HideTip();
        if (delay <= 0f)
            Show();
        else
            m_Showing = StartCoroutine(CocoWait.WaitForTime(delay, Show));
    }

    void Show()
    {
        CCGuideManager.Part(transform, ref m_Circle, "circle").SetActive(true);
        CCGuideManager.Part(transform, ref m_Arrow, "arrow").SetActive(m_ArrowEnable);
    }

    public void HideTip()
    {
        if (m_Showing != null)
            StopCoroutine(m_Showing);
        m_Showing = null;
        CCGuideManager.Part(transform, ref m_Circle, "circle").SetActive(false);
        CCGuideManager.Part(transform, ref m_Arrow, "arrow").SetActive(false);
    }
}
