/*
 * Builds one hairstyle choice for the salon list and works the same way as the color button.
 * InitInfo sets the icon and a lock record keyed on the style index. The child
 * GameButtonStateControl takes clicks on unpurchased styles, while purchased clicks notify the
 * owner through onHairItemClick and update the shared use data.
 */
using ZenmeNia;
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;
public class HairSalonItemButton : CocoScrollDragButton
{
    public int texture_index;
    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private Image iconImage;

    private GameButtonStateControl m_ButtonStateControl;

    private CocoLockableItemData lockData;

    [Inject]
    public CocoDressStateModel dressStateModel { get; set; }

    public Action<HairSalonItemButton> onHairItemClick = delegate { };

    public static HairSalonItemButton Create(Transform parent)
    {
        return CocoLoad.Instantiate<HairSalonItemButton>(HairsalonCategory.HairDress.GetPrefabsName(), parent);
    }

    protected override void OnClick()
    {
        GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, true);
        if (!m_ButtonStateControl.IsPurchased)
        {
            m_ButtonStateControl.Work();
        }
        else
        {
            onHairItemClick(this);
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

    /// <summary>
    /// Locks follow pIconIndex modulo 3: 0 is free, 1 is RV and 2 is IAP. The list starts at style
    /// 3, so 3 is free, 4 is RV and 5 is IAP. The analytics key shifts the index down by two
    /// without padding, so index 3 gives hairsalon_shape_1 while itemId is hairsalon_shape_003.
    /// </summary>
    public void InitInfo(int pIconIndex)
    {
        texture_index = pIconIndex;
        string iconName = string.Format("item/hair_{0:D3}", texture_index);
        CocoSprite.SetSprite(iconImage, iconName);
        iconImage.SetNativeSize();

        var itemData = new CocoLockableItemData();
        itemData.itemId = string.Format("hairsalon_shape_{0:D3}", pIconIndex);
        itemData.storeProductId = CocoStoreID.AllItems;
        itemData.price = 0;
        if (pIconIndex % 3 == 0)
        {
            itemData.lockType = CocoLockType.Non;
        }
        else if (pIconIndex % 3 == 1)
        {
            itemData.lockType = CocoLockType.RV;
        }
        else
        {
            itemData.lockType = CocoLockType.IAP;
        }
        itemData.flurryKey = "hairsalon_shape_" + (pIconIndex - 2);

        m_ButtonStateControl = GetComponentInChildren<GameButtonStateControl>();
        m_ButtonStateControl.DDNA_categoryName = "HairSalon_Hair";
        m_ButtonStateControl.InitState(itemData, dressStateModel);
        // Sending the release to OnClick makes every press pass through the purchase check.
        m_ButtonStateControl.OnReleased = OnClick;

        lockData = itemData;
    }

    /// <summary>
    /// Index 1 costs 0. Otherwise (index - 1) % 3 picks the price: 2 gives 300, 3 gives 400 and 4
    /// gives 500.
    /// </summary>
    private int GetPrice(int index)
    {
        if (index == 1)
        {
            return 0;
        }
        int mod = (index - 1) % 3;
        if (mod == 1)
        {
            return 300;
        }
        else if (mod == 2)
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
    /// Called only from a purchased click. RV styles add to the shared use counter and IAP styles
    /// set a flag.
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
