/*
 * A scroll-list item button for one contest category and index: Create instantiates it under a
 * parent and sets its icon, and SetLockState wires its lock control. On click, a locked button
 * lets its GameButtonStateControl act, while an unlocked one raises onItemClick with itself.
 */
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class ContestItemButton : CocoScrollDragButton
    {
        [SerializeField] Image m_Icon;
        [SerializeField] GameObject m_Selected;

        public ContestCategory m_Category;
        public int m_index;

        GameButtonStateControl m_StateControl;
        
        public string flurryKey;

        public Action<ContestItemButton> onItemClick = t => { };

        [Inject]
        public CocoDressStateModel dressStateModel { get; set; }
        [Inject]
        public ContestData contestData { get; set; }

        /// <summary>
        /// Loads the prefab under parent and fills it, so every instance starts deselected with its
        /// category and index set.
        /// </summary>
        public static ContestItemButton Create(ContestCategory category, int index, Transform parent)
        {
            ContestItemButton item = CocoLoad.InstantiateOrCreate<ContestItemButton>("button/ContestItemButton", parent);
            item.InitInfo(category, index);

            return item;
        }

        protected void  InitInfo(ContestCategory category, int index)
        {
            Init();
            Selected = false;
            m_Category = category;
            m_index = index;
            m_Icon.SetSprite(category.GetItemSpritePath(index, contestData.CurContestType), true);
            // The selection frame is sized from the icon, shrunk by 6 horizontally and 8
            // vertically.
            m_Selected.GetComponent<RectTransform>().SetSize( m_Icon.GetComponent<RectTransform>().GetSize() - new Vector2(6f, 8f) );
        }

        /// <summary>
        /// Write-only: it toggles the selection frame's visibility.
        /// </summary>
        public bool Selected
        {
            set
            {
                if (value)
                {
                    m_Selected.SetActive(true);
                }
                else
                {
                    m_Selected.SetActive(false);
                }
            }
        }

        protected virtual void Init() { }

        /// <summary>
        /// The interaction is logged before the lock check, so clicks on locked items are recorded
        /// as well.
        /// </summary>
        protected override void OnClick()
        {
           GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, true, string.Empty);

            if (m_StateControl != null && m_StateControl.IsLocked)
            {
                m_StateControl.Work();
            }
            else
            {
                base.OnClick();
                onItemClick(this);
            }
        }

        protected override void OnStartDarg()
        {
            base.OnStartDarg();
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            base.OnCCDragEnd(eventData);
        }

        /// <summary>
        /// Must run before a lock can affect clicks: until then m_StateControl is null and OnClick
        /// treats the button as unlocked. The lock data uses the object's name as item id and a
        /// category_index key such as "Floor_2", and OnReleased routes back into OnClick.
        /// </summary>
        public void SetLockState(CocoLockType lockType, string key)
        {
            if (m_StateControl == null)
            {
                m_StateControl = GetComponentInChildren<GameButtonStateControl>();
            }

            CocoLockableItemData data = new CocoLockableItemData();
            data.itemId = name;
            data.storeProductId = CocoStoreID.UltimateDance;
            data.price = 0;
            data.lockType = lockType;
            data.flurryKey = string.Format("{0}_{1}", m_Category.ToString(), m_index);

            m_StateControl.DDNA_categoryName = m_Category.ToString();
            m_StateControl.InitState(data, dressStateModel);
            m_StateControl.OnReleased = OnClick;
        }

    }
}
