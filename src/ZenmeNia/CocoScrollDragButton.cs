using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
    /// <summary>
    /// A cell of a CocoScrollControl list. The first move of a drag settles its direction
    /// (GetMoveType): along the list it scrolls the list; along m_DefaultDragType (across the
    /// list) the cell (m_DragTrans) leaves the list for the list's drag root, follows the pointer
    /// (when m_EnableSetPos), and at the end goes back to its place in the list. With m_EnableMove
    /// off every drag scrolls.
    /// </summary>
    public class CocoScrollDragButton : CocoUIDragButton
    {
        /// <summary>A pointer that moved less than this (pixels) has no direction yet.</summary>
        protected const float MoveTypeThreshold = 5f;

        [SerializeField] protected DragMoveType m_DefaultDragType = DragMoveType.Horizontal;
        [SerializeField] protected bool m_EnableMove = true;
        [SerializeField] protected bool m_EnableSetPos = true;
        protected Transform m_DragTrans;

        protected CocoScrollControl m_ScrollView;
        protected int startSiblingIndex;
        private Transform m_StartParent;

        protected DragMoveType CurMoveType { get; set; }
        protected Vector2 DragStartPos { get; set; }

        protected override void Awake()
        {
            base.Awake();
            CurMoveType = DragMoveType.None;
            if (m_DragTrans == null)
            {
                m_DragTrans = transform;
            }
        }

        /// <summary>Horizontal or Vertical by the larger part of the move; None for a short move.</summary>
        public static DragMoveType GetMoveType(Vector2 from, Vector2 to)
        {
            Vector2 delta = to - from;
            if (delta.magnitude < MoveTypeThreshold)
            {
                return DragMoveType.None;
            }
            return Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) ? DragMoveType.Horizontal : DragMoveType.Vertical;
        }

        protected override void OnCCDragStart(PointerEventData eventData)
        {
            base.OnCCDragStart(eventData);
            m_ScrollView = GetComponentInParent<CocoScrollControl>();
            CurMoveType = DragMoveType.None;
            DragStartPos = eventData != null ? eventData.position : Vector2.zero;
            m_StartParent = m_DragTrans.parent;
            startSiblingIndex = m_DragTrans.GetSiblingIndex();
            m_StartLocalPos = m_DragTrans.localPosition;
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_InDrag || eventData == null)
            {
                return;
            }
            if (!m_EnableMove || m_ScrollView == null)
            {
                if (m_ScrollView != null)
                {
                    m_ScrollView.OnDrag(eventData);
                }
                return;
            }
            if (CurMoveType == DragMoveType.None)
            {
                CurMoveType = GetMoveType(DragStartPos, eventData.position);
                if (CurMoveType == m_ScrollView.DragType)
                {
                    OnButtonPress(false);
                    m_ScrollView.OnDragStart(eventData);
                }
                else if (CurMoveType == m_DefaultDragType)
                {
                    m_DragTrans.SetParent(m_ScrollView.DragRootObj.transform, true);
                    m_DragTrans.SetAsLastSibling();
                    OnStartDarg();
                }
            }
            else if (CurMoveType == m_DefaultDragType)
            {
                if (m_EnableSetPos)
                {
                    m_DragTrans.position = CCTool.GetScreenToUIWorldPos(eventData.position);
                }
            }
            else
            {
                m_ScrollView.OnDrag(eventData);
            }
        }

        /// <summary>The cell has left the list and follows the pointer from now on.</summary>
        protected virtual void OnStartDarg()
        {
        }

        /// <summary>A scroll ends in the list; a dragged-out cell goes back to its place.</summary>
        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            if (!m_InDrag)
            {
                return;
            }
            if (m_ScrollView != null)
            {
                m_ScrollView.OnDragEnd(eventData);
            }
            CurMoveType = DragMoveType.None;
            if (m_StartParent != null && m_DragTrans.parent != m_StartParent)
            {
                m_DragTrans.SetParent(m_StartParent, true);
                m_DragTrans.SetSiblingIndex(startSiblingIndex);
            }
            m_InDrag = false;
            LeanTween.moveLocal(m_DragTrans.gameObject, m_StartLocalPos, MoveBackTime).setOnComplete(OnMoveBackFinish);
        }
    }
}
