/*
 * Builds the makeup menu. InitCategories makes a button for each category except eyebrow and eye
 * colour, then dispatches a click for the first one. OnCategoryClick ignores a repeat of the
 * current button, rebuilds the item list in a coroutine and passes the category data to
 * MakeupNewControl. Each rebuild blocks touch and scrolling, slides the grid down 768 units over
 * 0.3 s, clears it, fills it a frame later and re-enables input after one more frame.
 * GetItemButton looks up a built button by texture index, but only within the current category.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TabTale;
using ZenmeNia;

namespace Game
{
    public class GameMakeupUIControl : GameView
    {
        [SerializeField]
        CocoScrollControl m_CategoryScroll = null;
        [SerializeField]
        CocoScrollControl m_ItemScroll = null;
        [SerializeField]
        MakeupNewControl m_MakeupControl = null;

        /// <summary>
        /// Refilled on each item rebuild, so it holds only the buttons of the category shown.
        /// </summary>
        List<MakeupItemButton> m_ButtonList = new List<MakeupItemButton>();

        /// <summary>
        /// Null until the first category click; used both to drop repeat clicks and to scope
        /// GetItemButton.
        /// </summary>
        MakeupCategoryButton m_CurCategoryButton;

        [Inject]
        public MakeupCategoryClickSignal categoryClickSignal { get; set; }
        [Inject]
        public ZenmeNia.ICocoMakeupData MakeupData { get; set; }

        public List<MakeupItemButton> ButtonList
        {
            get { return m_ButtonList; }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            categoryClickSignal.AddListener(OnCategoryClick);
        }

        protected override void RemoveListeners()
        {
            categoryClickSignal.RemoveListener(OnCategoryClick);
            base.RemoveListeners();
        }
        /// <summary>
        /// Init info;
        /// </summary>
        public void Init()
        {
            InitCategories();
        }
        IEnumerator UpdateCategoryList()
        {
            CocoMainController.Instance.TouchEnable = false;
            m_CategoryScroll.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768.0f, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            //clear category item and move to up
            m_CategoryScroll.Clear();
            yield return new WaitForEndOfFrame();
            //Init
            InitCategories();
            yield return new WaitForEndOfFrame();
            m_CategoryScroll.ScrollRect.enabled = true;
            CocoMainController.Instance.TouchEnable = true;
        }

        void InitCategories()
        {
            List<CocoMakeupCategoryData> c_CategoryInfoList = MakeupData.GetCategoryList();
            MakeupCategoryButton c_Button = null;
            for (int i = 0; i < c_CategoryInfoList.Count; i++)
            {
                var data = c_CategoryInfoList[i];
                // Eyebrow and eye-colour categories get no button in this menu.
                if (data.Category == CocoMakeupCategory.Eyebrow || data.Category == CocoMakeupCategory.Eyecolor)
                    continue;
                MakeupCategoryButton c_Cell = MakeupCategoryButton.Create(c_CategoryInfoList[i], m_CategoryScroll.GridGroup.transform);
                // Keeps the first created button, so the default selection skips the excluded
                // categories.
                if (c_Button == null)
                {
                    c_Button = c_Cell;
                }
            }
            m_CategoryScroll.InitSize();
            if (c_Button != null)
            {
                // Selects the first shown category through the signal, so both this class and the
                // scene manager react as they would to a tap.
                categoryClickSignal.Dispatch(c_Button);
            }
        }
        void OnCategoryClick(MakeupCategoryButton pButton)
        {
            // A click on the category already shown does nothing, which avoids rebuilding the same
            // list.
            if (m_CurCategoryButton == pButton)
                return;
            m_CurCategoryButton = pButton;
            StartCoroutine(UpdateItemList(pButton.CategoryData));

            m_MakeupControl.SetCategoryData(pButton.CategoryData);
        }
        IEnumerator UpdateItemList(CocoMakeupCategoryData data)
        {
            CocoMainController.Instance.TouchEnable = false;
            m_ItemScroll.ScrollRect.enabled = false;
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768.0f, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            //clear category item and move to up
            m_ItemScroll.Clear();
            yield return new WaitForEndOfFrame();
            //Init
            InitCategoryItems(data.Category);
            yield return new WaitForEndOfFrame();
            m_ItemScroll.ScrollRect.enabled = true;
            CocoMainController.Instance.TouchEnable = true;
        }

        void InitCategoryItems(CocoMakeupCategory category)
        {
            m_ItemScroll.GridGroup.SetInfo(GameMakeupFaceData.GetGridInfo(category));
            List<CocoMakeupItemData> c_ItemInfos = MakeupData.GetItemList(category);
            string c_AssetPath = MakeupData.GetCategoryData(category).m_ItemPrefabsPath;
            // The texture index currently applied for this category; the item with that m_Index is
            // shown as selected.
            int c_TextureIndex = MakeupRoleData.Instance.GetTextureIndex(category);

            m_ButtonList.Clear();
            if (c_ItemInfos != null)
            {
                for (int i = 0; i < c_ItemInfos.Count; i++)
                {
                    var data = c_ItemInfos[i];
                    MakeupItemButton c_Button = MakeupItemButton.Create(c_AssetPath, m_ItemScroll.GridGroup.transform);
                    c_Button.InitInfo(data);
                    m_ButtonList.Add(c_Button);
                    if (data.m_Index == c_TextureIndex)
                    {
                        m_MakeupControl.SetSelectButton(c_Button);
                    }
                    else
                    {
                        c_Button.SetUnselected();
                    }
                }
            }

            // Added after the items, so the clear button comes last in the grid, before InitSize
            // measures it.
            MakeupClearButton c_Clear = MakeupClearButton.CreateClearButton(m_ItemScroll.GridGroup.transform);
            c_Clear.SetData(category);
            m_ItemScroll.InitSize();
            m_ItemScroll.SetGridEnable(true);
        }

        public MakeupItemButton GetItemButton( CocoMakeupCategory category, int textureIndex )
        {
            // Items of other categories are not built, so any other category returns null.
            if (m_CurCategoryButton.CategoryData.Category != category)
            {
                return null;
            }
            foreach( var item in m_ButtonList )
            {
                if( item.MakeupItemData.m_Index == textureIndex )
                {
                    return item;
                }
            }
            return null;
        }
    }
}
