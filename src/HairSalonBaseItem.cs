using UnityEngine;
using ZenmeNia;

/// <summary>
/// A wash tool dragged over the hair. Trigger is the point that touches the hair; the tool
/// answers a drag only while enableDrag is set (the manager hands it over step by step), and
/// m_Finished is set by the view once its step is done.
/// </summary>
public class HairSalonBaseItem : CocoUIDragButton
{
    [SerializeField]
    protected Transform m_Trigger;

    [SerializeField]
    protected HairPaintGuide m_GuideControl;

    public float dragRoatationZ;

    public bool enableDrag = true;

    protected bool m_Finished;

    public Transform Trigger
    {
        get { return m_Trigger != null ? m_Trigger : transform; }
    }
}
