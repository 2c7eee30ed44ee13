using System;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// A dress-up item, named "item_" and its id. A tap on a free or unlocked item reports it
    /// (onItemClick); on a locked one it runs the lock's unlock flow, which reports it only once
    /// the video is watched or the product paid.
    /// </summary>
    public class CocoDressupItemButton : CocoUINormalButton
    {
        [Inject]
        public CocoDressupStateModel stateModel { get; set; }

        public CocoRoleDressItemHolder DressupItemData { get; private set; }

        public Action<CocoDressupItemButton> onItemClick = b => { };

        private GameButtonStateControl m_ButtonState;

        public static CocoDressupItemButton Create(CocoRoleDressItemHolder data, Transform parent)
        {
            CocoDressupItemButton button = CocoLoad.InstantiateOrCreate<CocoDressupItemButton>("UI/button/DressupItemButton", parent, CocoLoad.TransStayOption.Non);
            button.name = "item_" + data.id;
            button.DressupItemData = data;
            button.m_ButtonState = button.GetComponentInChildren<GameButtonStateControl>();
            button.m_ButtonState.DDNA_categoryName = "Dressup_" + data.LinkedDressItemHolder.ParentHolder.id;
            button.m_ButtonState.InitState(new CocoLockableItemData { itemId = data.id, lockType = data.lockType, storeProductId = CocoStoreID.AllItems, flurryKey = data.id }, button.stateModel);
            button.m_ButtonState.OnReleased = () => button.onItemClick(button);
            return button;
        }

        protected override void OnClick()
        {
            base.OnClick();
            m_ButtonState.Work();
        }
    }
}
