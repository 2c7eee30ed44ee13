using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

/// <summary>
/// Implements a nail category tab made from a prefab by Create, which sets the category, its normal
/// and selected icons, and the lock state. A click on an unpurchased button runs the lock state's
/// Work. Otherwise the click counts RV or IAP use in globalData, logs a UI interaction and invokes
/// onCategoryClick. The lock type is fixed per category: Polish, Pattern and Bracelets are RV, and
/// every other category is Non.
/// </summary>
public class NailCategoryButton : CocoScrollDragButton
{
    private NailCategory m_Category;

    [SerializeField]
    private Image m_Icon, m_IconSelected;

    [SerializeField]
    private Image m_Bg;

    [SerializeField]
    private Sprite m_BgSprite, m_BgSpriteSelected;


    /// <summary>
    /// The default is a no-op delegate, so OnClick can invoke it without a null check.
    /// </summary>
    public System.Action<NailCategoryButton> onCategoryClick = (t) => { };

    public string flurryKey;
    [Inject]
    public NailStateModel nailStateModel { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    protected GameButtonStateControl m_ButtonState;
    public NailCategory category { get { return m_Category; } }

    public static NailCategoryButton Create(NailCategory category, Transform parent)
    {
        var button = CocoLoad.Instantiate<NailCategoryButton>("UI/button/NailCategoryButton", parent);
        button.InitInfo(category);
        return button;
    }

    private void InitInfo(NailCategory category)
    {
        m_Category = category;
        name = category.GetName();

        CocoSprite.SetSprite(m_Icon, category.GetCategorySpritePath(false));
        CocoSprite.SetSprite(m_IconSelected, category.GetCategorySpritePath(true));
        // A new button starts unselected; the Selected setter later swaps the icons and the
        // background sprite.
        m_IconSelected.gameObject.SetActive(false);
        m_Bg.sprite = m_BgSprite;

        InitLockState();
    }

    public bool Selected
    {
        set
        {
            if (value == true)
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
        }
    }

    protected override void OnClick()
    {
        // A missing state control (null m_ButtonState) is treated as unlocked, so the click goes
        // straight to the normal path.
        if (m_ButtonState != null && !m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
        }
        else
        {
            base.OnClick();
            onWork();
            GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Button, true);
            onCategoryClick(this);
        }
    }

    private void onWork()
    {
        if (GetLockType(m_Category) == CocoLockType.RV)
        {
            // The RV count rises on every click of an RV category that reaches this path, not only
            // the first.
            globalData.m_styleRvUseCount++;
        }
        if (GetLockType(m_Category) == CocoLockType.IAP)
        {
            globalData.m_styleIAPUse = true;
        }
    }

    public void InitLockState()
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }

        // This local variable hides the injected globalData property, so the flurry key below uses
        // this.globalData explicitly.
        var globalData = CocoRoot.GetInstance<CocoGlobalRecordModel>();
        var lockableItemData = new CocoLockableItemData();
        lockableItemData.itemId = m_Category.ToString();
        lockableItemData.storeProductId = CocoStoreID.AllItems;
        lockableItemData.price = 0;
        lockableItemData.lockType = GetLockType(m_Category);
        var id = lockableItemData.itemId;
        // The key joins the scene's flurry name and the category name with an underscore, e.g.
        // scene name "Nail" and category Polish give "Nail_Polish".
        lockableItemData.flurryKey = $"{GameFlurry.GetSceneFlurryName(this.globalData.CurSceneID)}_{id}";

        m_ButtonState.DDNA_categoryName = m_Category.ToString();

        m_ButtonState.InitState(lockableItemData, nailStateModel);
        // The state control calls OnClick on release, so after an unlock the same purchased check
        // runs again and leads to the normal click path.
        m_ButtonState.OnReleased = OnClick;
    }

    public void ClearButtonState()
    {
        GameButtonStateControl g = GetComponentInChildren<GameButtonStateControl>();
        if (g != null)
        {
            // Only the control's GameObject is deactivated; m_ButtonState still holds its
            // reference, so OnClick keeps checking it.
            g.gameObject.SetActive(false);
        }
    }

    private CocoLockType GetLockType(NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Polish:
            case NailCategory.Pattern:
            case NailCategory.Bracelets:
                return CocoLockType.RV;
            default:
                return CocoLockType.Non;
        }
    }
}
