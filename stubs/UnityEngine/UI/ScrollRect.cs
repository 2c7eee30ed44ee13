// Stand-in for UnityEngine.UI's ScrollRect (engine stand-in; not Unity): dragging moves the content, kept inside the view.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        Vector2 m_PointerStart;
        Vector2 m_ContentStart;
        bool m_Dragging;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        // Content bounds in the view's space; a layout group on the content counts at its preferred size.
        void Bounds(out Vector2 cMin, out Vector2 cMax, out Vector2 vMin, out Vector2 vMax)
        {
            RectTransform view = transform as RectTransform;
            Rect vr = view != null ? view.rect : new Rect(0f, 0f, 0f, 0f);
            vMin = vr.min; vMax = vr.max;
            cMin = vMin; cMax = vMax;
            if (content == null || view == null) return;
            Rect cr = content.rect;
            // Unity's ScrollRect reads only the content's own rect; there a layout group on the
            // content does not enlarge the scroll bounds unless something resizes the content.
            LayoutGroup g = content.GetComponent<LayoutGroup>();
            if (g != null && g.enabled)
            {
                g.SetLayoutHorizontal();
                float w = System.Math.Max(cr.width, g.preferredWidth), h = System.Math.Max(cr.height, g.preferredHeight);
                Vector2 pv = content.pivot;
                cr = new Rect(-pv.x * w, -pv.y * h, w, h);
            }
            Vector3 a = view.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMin, cr.yMin, 0f)));
            Vector3 b = view.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMax, cr.yMax, 0f)));
            cMin = Vector2.Min(a, b);
            cMax = Vector2.Max(a, b);
        }

        // How far the content must move to sit inside the view (a smaller content keeps to its pivot side).
        Vector2 Offset()
        {
            Vector2 cMin, cMax, vMin, vMax;
            Bounds(out cMin, out cMax, out vMin, out vMax);
            Vector2 off = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                if ((i == 0 && !horizontal) || (i == 1 && !vertical)) continue;
                float excess = (vMax[i] - vMin[i]) - (cMax[i] - cMin[i]);
                if (excess > 0f)
                {
                    float pv = content.pivot[i];
                    cMin[i] -= excess * pv;
                    cMax[i] += excess * (1f - pv);
                }
                if (cMin[i] > vMin[i]) off[i] = vMin[i] - cMin[i];
                else if (cMax[i] < vMax[i]) off[i] = vMax[i] - cMax[i];
            }
            return off;
        }

        void MoveContent(Vector2 delta)
        {
            if (content == null || delta == Vector2.zero) return;
            content.anchoredPosition += delta;
        }

        void SetNormalized(float value, int axis)
        {
            Vector2 cMin, cMax, vMin, vMax;
            Bounds(out cMin, out cMax, out vMin, out vMax);
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            Vector2 d = Vector2.zero;
            d[axis] = (vMin[axis] - value * System.Math.Max(hidden, 0f)) - cMin[axis];
            MoveContent(d);
        }

        public Vector2 normalizedPosition
        {
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        /// <summary>
        /// Empty, since this stub keeps no velocity; Unity's StopMovement zeroes the scroll
        /// velocity.
        /// </summary>
        public void StopMovement() { }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Any pointer button starts a drag here; Unity's ScrollRect drags only with the left
            // button.
            if (!IsActive() || content == null) return;
            m_PointerStart = eventData.position;
            m_ContentStart = content.anchoredPosition;
            m_Dragging = true;
        }

        // Screen pixels are taken as view units.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || content == null) return;
            Vector2 target = m_ContentStart + (eventData.position - m_PointerStart);
            Vector2 cur = content.anchoredPosition;
            if (!horizontal) target.x = cur.x;
            if (!vertical) target.y = cur.y;
            MoveContent(target - cur);
        }

        // Without inertia simulation the content stops where it is, pulled back inside the view.
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            m_Dragging = false;
            MoveContent(Offset());
        }
    }
}
