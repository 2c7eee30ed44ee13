/*
 * Lets the player drag the medal on a UI camera and reports press, release and arrival at
 * targetPoint through callbacks. OnDrag follows the pointer and checks a box around targetPoint.
 * Entering that box hides the medal and runs OnDrageToTarget once, and ending the drag puts the
 * medal back at its local origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using TabTale;
using System;

public class ShowDragMedalUIView : GameView, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Full width and height of the hit box around targetPoint, in targetPoint's local units. The
    /// default 100 × 100 means within 50 each way.
    /// </summary>
    public Vector2 triggerVec = new Vector2(100, 100);

    public Transform targetPoint;

    public Vector3 offsetPos = new Vector3(-50, 50, 0);

    private Vector3 recordPos = Vector3.zero;

    private Camera uiCamera;

    private EventSystem uiEventSystem;

    public Action OnDrageToTarget;

    public Action<bool> OnPressCallBack;

    protected override void Start()
    {
        base.Start();
        uiCamera = GetComponentInParent<Camera>();
        uiEventSystem = EventSystem.current;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // While pressed the medal shows at 0.4 scale; on release it goes to 0.3.
        transform.localScale = Vector3.one * 0.4f;
        if (OnPressCallBack != null)
        {
            OnPressCallBack(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 0.3f;
        if (OnPressCallBack != null)
        {
            OnPressCallBack(false);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = uiCamera.ScreenToWorldPoint(eventData.position);
        // The pointer point is shifted by offsetPos in the medal's own local space.
        transform.position = transform.TransformPoint(offsetPos);
        Vector3 targetVec = targetPoint.InverseTransformPoint(transform.position);
        // Only x and y are tested, so depth towards the camera does not matter.
        if (Mathf.Abs(targetVec.x) < Mathf.Abs(triggerVec.x * 0.5f) &&
            Mathf.Abs(targetVec.y) < Mathf.Abs(triggerVec.y * 0.5f))
        {
            uiEventSystem.enabled = false;
            transform.localScale = Vector3.zero;
            uiEventSystem.enabled = true;
            if (OnDrageToTarget != null)
            {
                OnDrageToTarget();
                // Cleared after the call, so later drags into the box still hide the medal but run
                // no action.
                OnDrageToTarget = null;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.localPosition = Vector3.zero;
    }
}
