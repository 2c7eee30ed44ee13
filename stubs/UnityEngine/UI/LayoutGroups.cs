// Stand-in for UnityEngine.UI's LayoutGroup and GridLayoutGroup (engine stand-in; not Unity).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Places the active child RectTransforms from the upper left (each frame, and when a scroll view asks).
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value ?? new RectOffset(); } }

        public float preferredWidth { get; protected set; }
        public float preferredHeight { get; protected set; }

        protected List<RectTransform> rectChildren
        {
            get
            {
                List<RectTransform> list = new List<RectTransform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    RectTransform rt = transform.GetChild(i) as RectTransform;
                    // Tests activeSelf and never skips ignoreLayout children; Unity's LayoutGroup
                    // takes only children active in the hierarchy that do not ignore layout.
                    if (rt != null && rt.gameObject.activeSelf) list.Add(rt);
                }
                return list;
            }
        }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        public void SetLayoutHorizontal() { Arrange(); }
        public void SetLayoutVertical() { Arrange(); }

        protected abstract void Arrange();

        protected void LateUpdate() { Arrange(); }

        // Places a child's upper left corner at (x, y) below and right of the group's upper left.
        protected void Place(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = size;
            Vector2 pv = child.pivot;
            child.anchoredPosition = new Vector2(x + size.x * pv.x, -(y + size.y * (1f - pv.y)));
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        /// <summary>
        /// startCorner and startAxis cannot be set here, so the grid always fills from the upper
        /// left along rows; Unity lets both be set.
        /// </summary>
        public Corner startCorner { get; }
        public Axis startAxis { get; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        protected override void Arrange()
        {
            List<RectTransform> kids = rectChildren;
            int n = kids.Count;
            int cols, rows;
            if (constraint == Constraint.FixedColumnCount) { cols = System.Math.Max(1, constraintCount); rows = (n + cols - 1) / cols; }
            else if (constraint == Constraint.FixedRowCount) { rows = System.Math.Max(1, constraintCount); cols = (n + rows - 1) / rows; }
            else
            {
                float w = rectTransform != null ? rectTransform.rect.width : 0f;
                cols = System.Math.Max(1, (int)((w - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                rows = (n + cols - 1) / cols;
            }
            cols = System.Math.Max(1, System.Math.Min(cols, System.Math.Max(n, 1)));
            rows = System.Math.Max(1, rows);
            preferredWidth = padding.horizontal + cols * cellSize.x + (cols - 1) * spacing.x;
            preferredHeight = padding.vertical + rows * cellSize.y + (rows - 1) * spacing.y;
            for (int i = 0; i < n; i++)
            {
                int col = startAxis == Axis.Horizontal ? i % cols : i / rows;
                int row = startAxis == Axis.Horizontal ? i / cols : i % rows;
                if (startCorner == Corner.UpperRight || startCorner == Corner.LowerRight) col = cols - 1 - col;
                if (startCorner == Corner.LowerLeft || startCorner == Corner.LowerRight) row = rows - 1 - row;
                // Ignores childAlignment; with Unity, a grid smaller than its group is shifted by
                // childAlignment.
                Place(kids[i], padding.left + col * (cellSize.x + spacing.x), padding.top + row * (cellSize.y + spacing.y), cellSize);
            }
        }
    }
}
