/*
 * A category tab button for the contest screen. Create loads the prefab under a parent and sets
 * its normal and selected icons from the category. The Selected setter swaps which icon is visible
 * and which background sprite is shown. A click reports the category name and then hands the
 * button to onCategoryClick. The button also listens to the contest step signal: when the step
 * becomes PlayDance in an UnevenBars or BalanceBeam contest, the SceneLight button replaces both
 * icons with fixed foot sprites.
 */
using ZenmeNia;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ContestCategoryButton : CocoUINormalButton
    {
        [Inject]
        public ContestData ContestData { get; set; }

        #region 分类按钮类型
        /// <summary>
        /// The category.分类按钮类型
        /// </summary>
        [SerializeField]
        private ContestCategory m_Category;

        /// <summary>
        /// Read-only. The category comes from InitInfo, or from the serialized prefab value if the
        /// button was not made through Create.
        /// </summary>
        public ContestCategory category
        {
            get { return m_Category; }
        }

        #endregion

        /// <summary>
        /// The icon.分类按钮Icon
        /// </summary>
        [SerializeField]
        private Image m_Icon;

        /// <summary>
        /// The icon selected.分类按钮选中状态的Icon
        /// </summary>
        [SerializeField]
        private Image m_IconSelected;

        /// <summary>
        /// The background.分类按钮背景框
        /// </summary>
        [SerializeField]
        private Image m_Bg;

        /// <summary>
        /// The background sprite.背景框未选中状态Sprite
        /// </summary>
        [SerializeField]
        private Sprite m_BgSprite;

        /// <summary>
        /// The background sprite selected.背景框选中状态Sprite
        /// </summary>
        [SerializeField]
        private Sprite m_BgSpriteSelected;

        public string flurryKey;

        [Inject]
        public ContestStepControlSignal stepSignal { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            // The handler is added here and removed in RemoveListeners, so it lives only as long
            // as the button's listener registration.
            stepSignal.AddListener(ContstStepCommond);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            stepSignal.RemoveListener(ContstStepCommond);
        }

        /// <summary>
        /// The sprites change only for a PlayDance step, in an UnevenBars or BalanceBeam contest,
        /// on the SceneLight button. Every other combination leaves them as InitInfo set them, and
        /// nothing here restores the old sprites on a later step.
        /// </summary>
        private void ContstStepCommond(ContestStep pStep)
        {
            bool isPlayDance = pStep == ContestStep.PlayDance;
            if (isPlayDance)
            {
                if (ContestData.CurContestType == ContestType.UnevenBars || ContestData.CurContestType == ContestType.BalanceBeam)
                {
                    if (m_Category == ContestCategory.SceneLight)
                    {
                        Debug.LogError("Work");
                        CocoSprite.SetSprite(m_Icon, "ico_style_foot2_normal");
                        CocoSprite.SetSprite(m_IconSelected, "ico_style_foot2_focus");
                    }
                }
            }
        }

        /// <summary>
        /// Use this rather than instantiating the prefab directly; otherwise the category and icons
        /// keep their prefab values, since InitInfo is private.
        /// </summary>
        public static ContestCategoryButton Create(ContestCategory pCategory, Transform pParent)
        {
            ContestCategoryButton button = CocoLoad.InstantiateOrCreate<ContestCategoryButton>("button/ContestCategoryButton", pParent, CocoLoad.TransStayOption.Non);
            button.InitInfo(pCategory);
            return button;
        }

        /// <summary>
        /// Leaves the button unselected: normal icon shown, selected icon hidden, normal
        /// background. SetNativeSize after each sprite resizes the image to fit that sprite.
        /// </summary>
        private void InitInfo(ContestCategory pCategory)
        {
            m_Category = pCategory;
            name = pCategory.GetName();
            //icon
            CocoSprite.SetSprite(m_Icon, pCategory.GetCategorySpritePath(false));
            m_Icon.SetNativeSize();
            CocoSprite.SetSprite(m_IconSelected, pCategory.GetCategorySpritePath(true));
            m_IconSelected.SetNativeSize();
            m_IconSelected.gameObject.SetActive(false);
            m_Bg.sprite = m_BgSprite;
            m_Bg.SetNativeSize();
        }

        /// <summary>
        /// Write-only, so the caller has to track which button is selected. The background is
        /// resized after each swap because the two background sprites can differ in size.
        /// </summary>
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
                m_Bg.SetNativeSize();
            }
        }

        /// <summary>
        /// Starts as an empty lambda so OnClick can invoke it without a null check; a null value
        /// here would make a click throw.
        /// </summary>
        public Action<ContestCategoryButton> onCategoryClick = (pT) => { };

        /// <summary>
        /// Order: base click handling first, then the category name goes to the UI-interaction
        /// report, then the listener receives this button.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            GameFlurry.DeltaDNA_UIInteraction(category.ToString(), UIType.Button, true, string.Empty);
            onCategoryClick(this);
        }
    }
}
