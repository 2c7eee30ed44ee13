/*
 * Lets the player drag a medal icon onto a target in the UI. Pressing scales it up and reports the
 * press, and dragging moves it under the pointer with an offset. Entering a box around targetPoint
 * hides it and fires OnDrageToTarget once. Releasing restores the smaller scale, and ending a drag
 * snaps the medal back to its local origin.
 */
using Game;
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class ShowDragMedalUIView : GameView, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public Transform targetPoint;
        /// <summary>
        /// Full width and height of the hit box in targetPoint's local space; the medal counts as
        /// arrived within half of each, e.g. within 50 units in both x and y by default.
        /// </summary>
        public Vector2 triggerVec = new Vector2(100, 100);
        /// <summary>
        /// Applied through TransformPoint in the medal's own space, so the offset is scaled and
        /// rotated with it.
        /// </summary>
        public Vector3 offsetPos = new Vector3(-50, 50, 0);

        private Vector3 recordPos = Vector3.zero;

        public System.Action OnDrageToTarget;
        public System.Action<bool> OnPressCallBack;

        private Camera uiCamera;
        private EventSystem uiEventSystem;

        protected override void Start()
        {
            base.Start();
            // The camera comes from a parent; OnDrag needs it for ScreenToWorldPoint.
            uiCamera = GetComponentInParent<Camera>();
            uiEventSystem = EventSystem.current;
        }

        protected override void OnUnRegister()
        {
            base.OnUnRegister();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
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
            transform.position = transform.TransformPoint(offsetPos);
            Vector3 delta = targetPoint.InverseTransformPoint(transform.position);
            if (Mathf.Abs(delta.x) < Mathf.Abs(triggerVec.x * 0.5f) && Mathf.Abs(delta.y) < Mathf.Abs(triggerVec.y * 0.5f))
            {
                uiEventSystem.enabled = false;
                transform.localScale = Vector3.zero;
                uiEventSystem.enabled = true;
                if (OnDrageToTarget != null)
                {
                    OnDrageToTarget();
                    // Clearing the callback after it runs makes it fire once per assignment, even
                    // though every later drag frame inside the box reaches this check.
                    OnDrageToTarget = null;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            transform.localPosition = Vector3.zero;
        }
    }
}
