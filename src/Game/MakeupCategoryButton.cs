/*
 * Loads a category tab from its prefab under the given parent and fills it with its data and icon;
 * on tap the base button reacts first, then the tab passes itself on through the category click
 * signal.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>A makeup category tab, named after its category; a tap sends the category click signal.</summary>
    public class MakeupCategoryButton : CocoScrollDragButton
    {
        [SerializeField]
        private Image m_Icon;

        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }

        public CocoMakeupCategoryData CategoryData { get; private set; }

        public static MakeupCategoryButton Create(CocoMakeupCategoryData data, Transform parent)
        {
            MakeupCategoryButton button = CocoLoad.Instantiate<MakeupCategoryButton>("UI/button/MakeupCategoryButton", parent);
            button.CategoryData = data;
            button.name = data.Category.ToString();
            CocoSprite.SetSprite(button.m_Icon, data.m_IconPath);
            return button;
        }

        protected override void OnClick()
        {
            // The dispatch carries this button, so a listener can read CategoryData from it.
            base.OnClick();
            categoryClickSignal.Dispatch(this);
        }
    }
}
