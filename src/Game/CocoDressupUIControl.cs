using UnityEngine;
using TabTale;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The dress-up lists: the scene's tabs, and the items of the tapped tab. A tab tap lists its
    /// items and reports the tab; an item tap puts the item on the current role (saving the
    /// outfit), then reports the item.
    /// </summary>
    public class CocoDressupUIControl : GameView
    {
        [SerializeField]
        private CocoScrollControl m_CategoryScroll;
        [SerializeField]
        private CocoScrollControl m_ItemScroll;

        [Inject]
        public CocoDressupData dressupData { get; set; }
        [Inject]
        public CocoRoleControl roleControl { get; set; }
        [Inject]
        public CocoDressStateModel dressStateModel { get; set; }
        [Inject]
        public CocoDressupCategoryBtnClickSignal categoryBtnClickSignal { get; set; }
        [Inject]
        public CocoDressupItemBtnClickSignal itemBtnClickSignal { get; set; }

        public void Init(string sceneId)
        {
            m_CategoryScroll.Clear();
            foreach (CocoDressupCategoryData category in dressupData.GetSceneCategories(sceneId))
            {
                CocoDressupCategoryButton.Create(category, m_CategoryScroll.GridGroup.transform).onCategoryClick = OnCategoryClick;
            }
        }

        private void OnCategoryClick(CocoDressupCategoryButton button)
        {
            m_ItemScroll.Clear();
            foreach (CocoRoleDressItemHolder item in button.DressupCategoryData.items)
            {
                CocoDressupItemButton.Create(item, m_ItemScroll.GridGroup.transform).onItemClick = OnItemClick;
            }
            categoryBtnClickSignal.Dispatch(button);
        }

        private void OnItemClick(CocoDressupItemButton button)
        {
            CocoRoleDress dress = roleControl.CurRole.Dress;
            dress.AddDressItem(button.DressupItemData.LinkedDressItemHolder.id);
            dressStateModel.DressItems = dress.GetAllDressItems().ConvertAll(item => item.ItemHolder.id);
            itemBtnClickSignal.Dispatch(button);
        }
    }
}
