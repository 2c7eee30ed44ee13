/*
 * Buttons are loaded from a prefab path given per category, then InitInfo binds each to one item's
 * data and icon. m_Painting links the drag callbacks: it is set when a drag starts and cleared
 * when it ends, so paint and paint-end signals go out only between a drag start and its end on
 * this button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// A makeup item in the list: a tap sends the click signal; dragged out of the list it sends
    /// the drag-start signal, the paint signal at each move and the paint-end signal at the end.
    /// </summary>
    public class MakeupItemButton : CocoScrollDragButton
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private GameObject m_Selected;

        /// <summary>
        /// Null until InitInfo runs, and drag end reads its Category, so a button has to be
        /// initialised before it can be dragged.
        /// </summary>
        private CocoMakeupItemData m_Data;
        private bool m_Painting;

        [Inject]
        public MakeupItemClickSignal itemClickSignal { get; set; }
        [Inject]
        public MakeupItemDragStartSignal itemDragStartSignal { get; set; }
        [Inject]
        public CocoMakeupPaintSignal paintSignal { get; set; }
        [Inject]
        public CocoMakeupPaintEndSignal paintEndSignal { get; set; }

        public CocoMakeupItemData MakeupItemData
        {
            get { return m_Data; }
        }

        public static MakeupItemButton Create(string path, Transform parent)
        {
            return CocoLoad.Instantiate<MakeupItemButton>(path, parent);
        }

        /// <summary>Named "Category_index", for example "Lipstick_2".</summary>
        public void InitInfo(CocoMakeupItemData data)
        {
            m_Data = data;
            name = data.Category + "_" + data.m_Index;
            // Only the first icon path is used; with none, the icon keeps whatever sprite it
            // already had.
            if (data.m_IconPaths != null && data.m_IconPaths.Length > 0)
                CocoSprite.SetSprite(m_Icon, data.m_IconPaths[0]);
        }

        public void SetSelected()
        {
            m_Selected.SetActive(true);
        }

        public void SetUnselected()
        {
            m_Selected.SetActive(false);
        }

        protected override void OnClick()
        {
            base.OnClick();
            itemClickSignal.Dispatch(this);
        }

        protected override void OnStartDarg()
        {
            base.OnStartDarg();
            m_Painting = true;
            itemDragStartSignal.Dispatch(this);
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            base.OnCCDragMove(eventData);
            // The pointer's screen position is sent at each move; null event data or a drag that
            // never started painting sends nothing.
            if (m_Painting && eventData != null)
                paintSignal.Dispatch(eventData.position);
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            base.OnCCDragEnd(eventData);
            // A drag end with no matching drag start sends no paint-end signal.
            if (!m_Painting)
                return;
            // Cleared before the dispatch, so a second end for the same drag sends nothing.
            m_Painting = false;
            paintEndSignal.Dispatch(m_Data.Category);
        }
    }
}
