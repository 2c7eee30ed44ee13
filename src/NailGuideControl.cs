/*
 * Places and toggles tutorial markers over nail colliders. Ring and shape markers are created
 * lazily from the collider positions supplied by the NailColliderControl given to InitGuide, while
 * the accessory marker is a preassigned instance that is repositioned on demand. Callers use the
 * API region: ShowGuide and HideGuide pick a marker set by category, ShowStateGuide shows the
 * shape markers with arrows, and ShowCategoryGuide has CCGuideManager animate a pointing finger
 * from a start point to a per-category anchor. InitGuide must run before any show call, because
 * every marker builder reads positions from the stored collider control.
 */
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine;

public class NailGuideControl : MonoBehaviour
{
    /// <summary>
    /// Null until the first ring show; it is built once and its markers are never repositioned
    /// afterwards.
    /// </summary>
    List<CCGuideCircle> m_RingGuide;
    /// <summary>
    /// Null until the first shape show; on later shows its tips move to the current collider
    /// positions, so its order must match the collider list.
    /// </summary>
    List<CCGuideCircle> m_ShapeGuide;
    /// <summary>
    /// Assigned in the scene rather than created here; InitGuide turns its arrow off.
    /// </summary>
    public CCGuideCircle m_AccessoryGuide;
    /// <summary>
    /// These anchors are the points the pointing finger travels to in ShowCategoryGuide, one for
    /// each marker set.
    /// </summary>
    [SerializeField]
	Transform m_ShapePos;
	[SerializeField]
	Transform m_RingPos;
	[SerializeField]
    Transform m_AccessoryPos;
    [SerializeField]
	CCGuideManager m_GuideManager;
    NailColliderControl m_ColliderControl;

    public void InitGuide(NailColliderControl colliderControl)
    {
        m_ColliderControl = colliderControl;
		m_AccessoryGuide.SetArrowEnable(false);
	}



    void InitRingGuide()
    {
        if(m_RingGuide != null)
        {
            return;
        }
        m_RingGuide = new List<CCGuideCircle>();
        List<NailItemTag> list = m_ColliderControl.GetColliderList(NailCategory.Ring);
        foreach (NailItemTag item in list)
        {
            CCGuideCircle circle = CreateGuide(item.transform.position);
            circle.SetArrowEnable(false);
            m_RingGuide.Add(circle);
        }
    }

    void InitShapeGuide()
    {
        List<NailItemTag> list = m_ColliderControl.GetColliderList(NailCategory.Shape);
        if(m_ShapeGuide != null)
        {
            for (int i = 0; i < list.Count; i++)
			{
				// Index i pairs each existing marker with the collider in the same slot, so the
				// collider list must not grow after the markers are created.
				m_ShapeGuide[i].SetTipPosition(CCTool.GetSceneToUIWorldPos(list[i].transform.position), GuideArrowType.Up);
			}
            return;
        }
        m_ShapeGuide = new List<CCGuideCircle>();
        foreach (NailItemTag item in list)
        {
            CCGuideCircle circle = CreateGuide(item.transform.position);
            m_ShapeGuide.Add(circle);
        }
    }

    CCGuideCircle CreateGuide(Vector3 position)
    {
        // Each marker is a fresh instance parented under this object, and its local scale is reset
        // to one under that parent.
        GameObject guide = CocoLoad.Instantiate("nail_guide", transform);
        guide.transform.localScale = Vector3.one;
        CCGuideCircle circle = guide.GetComponent<CCGuideCircle>();
        circle.SetTipPosition(CCTool.GetSceneToUIWorldPos(position),GuideArrowType.Up);
        return circle;
    }

    void ShowRingGuide()
    {
        if (m_RingGuide == null)
            return;
        foreach (CCGuideCircle circle in m_RingGuide)
        {
            circle.ShowTip(0);
        }
    }

    public void HideRingGuide()
    {
        if (m_RingGuide == null)
            return;
        foreach (CCGuideCircle circle in m_RingGuide)
        {
            circle.HideTip();
        }
    }

    /// <summary>
    /// Arrows are set on every show, so the same markers serve the state guide (arrows on) and item
    /// guides (arrows off).
    /// </summary>
    void ShowShapeGuide(bool arrowEnable)
    {
        if (m_ShapeGuide == null)
            return;
        foreach (CCGuideCircle circle in m_ShapeGuide)
        {
            circle.SetArrowEnable(arrowEnable);
            circle.ShowTip(0);
        }
    }

    public void HideShapeGuide()
    {
        if (m_ShapeGuide == null)
            return;
        foreach (CCGuideCircle circle in m_ShapeGuide)
        {
            circle.HideTip();
        }
    }

    public void InitAccessoryPosition()
    {
        // Only the first Bracelets collider is used, and an empty list would throw here.
        Vector3 position = m_ColliderControl.GetColliderList(NailCategory.Bracelets)[0].transform.position;
		m_AccessoryGuide.SetTipPosition(CCTool.GetSceneToUIWorldPos(position), GuideArrowType.Up);
        // The guide sits a fixed offset from the collider, set once here so repeated shows keep it.
        m_AccessoryGuide.transform.AddLocal(new Vector3(6, 22, 0));
	}

    void ShowAccessoryGuide()
    {
        if(m_AccessoryGuide == null)
        {
            return;
        }
        m_AccessoryGuide.ShowTip(0);
    }

    void HideAccessoryGuide()
    {
        if (m_AccessoryGuide == null)
        {
            return;
        }
        m_AccessoryGuide.HideTip();
    }

    #region API
    public void ShowStateGuide()
    {
        InitShapeGuide();
        ShowShapeGuide(true);
    }

    /// <summary>
    /// Bracelets only shows the marker and relies on InitAccessoryPosition having placed it. Every
    /// category other than Ring and Bracelets, Sticker and Rhinestone included, falls to the shape
    /// markers without arrows.
    /// </summary>
    public void ShowGuide(NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Bracelets:
                ShowAccessoryGuide();
                break;
            case NailCategory.Ring:
                InitRingGuide();
                ShowRingGuide();
                break;
            default:
                InitShapeGuide();
                ShowShapeGuide(false);
                break;
        }
    }

    public void HideGuide(NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Ring:
                HideRingGuide();
                break;
            case NailCategory.Bracelets:
                HideAccessoryGuide();
                break;
            default:
                HideShapeGuide();
                break;
        }
    }

	/// <summary>
	/// Polish and Pattern share the shape anchor. A category not listed here, such as Sticker or
	/// Rhinestone, shows no finger.
	/// </summary>
	public void ShowCategoryGuide(NailCategory category, Vector3 startpos)
	{
		switch (category)
		{
			case NailCategory.Shape:
			case NailCategory.Polish:
			case NailCategory.Pattern:
				ShowShapeGuide(startpos);
				break;
			case NailCategory.Ring:
				ShowRingGuide(startpos);
				break;
			case NailCategory.Bracelets:
				ShowAccessoryGuide(startpos);
				break;
		}
	}

	private void ShowShapeGuide(Vector3 start_pos)
	{
		m_GuideManager.ShowFinger(start_pos, m_ShapePos.position);
	}

	private void ShowRingGuide(Vector3 start_pos)
	{
		m_GuideManager.ShowFinger(start_pos, m_RingPos.position);
	}

	private void ShowAccessoryGuide(Vector3 start_pos)
	{
		m_GuideManager.ShowFinger(start_pos, m_AccessoryPos.position);
	}

	/// <summary>
	/// Stops the finger animation and hides all three marker sets; the null checks skip any set
	/// that was never built.
	/// </summary>
	public void Stop()
	{
		m_GuideManager.Stop();
		HideShapeGuide();
		HideRingGuide();
		HideAccessoryGuide();
	}
    #endregion
}
