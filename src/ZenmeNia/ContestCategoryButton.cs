/*
 * A category tab button. Create loads the tab prefab under a parent, and InitInfo stores the
 * category, names the object and sets the plain and focus icons. The Selected setter swaps the
 * icons and the background sprite, and a click passes the button on to onCategoryClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Game;

namespace ZenmeNia
{
    public class ContestCategoryButton : CocoUINormalButton
    {
        [SerializeField]
        private ContestCategory m_Category;

        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_IconSelected;

        [SerializeField]
        private Image m_Bg;
        [SerializeField]
        private Sprite m_BgSprite;
        [SerializeField]
        private Sprite m_BgSpriteSelected;

        public string flurryKey;

        public ContestCategory category
        {
            get { return this.m_Category; }
        }

        public static ContestCategoryButton Create(ContestCategory category, Transform parent)
        {
            ContestCategoryButton ccb = CocoLoad.InstantiateOrCreate<ContestCategoryButton>("button/ContestCategoryButton",
                parent, CocoLoad.TransStayOption.Non);
            ccb.InitInfo(category);
            return ccb;
        }

        
        /// <summary>
        /// Starts as an empty lambda, so OnClick can call Invoke without a null check.
        /// </summary>
        public System.Action<ContestCategoryButton> onCategoryClick = (t) =>
        {

        };

        

        private void InitInfo(ContestCategory category)
        {
            m_Category = category;
            this.name = category.GetName();
            CocoSprite.SetSprite(m_Icon, category.GetCategorySpritePath(false), false);
            m_Icon.SetNativeSize();
            CocoSprite.SetSprite(m_IconSelected, category.GetCategorySpritePath(true), false);
            m_IconSelected.SetNativeSize();
            // The tab starts unselected, with only the plain icon showing.
            m_IconSelected.gameObject.SetActive(false);

            m_Bg.sprite = m_BgSprite;
             m_Bg.SetNativeSize();
            
        }

        public bool Selected
        {
            set
            {
                if (value)
                {
                    m_Icon.gameObject.SetActive(false);
                    m_IconSelected.gameObject.SetActive(true);
                    m_Bg.sprite = m_BgSpriteSelected;

                }
                else
                {
                    m_Icon.gameObject.SetActive(true);
                    m_IconSelected.gameObject.SetActive(false);
                    m_Bg.sprite = m_BgSprite;
                    
                }
                // Resizes the background to the native size of the sprite just assigned.
                m_Bg.SetNativeSize();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            // Runs after the base button's click handling.
            onCategoryClick.Invoke(this);
        }



       
    }
}
