/*
 * Builds one hair-color choice for the salon's scrolling list. Create loads the prefab, and
 * InitInfo fills in the color and brush sprites, looks up the paint data and registers a lock
 * record with the child GameButtonStateControl. OnClick then either hands the click to that
 * control or, once the item is purchased, reports the button to its owner and records the use in
 * the global data. The owner drives the highlight through SetSelected and SetUnSelected.
 */
using ZenmeNia;
using System;
using UnityEngine;
using UnityEngine.UI;
using Game;

public class HairSalonColorButton : CocoScrollDragButton
{
    public int texture_index;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Image m_ToolImage;

    [SerializeField]
    private GameObject m_Selected;

    private HairPaintingData m_PaintData;

    private GameButtonStateControl m_ButtonStateControl;

    private CocoLockableItemData lockData;

    [Inject]
    public CocoDressStateModel dressStateModel { get; set; }

    public Action<HairSalonColorButton> onHairColorClick = delegate { };

    public HairPaintingData PaintData
    {
        get
        {
            return m_PaintData;
        }
    }

    public static HairSalonColorButton Create(Transform parent)
    {
        return CocoLoad.Instantiate<HairSalonColorButton>("hair_button_color", parent);
    }

    /// <summary>
    /// Sprite names pad the texture index to three digits, so 7 loads item/hair_color_007. The lock
    /// type follows sort_index, not texture_index: 1 is free, 2 is RV, 3 is IAP, then 4 is free
    /// again. dressStateModel must already be injected here, because it is passed to InitState.
    /// </summary>
    public void InitInfo(HairPaintColorControl paint, int texture_index, int sort_index)
    {
        this.texture_index = texture_index;
        CocoSprite.SetSprite(iconImage, string.Format("item/hair_color_{0:D3}", texture_index));
        CocoSprite.SetSprite(m_ToolImage, string.Format("item/hair_brush_{0:D3}", texture_index));
        iconImage.SetNativeSize();

        m_PaintData = HairColorData.Instance.GetPaintData(texture_index);
        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();

        var itemData = new CocoLockableItemData();
        itemData.itemId = string.Format("hairsalon_color_{0:D3}", sort_index);
        itemData.storeProductId = CocoStoreID.AllItems;
        itemData.price = 0;
        if (sort_index % 3 == 1)
        {
            itemData.lockType = CocoLockType.Non;
        }
        else if (sort_index % 3 == 2)
        {
            itemData.lockType = CocoLockType.RV;
        }
        else
        {
            itemData.lockType = CocoLockType.IAP;
        }
        itemData.flurryKey = itemData.itemId;

        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        m_ButtonStateControl.DDNA_categoryName = "HairSalon_Color";
        m_ButtonStateControl.InitState(itemData, dressStateModel);
        // The control's release now runs OnClick, so a release goes through the purchase check
        // below.
        m_ButtonStateControl.OnReleased = OnClick;

        lockData = itemData;

        name = string.Format("hair_button_color_{0:D3}", texture_index);
    }

    protected override void OnClick()
    {
        base.OnClick();
        // Logged before the purchase check, so the interaction is recorded whether or not the item
        // is owned.
        GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, true);
        if (!m_ButtonStateControl.IsPurchased)
        {
            m_ButtonStateControl.Work();
        }
        else
        {
            onHairColorClick(this);
            onWork();
        }
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
    }

    private int GetPrice(int index)
    {
        int mod = (index - 1) % 3;
        if (mod == 0)
        {
            return 300;
        }
        else if (mod == 1)
        {
            return 400;
        }
        else
        {
            return 500;
        }
    }

    [Inject]
    public GameGlobalData globalData { get; set; }

    /// <summary>
    /// Runs only after a purchased click. An RV color adds one to the shared counter on every
    /// click, an IAP color just sets a flag, and a free color changes nothing.
    /// </summary>
    void onWork()
    {
        if (lockData.lockType == CocoLockType.RV)
        {
            globalData.m_styleRvUseCount++;
        }
        if (lockData.lockType == CocoLockType.IAP)
        {
            globalData.m_styleIAPUse = true;
        }
    }
}
