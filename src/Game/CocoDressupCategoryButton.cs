/*
 * Builds a category tab from its button prefab under the given parent and tags it with its data. A
 * click forwards the tab itself to onCategoryClick, which the list owner replaces.
 */
using System;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>A dress-up tab, named "category_" and its id.</summary>
    public class CocoDressupCategoryButton : CocoUINormalButton
    {
        public CocoDressupCategoryData DressupCategoryData { get; private set; }

        /// <summary>
        /// The default no-op lets OnClick call the handler without a null check before an owner
        /// assigns one.
        /// </summary>
        public Action<CocoDressupCategoryButton> onCategoryClick = b => { };

        public static CocoDressupCategoryButton Create(CocoDressupCategoryData data, Transform parent)
        {
            CocoDressupCategoryButton button = CocoLoad.InstantiateOrCreate<CocoDressupCategoryButton>("UI/button/DressupCategoryButton", parent, CocoLoad.TransStayOption.Non);
            button.name = "category_" + data.CategoryID;
            button.DressupCategoryData = data;
            return button;
        }

        protected override void OnClick()
        {
            base.OnClick();
            onCategoryClick(this);
        }
    }
}
