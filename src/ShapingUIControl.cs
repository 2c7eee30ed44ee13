/*
 * Runs the shaping screen's two scrolling lists: a category strip built from shapingData, and an
 * item grid that is rebuilt each time a different category is clicked. Init creates the category
 * buttons and dispatches a click for the first one. OnCategoryClick then starts UpdateItemList,
 * which slides the old grid away, clears it and calls InitCategoryItems. Eyebrow and Eyecolor get
 * makeup item buttons handled by OnMakeupItemClick. Every other category gets shaping item buttons
 * handled by OnShapingItemClick. The button that starts selected comes from the role info in
 * globalData, and each click writes the choice to shapingRoleData for the current role.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;

public class ShapingUIControl : TabTale.GameView
{
	[SerializeField] private CocoScrollControl m_CategoryScroll;
	[SerializeField] private CocoScrollControl m_ItemScroll;
	/// <summary>
	/// The category whose items are on screen, set only by OnCategoryClick. Repeat clicks on it are
	/// ignored, and GetItemButton compares against it.
	/// </summary>
	private ShapingCategoryButton m_CurCategoryButton;

	[SerializeField] private MakeupNewControl m_MakeupControl;

	/// <summary>
	/// The shaping button currently drawn as selected. SetSelectButton unselects it when a
	/// different button takes its place.
	/// </summary>
	private ShapingItemButton m_SelectedButton;
	/// <summary>
	/// Shaping buttons of the current grid. InitCategoryItems clears and refills this list only
	/// when it builds a non-makeup category, and GetItemButton searches it.
	/// </summary>
	private List<ShapingItemButton> m_ButtonList = new List<ShapingItemButton>();

	/// <summary>
	/// Makeup buttons built for the Eyebrow or Eyecolor grid. InitCategoryItems clears this list at
	/// the start of each such build.
	/// </summary>
	private List<Game.MakeupItemButton> m_MakeupButtonList = new List<Game.MakeupItemButton>();

	[Inject] public ShapingCategoryClickSignal categoryClickSignal { get; set; }
	[Inject] public ShapingItemClickSignal shapingItemClickSignal { get; set; }
	[Inject] public Game.MakeupItemClickSignal makeupItemClickSignal { get; set; }

	[Inject] public ShapingRoleData shapingRoleData { get; set; }

    [Inject] public ShapingData shapingData { get; set; }

    [Inject] public CocoRoleControl roleControl { get; set; }

    [Inject] public Game.GameGlobalData globalData { get; set; }

    public List<ShapingItemButton> ButtonList { get { return m_ButtonList; } }

    protected override void AddListeners()
    {
     	base.AddListeners();

     	categoryClickSignal.AddListener(OnCategoryClick);
        shapingItemClickSignal.AddListener(OnShapingItemClick);
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
    }

    /// <summary>
    /// Unsubscribes the same three handlers that AddListeners added, then runs the base teardown,
    /// mirroring the order used in AddListeners.
    /// </summary>
    protected override void RemoveListeners()
    {
        categoryClickSignal.RemoveListener(OnCategoryClick);
        shapingItemClickSignal.RemoveListener(OnShapingItemClick);
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);

        base.RemoveListeners();
	}

    /// <summary>
    /// Relies on the injected shapingData and categoryClickSignal, which InitCategories reads and
    /// dispatches through.
    /// </summary>
    public void Init()
    {
        InitCategories();
    }

	private void InitCategories()
    {
        List<ShapingCategoryData> categories = shapingData.GetCategoryList();
        // Holds the first created button so it can be auto-selected after the whole strip exists.
        // With an empty category list it stays null and nothing is dispatched.
        ShapingCategoryButton first = null;

        for(int i=0; i<categories.Count; i++)
        {
            ShapingCategoryButton button = ShapingCategoryButton.Create(categories[i], m_CategoryScroll.GridGroup.transform);

            if(first == null)
                first = button;
        }

        // Sizes the scroll to the buttons just parented under its grid.
        m_CategoryScroll.InitSize();

        // The grid component is switched off and back on after all children have been added, so it
        // is re-enabled with the full set in place.
        m_CategoryScroll.GridGroup.enabled = false;
        m_CategoryScroll.GridGroup.enabled = true;

        // Goes through the signal rather than calling OnCategoryClick directly, so every listener
        // of the signal sees the initial selection.
        if(first != null)
            categoryClickSignal.Dispatch(first);
	}

    public void CleanCategory()
    {
        // GetComponentsInChildren without arguments returns only active buttons, so inactive
        // category buttons are not destroyed here.
        ShapingCategoryButton[] buttonList = m_CategoryScroll.GetComponentsInChildren<ShapingCategoryButton>();

        foreach(ShapingCategoryButton b in buttonList)
            Destroy(b.gameObject);
    }

	private void OnCategoryClick(ShapingCategoryButton pButton)
    {
        // A click on the category already shown does nothing, which keeps the grid from being
        // rebuilt.
        if(m_CurCategoryButton == pButton)
            return;

        m_CurCategoryButton = pButton;

		// The rebuild runs as a coroutine. The makeup-control update below therefore happens at
		// once, before the new items exist.
		StartCoroutine(UpdateItemList(pButton.CategoryData));

        // Only these two categories feed the makeup control, using the matching category data from
        // the global ICocoMakeupData instance.
        if (pButton.CategoryData.Category == ShapingCategory.Eyebrow)
        {
            m_MakeupControl.SetCategoryData(CocoRoot.GetInstance<ICocoMakeupData>().GetCategoryData(CocoMakeupCategory.Eyebrow));
        }
        else if (pButton.CategoryData.Category == ShapingCategory.Eyecolor)
        {
            m_MakeupControl.SetCategoryData(CocoRoot.GetInstance<ICocoMakeupData>().GetCategoryData(CocoMakeupCategory.Eyecolor));
        }
	}

	/// <summary>
	/// Touch and scrolling stay disabled for the whole transition. The grid moves to local Y -768
	/// over 0.3 s, and the coroutine waits out that tween before clearing. It then waits a frame,
	/// builds the new items, waits another frame and re-enables input.
	/// </summary>
	private IEnumerator UpdateItemList(ShapingCategoryData data)
    {
        CocoMainController.Instance.TouchEnable = false;
        m_ItemScroll.ScrollRect.enabled = false;
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_ItemScroll.Clear();
        yield return new WaitForEndOfFrame();
        
        InitCategoryItems(data.Category);

        yield return new WaitForEndOfFrame();
        m_ItemScroll.ScrollRect.enabled = true;
        CocoMainController.Instance.TouchEnable = true;
    }

    /// <summary>
    /// Applies the category's grid layout first, then builds either makeup or shaping buttons, and
    /// finally sizes the scroll and enables the grid.
    /// </summary>
    private void InitCategoryItems(ShapingCategory category)
    {
        CCGridExtensions.SetInfo(m_ItemScroll.GridGroup, ShapingData.GetGridInfo(category));

        if (category == ShapingCategory.Eyebrow || category == ShapingCategory.Eyecolor)
        {
            List<CocoMakeupItemData> itemList = shapingData.GetMakeupItemList(category);
            string prefabsPath = shapingData.GetCategoryData(category).m_ItemPrefabsPath;

            // Maps the shaping category to its makeup counterpart, with Eyebrow as the default.
            CocoMakeupCategory makeupCategory = CocoMakeupCategory.Eyebrow;

            if(category == ShapingCategory.Eyecolor)
                makeupCategory = CocoMakeupCategory.Eyecolor;

            int selectIndex = Game.MakeupRoleData.Instance.GetTextureIndex(makeupCategory);

            // The saved role info in globalData decides which button starts selected: eyebrow for
            // Eyebrow, eyeball for Eyecolor.
            switch(category)
            {
            case ShapingCategory.Eyebrow:
                selectIndex = globalData.curRoleInfos.eyebrow;
                break;
            case ShapingCategory.Eyecolor:
                selectIndex = globalData.curRoleInfos.eyeball;
                break;
            }

            m_MakeupButtonList.Clear();

            // A null item list leaves the grid empty.
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; ++i)
                {
                    CocoMakeupItemData itemData = itemList[i];
                    Game.MakeupItemButton button = Game.MakeupItemButton.Create(prefabsPath, m_ItemScroll.GridGroup.transform);
                    button.InitInfo(itemData);
                    m_MakeupButtonList.Add(button);

                    // The matching button is handed to the makeup control to select, and every
                    // other button is drawn unselected. If no item has selectIndex, none starts
                    // selected here.
                    if (itemData.m_Index == selectIndex)
                    {
                        m_MakeupControl.SetSelectButton(button);
                    }
                    else
                    {
                        button.SetUnselected();
                    }
                }
            }
        }
        else
        {
            List<ShapingItemData> itemList = shapingData.GetItemList(category);
            string prefabsPath = shapingData.GetCategoryData(category).m_ItemPrefabsPath;
            // Eye, Face, Mouth, Nose and Skin take their starting index from globalData in the
            // switch below. Any other category keeps the index stored in shapingRoleData.
            int selectIndex = shapingRoleData.GetTextureIndex(category);

            switch(category)
            {
            case ShapingCategory.Eye:
                selectIndex = globalData.curRoleInfos.eyesize;
                break;
            case ShapingCategory.Face:
                selectIndex = globalData.curRoleInfos.facesize;
                break;
            case ShapingCategory.Mouth:
                selectIndex = globalData.curRoleInfos.mouthsize;
                break;
            case ShapingCategory.Nose:
                selectIndex = globalData.curRoleInfos.nosesie;
                break;
            case ShapingCategory.Skin:
                selectIndex = globalData.curRoleInfos.skincolor;
                break;
            }

            m_ButtonList.Clear();

            if(itemList != null)
            {
                for(int i=0; i<itemList.Count; ++i)
                {
                    ShapingItemData itemData = itemList[i];
                    ShapingItemButton button = ShapingItemButton.Create(prefabsPath, m_ItemScroll.GridGroup.transform);
                    button.InitInfo(itemData);
                    m_ButtonList.Add(button);

                    // If several items share the index, each one is selected in turn.
                    // SetSelectButton unselects the previous one, so only the last match stays
                    // selected.
                    if(itemData.m_Index == selectIndex)
                    {
                        SetSelectButton(button);
                    }
                    else
                    {
                        button.SetUnselected();
                    }
                }
            }
        }

        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
	}

    /// <summary>
    /// Returns null when the requested category is not the one shown, or when no shaping button has
    /// that index. Otherwise it returns the first matching button in m_ButtonList.
    /// </summary>
    public ShapingItemButton GetItemButton(ShapingCategory category, int textureIndex)
    {
        if(m_CurCategoryButton.CategoryData.Category != category)
            return null;

        foreach(ShapingItemButton button in m_ButtonList)
        {
            if(button.ShapingItemData.m_Index == textureIndex)
                return button;
        }

        return null;
    }

    /// <summary>
    /// Selects the new button before unselecting the previous one, and only unselects it if it
    /// differs. Passing the current button again leaves it selected.
    /// </summary>
    public void SetSelectButton(ShapingItemButton button)
    {
        button.SetSelected();

        if(m_SelectedButton != null && m_SelectedButton != button)
            m_SelectedButton.SetUnselected();

        m_SelectedButton = button;
    }

	/// <summary>
	/// The click is ignored if shapingRoleData already holds this item, so a repeat click does not
	/// re-apply it. Otherwise the item is recorded, the selection moves to this button, and the
	/// matching size or skin setter is applied to the current role. Categories not listed in the
	/// switch are only recorded.
	/// </summary>
	public void OnShapingItemClick(ShapingItemButton button)
    {
        if(shapingRoleData.ContainsData(button.ShapingItemData))
            return;

        shapingRoleData.SetData(button.ShapingItemData);
        SetSelectButton(button);

        switch(button.ShapingItemData.Category)
        {
        case ShapingCategory.Skin:
            shapingRoleData.SetSkinColor(roleControl.CurRole, button.ShapingItemData.m_Index, true);
            break;
        case ShapingCategory.Face:
            shapingRoleData.SetFaceSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
            break;
        case ShapingCategory.Eye:
            shapingRoleData.SetEyeSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
            break;
        case ShapingCategory.Nose:
            shapingRoleData.SetNoseSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
            break;
        case ShapingCategory.Mouth:
            shapingRoleData.SetMouthSize(roleControl.CurRole, button.ShapingItemData.m_Index, true);
            break;
        }
    }

     /// <summary>
     /// Applies eye color or eyebrow to the current role. Clicks from any other makeup category do
     /// nothing, and unlike shaping clicks there is no check for an item already applied.
     /// </summary>
     public void OnMakeupItemClick(Game.MakeupItemButton button)
     {
         switch (button.MakeupItemData.Category)
         {
         case CocoMakeupCategory.Eyecolor:
             shapingRoleData.SetEyeBall(roleControl.CurRole, button.MakeupItemData.m_Index);
             break;
         case CocoMakeupCategory.Eyebrow:
             shapingRoleData.SetEyeBrow(roleControl.CurRole, button.MakeupItemData.m_Index);
             break;
         }
     }
}
