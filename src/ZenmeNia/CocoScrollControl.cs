using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// A scrolling list: a ScrollRect whose content is a GridLayoutGroup of cells. Cells
    /// (CocoScrollDragButton) pass the drags that go along the list (DragType) to it, and put a
    /// cell dragged out across the list under DragRootObj.
    /// </summary>
    public class CocoScrollControl : MonoBehaviour
    {
        [SerializeField] private ScrollRect m_ScrollRect;
        [SerializeField] private GridLayoutGroup m_GridGroup;
        [SerializeField] private GameObject m_DragRootObj;
        [SerializeField] private DragMoveType m_DragType = DragMoveType.Vertical;

        private bool m_Dragging;

        public DragMoveType DragType
        {
            get { return m_DragType; }
        }

        public ScrollRect ScrollRect
        {
            get
            {
                if (m_ScrollRect == null)
                {
                    m_ScrollRect = GetComponent<ScrollRect>() ?? gameObject.AddComponent<ScrollRect>();
                }
                if (m_ScrollRect.content == null)
                {
                    m_ScrollRect.content = GridGroup.GetComponent<RectTransform>();
                    m_ScrollRect.horizontal = m_DragType != DragMoveType.Vertical;
                    m_ScrollRect.vertical = m_DragType != DragMoveType.Horizontal;
                }
                return m_ScrollRect;
            }
        }

        public GridLayoutGroup GridGroup
        {
            get
            {
                if (m_GridGroup == null)
                {
                    m_GridGroup = GetComponentInChildren<GridLayoutGroup>();
                }
                return m_GridGroup;
            }
        }

        public GameObject DragRootObj
        {
            get { return m_DragRootObj != null ? m_DragRootObj : gameObject; }
        }

        /// <summary>Removes every cell now (they are destroyed at the end of the frame).</summary>
        public void Clear()
        {
            Transform grid = GridGroup.transform;
            while (grid.childCount > 0)
            {
                GameObject cell = grid.GetChild(0).gameObject;
                cell.transform.SetParent(null);
                Destroy(cell);
            }
        }

        /// <summary>Lays out the cells, sizes the content to them and scrolls back to the start.</summary>
        public void InitSize()
        {
            UpdateGridNoAnction();
            ScrollRect.StopMovement();
            ScrollRect.normalizedPosition = new Vector2(0f, 1f);
        }

        public void SetGridEnable(bool enable)
        {
            GridGroup.enabled = enable;
        }

        /// <summary>Places the cells and sizes the content at once.</summary>
        public void UpdateGridNoAnction()
        {
            GridLayoutGroup grid = GridGroup;
            grid.SetLayoutVertical();
            RectTransform content = grid.transform as RectTransform;
            if (content != null)
            {
                content.sizeDelta = new Vector2(grid.preferredWidth, grid.preferredHeight);
            }
        }

        public void OnDragStart(PointerEventData eventData)
        {
            m_Dragging = eventData != null;
            if (m_Dragging)
            {
                ScrollRect.OnBeginDrag(eventData);
            }
        }

        /// <summary>A drag that was not started here starts now.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging)
            {
                OnDragStart(eventData);
            }
            if (m_Dragging)
            {
                ScrollRect.OnDrag(eventData);
            }
        }

        public void OnDragEnd(PointerEventData eventData)
        {
            if (m_Dragging)
            {
                m_Dragging = false;
                ScrollRect.OnEndDrag(eventData);
            }
        }
    }
}
