/*
 * Color swatch button in a scrollable list. Create instantiates the prefab. InitInfo sets the icon
 * from the texture index, fetches the matching paint entry from HairColorData, names the object
 * and sets up a lock control with lock type Non. A click goes to Work while the item is not
 * purchased. Otherwise it invokes onHairColorClick, then updates usage counters according to the
 * stored lock type.
 */
using System;
using UnityEngine;
using ZenmeNia;
using Game;
using TabTale;
public class HairSalonColorAutoButton : CocoScrollDragButton
{
	/// <summary>
	/// One-based, shared with HairColorData.GetPaintData and the icon sprite path.
	/// </summary>
	public 	int 			texture_index;
	[SerializeField]
	private UnityEngine.UI.Image 		iconImage;
	[SerializeField]
	private UnityEngine.UI.Image		m_ToolImage;
	[SerializeField]
	private GameObject		m_Selected;
	private HairPaintingData		m_PaintData;

	public Action<HairSalonColorAutoButton> onHairColorClick = (t)=>{};

	[Inject]
    public CocoDressStateModel dressStateModel { get; set; }
    protected GameButtonStateControl m_ButtonState;
    private CocoLockableStateControl m_StateControl;
    public HairPaintingData PaintData
    {
        get { return m_PaintData; }
    }
    CocoLockableItemData lockData;
    public static HairSalonColorAutoButton Create(Transform parent)
    {
        return CocoLoad.Instantiate<HairSalonColorAutoButton>("hair_button_colorauto", parent, CocoLoad.TransStayOption.Non);
    }

    public void InitInfo(int texture_index, int sort_index)
    {
		this.texture_index = texture_index;

		// D3 pads to three digits: texture_index 7 loads item/hair_color_007.
		CocoSprite.SetSprite(iconImage, string.Format("item/hair_color_{0:D3}", texture_index), false);
        iconImage.SetNativeSize();
		// Null when texture_index is outside 1..21, so PaintData can be null.
		m_PaintData = HairColorData.Instance.GetPaintData(texture_index);

		// The name also serves as the lock item id and flurry key, e.g. sort_index 3 gives Hair
		// salon_button_color_auto_003.
		gameObject.name = string.Format("Hair salon_button_color_auto_{0:D3}", sort_index);

        InitStateControl(sort_index, this.gameObject.name);
    }
    protected override void OnClick()
	{
        // The base click runs before the lock check, whichever branch follows.
        base.OnClick();
        GameFlurry.DeltaDNA_UIInteraction(this.gameObject.name, UIType.Item, true);
        if (m_ButtonState != null && !m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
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

    [Inject]
    public CocoDressStateModel dressStateModela { get; set; }
    public void InitStateControl(int index, string keyname)
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }
        var info = new CocoLockableItemData();
        info.itemId = keyname;
        info.storeProductId = CocoStoreID.AllItems;
        info.price = 0;
        info.lockType = CocoLockType.Non;
        info.flurryKey = keyname;
        m_ButtonState.DDNA_categoryName = "HairSalon_ColorAuto";
        // Initialized with dressStateModela, the second injected dress state property, not
        // dressStateModel.
        m_ButtonState.InitState(info, dressStateModela);
        m_ButtonState.OnReleased = OnClick;
        lockData = info;
    }
    [Inject]
    public GameGlobalData globalData { get; set; }
    private void onWork()
    {
        // As set in InitStateControl, lockType is Non, which matches neither branch.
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
