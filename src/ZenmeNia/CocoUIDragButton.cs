/*
 * Receives Unity's pointer and drag events and passes them on to virtual hooks, which subclasses
 * override: presses go to OnButtonPress, clicks to OnClick, and drags to OnCCDragStart,
 * OnCCDragMove and OnCCDragEnd. The m_InDrag flag ties the drag calls together. Only OnBeginDrag
 * can set it, through OnCCDragStart, and OnDrag and OnEndDrag do nothing until it is set.
 * OnCCDragEnd clears it and starts the LeanTween move back, which OnCCDragStart and OnDestroy
 * cancel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale;

namespace ZenmeNia
{
    /// <summary>
    /// A UI button that can be dragged: while dragged it follows the pointer; at the drag end it
    /// moves back to m_StartLocalPos and then calls OnMoveBackFinish. Presses, clicks and drag
    /// starts are ignored while IsTouchEnabled is false. The OnCC* hooks accept null, so a
    /// button can end its own drag with OnCCDragEnd(null).
    /// </summary>
    public class CocoUIDragButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        protected const float MoveBackTime = 0.2f;

        /// <summary>
        /// Set by OnCCDragStart and cleared by OnCCDragEnd; while it is true, clicks are dropped
        /// and a second begin-drag is ignored.
        /// </summary>
        protected bool m_InDrag;
        protected Vector3 m_StartLocalPos;
        /// <summary>
        /// Remembers an accepted press, so the release undoes it even if touch was disabled in
        /// between; a release with no accepted press does nothing.
        /// </summary>
        private bool m_Pressed;

        protected Camera uiCamera
        {
            get { return CocoMainController.UICamera; }
        }

        protected virtual bool IsTouchEnabled
        {
            // With no CocoMainController instance, touch counts as enabled as long as the button
            // is active and enabled.
            get { return isActiveAndEnabled && (CocoMainController.Instance == null || CocoMainController.Instance.TouchEnable); }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsTouchEnabled)
            {
                m_Pressed = true;
                OnButtonPress(true);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (m_Pressed)
            {
                m_Pressed = false;
                OnButtonPress(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!m_InDrag && !eventData.dragging && IsTouchEnabled)
            {
                OnClick();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!m_InDrag && IsTouchEnabled)
            {
                OnCCDragStart(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_InDrag)
            {
                OnCCDragMove(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_InDrag)
            {
                OnCCDragEnd(eventData);
            }
        }

        protected virtual void OnButtonPress(bool press)
        {
        }

        protected virtual void OnClick()
        {
        }

        protected virtual void OnCCDragStart(PointerEventData eventData)
        {
            m_InDrag = true;
            // Stops a move back still running from the last drag, so it no longer pulls the
            // button, and its OnMoveBackFinish is not called.
            LeanTween.cancel(gameObject);
            m_StartLocalPos = transform.localPosition;
        }

        protected virtual void OnCCDragMove(PointerEventData eventData)
        {
            // A null eventData, as in a button's own OnCCDragEnd(null) path, or a missing UI
            // camera leaves the button where it is.
            if (eventData != null && uiCamera != null)
            {
                transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
            }
        }

        protected virtual void OnCCDragEnd(PointerEventData eventData)
        {
            // m_InDrag is cleared before the tween starts, so a new drag may begin during the move
            // back, and OnCCDragStart then cancels that tween.
            m_InDrag = false;
            LeanTween.moveLocal(gameObject, m_StartLocalPos, MoveBackTime).setOnComplete(OnMoveBackFinish);
        }

        protected virtual void OnMoveBackFinish()
        {
        }

        protected override void OnDestroy()
        {
            // Keeps a running move back from touching this object or calling OnMoveBackFinish
            // after it is destroyed.
            LeanTween.cancel(gameObject);
            base.OnDestroy();
        }
    }
}
