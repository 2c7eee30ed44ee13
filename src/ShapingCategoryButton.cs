/*
 * A scroll-list button for one shaping category that shows a normal or selected icon and
 * background. Every button listens to the same click signal, so when one dispatches itself, each
 * button compares categories, selects itself only on a match and deselects otherwise. Create
 * instantiates the prefab and fills in the data and icons.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using Game;

public class ShapingCategoryButton : CocoScrollDragButton
{
    private const string DefaultShapingCategoryPath = "perfabs/Shaping_Category";

    [Inject]
    public ShapingCategoryClickSignal shapingCategoryBtnClick { get; set; }

    private ShapingCategoryData m_CategoryData;
    private bool m_IsSelect;

    [SerializeField]
    Image m_CategoryIcon;
    [SerializeField]
    Image m_CategoryBG;

    #region 初始化

    protected override void AddListeners()
    {
        base.AddListeners();
        shapingCategoryBtnClick.AddListener(OnShapingCategoryBtnClick);
    }

    protected override void RemoveListeners()
    {
        shapingCategoryBtnClick.RemoveListener(OnShapingCategoryBtnClick);
        base.RemoveListeners();
    }

    public ShapingCategoryData CategoryData { get { return m_CategoryData; } }

    public static ShapingCategoryButton Create(ShapingCategoryData data, Transform parent)
    {
        ShapingCategoryButton shapingBtn = CocoLoad.Instantiate<ShapingCategoryButton>(DefaultShapingCategoryPath, parent);
        shapingBtn.InitInfo(data);
        return shapingBtn;
    }

    void InitInfo(ShapingCategoryData data)
    {
        m_CategoryData = data;
        // The object name becomes the category name, which OnClick also logs as the UI element
        // name.
        name = m_CategoryData.Category.ToString();

        CocoSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
        ChangeStatus();
    }
    #endregion

    #region 交互

    void OnShapingCategoryBtnClick(ShapingCategoryButton pBtn)
    {
        // Selection follows category equality, so two buttons with the same category would both
        // become selected.
        if (pBtn.CategoryData.Category == CategoryData.Category)
        {
            m_IsSelect = true;
        }
        else
        {
            m_IsSelect = false;
        }
        ChangeStatus();
    }

    void ChangeStatus()
    {
        if (m_IsSelect)
        {
            CocoSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconSelectedPath);
            CocoSprite.SetSprite(m_CategoryBG, "Category/btn_focus");
        }
        else
        {
            CocoSprite.SetSprite(m_CategoryIcon, m_CategoryData.m_IconNormalPath);
            CocoSprite.SetSprite(m_CategoryBG, "Category/btn_normal");
        }
    }

    protected override bool IsTouchEnabled
    {
        get
        {
            // A selected or dragging button takes no touches, so tapping the current category does
            // nothing.
            if (m_InDrag || m_IsSelect) { return false; }
            return base.IsTouchEnabled;
        }
    }

    protected override void OnClick()
    {
        if (m_IsSelect) { return; }
        // The click is logged as a UI interaction before the signal is dispatched to every button.
        GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Button, true, string.Empty);
        shapingCategoryBtnClick.Dispatch(this);
    }
    #endregion
}
