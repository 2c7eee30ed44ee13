using UnityEngine;

/// <summary>
/// The salon's hint finger: from a tool to the hair for the wash steps, across the hair for the
/// brush dye.
/// </summary>
public class HairPaintGuide : MonoBehaviour
{
    [SerializeField]
    private Transform m_ToolPos;
    [SerializeField]
    private Transform m_HairLeft;
    [SerializeField]
    private Transform m_HairRight;

    private CCGuideManager m_Guide;

    private CCGuideManager Guide
    {
        get
        {
            if (m_Guide == null)
            {
                m_Guide = CCGuideManager.Create(transform);
            }
            return m_Guide;
        }
    }

    /// <summary>One stroke across the hair, showing how to brush the picked colour on.</summary>
    public void PlayGuide()
    {
        Guide.ShowFinger(m_HairLeft.position, m_HairRight.position, false);
    }

    /// <summary>The tool of the step dragged onto the hair, again and again while loop is set.</summary>
    public void PlayGuide(HairsalonCategory category, bool loop)
    {
        Guide.ShowFinger(m_ToolPos.position, Vector3.Lerp(m_HairLeft.position, m_HairRight.position, 0.5f), loop);
    }

    public void StopGuide()
    {
        Guide.Stop();
    }
}
