/*
 * The base class for spa drag tools. On drag start it disables global touch and moves the icon
 * under m_DragRoot. On each move it snaps the icon to m_IconPos's position and local rotation. On
 * drag end it restores touch and puts the icon back at the parent, local position and angles
 * recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaDragButton : CocoUIDragButton
{	
	[SerializeField] protected Transform m_Icon;
	[SerializeField] protected Transform m_DragRoot;
	[SerializeField] protected GameObject m_IconPos;

	protected Transform m_IconParent;
	protected Vector3 m_IconOriginPos;
	protected Vector3 m_IconEulerAngles;
    /// <summary>
    /// Subclasses dispatch this signal, with their category, to move the spa flow on.
    /// </summary>
    [Inject]
    public SpaNextSignal m_NextSingal { get; set; }

	protected SpaPlantControl m_PlantControl;
    /// <summary>
    /// Subclasses clear this flag to make their drag callbacks ignore further drags.
    /// </summary>
    protected bool isCanDrag = true;

	protected override void Start()
	{
		base.Start();

		m_IconParent = m_Icon.parent;
		m_IconOriginPos = m_Icon.transform.localPosition;
		m_IconEulerAngles = m_Icon.transform.localEulerAngles;
		m_PlantControl = GetComponentInParent<SpaPlantControl>();
	}

	protected override void OnCCDragStart(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragStart(eventData);
		CocoMainController.Instance.TouchEnable = false;

		m_Icon.SetParent( m_DragRoot);
	}

	protected override void OnCCDragMove(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragMove(eventData);
		m_Icon.transform.position = m_IconPos.transform.position;
		m_Icon.transform.localEulerAngles = m_IconPos.transform.localEulerAngles;
	}

	protected override void OnCCDragEnd(UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragEnd(eventData);
		CocoMainController.Instance.TouchEnable = true;

		// Restores the parent before the local position and angles, so the saved local values are
		// relative to the original parent.
		m_Icon.SetParent( m_IconParent);
		m_Icon.transform.localPosition = m_IconOriginPos;
		m_Icon.transform.localEulerAngles = m_IconEulerAngles;
	}
}
