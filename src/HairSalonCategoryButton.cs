/*
 * Tab button for a hair salon category. It swaps background and icon sprites when selected and
 * ignores touches while selected. For the HairColorAuto category only, it attaches a
 * rewarded-video lock through a child GameButtonStateControl. Start runs InitLock. A click goes to
 * the lock control's Work while the item is not purchased. Otherwise it counts rewarded use, logs
 * the interaction and invokes onCategoryClick.
 */
using System;
using ZenmeNia;
using Game;
using TabTale;

public class HairSalonCategoryButton : CocoUINormalButton {

	/// <summary>
	/// Defaults to an empty lambda so OnClick can invoke it without a null check.
	/// </summary>
	public Action<HairSalonCategoryButton> onCategoryClick = (t)=>{};
	public HairsalonCategory category;
	[UnityEngine.SerializeField]
	private UnityEngine.Sprite m_Selected;
	[UnityEngine.SerializeField]
	private UnityEngine.Sprite m_UnSelected;
	[UnityEngine.SerializeField]
	private UnityEngine.UI.Image m_icon;
	[UnityEngine.SerializeField]
	private UnityEngine.Sprite m_iconSelected;
	[UnityEngine.SerializeField]
	private UnityEngine.Sprite m_iconUnSelected;

	private UnityEngine.UI.Image m_Background;
	/// <summary>
	/// Looks up the Image on this object once and caches it.
	/// </summary>
	protected UnityEngine.UI.Image background{
		get{
			if(m_Background == null){
				m_Background = GetComponent<UnityEngine.UI.Image> ();
			}
			return m_Background;
		}
	}
	public bool InSelected = false;
	/// <summary>
	/// A selected tab rejects touches, so clicking the current category does not fire
	/// onCategoryClick again.
	/// </summary>
	protected override bool IsTouchEnabled {
		get {
			if (InSelected) {
				return false;
			}
			return base.IsTouchEnabled;
		}
	}
    #region
    private bool needLock = false;
    protected GameButtonStateControl m_ButtonState;

    public void InitLock()
    {
        // Only HairColorAuto is locked; every other category hides its state control.
        needLock = category == HairsalonCategory.HairColorAuto;
        InitLockState(needLock);
    }
    #endregion

    protected override void Start () 
	{
		base.Start ();
        InitLock();
	}
	[Inject]
	public NailStateModel nailStateModel{get;set;}
	[Inject]
	public GameGlobalData globalData{get;set;}

	protected override void OnClick () 
	{
        // m_ButtonState is null for unlocked categories, so those go straight to the click path.
        // The lock control's OnReleased is wired back to this method.
        if (m_ButtonState != null && !m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
        }
        else
        {
            onWork();
            GameFlurry.DeltaDNA_UIInteraction(this.gameObject.name, UIType.Button, true);
            onCategoryClick(this);
        }
	}

    private void  onWork()
    {
        if (needLock)
        {
            // Counts each unlocked click on the locked category toward the shared rewarded-video
            // usage total.
            globalData.m_styleRvUseCount++;
        }
    }

	public void SetSelected()
	{
		background.sprite = m_Selected;
		m_icon.sprite = m_iconSelected;
		InSelected= true;
	}

	public void SetUnSeclected()
	{
		background.sprite = m_UnSelected;
		m_icon.sprite = m_iconUnSelected;
		InSelected= false;
	}
    public void InitLockState(bool needLock)
    {
        // GetComponentInChildren also checks this object itself, and returns the first match.
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        if (m_ButtonState == null)
        {
            return;
        }
        var globalRc = CocoRoot.GetInstance<CocoGlobalRecordModel>();
        if (needLock)
        {
            var info = new CocoLockableItemData();
            info.itemId = category.ToString();
            info.storeProductId = CocoStoreID.AllItems;
            info.price = 0;
            info.lockType = CocoLockType.RV;
            var keyName = info.itemId;
            // Example: the key is the current scene's flurry name, an underscore, then
            // HairColorAuto.
            info.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(globalData.CurSceneID), keyName);
            m_ButtonState.DDNA_categoryName = category.ToString();
            m_ButtonState.InitState(info, nailStateModel);
            m_ButtonState.OnReleased = OnClick;

        }
        else
        {
            // Hiding the control and dropping the reference makes OnClick treat the button as
            // unlocked.
            m_ButtonState.gameObject.SetActive(false);
            m_ButtonState = null;
        }
    }
    /// <summary>
    /// Only hides the control; m_ButtonState keeps any reference it already holds.
    /// </summary>
    public void ClearButtonState()
    {
        var buttonState = this.GetComponentInChildren<GameButtonStateControl>();
        if (buttonState != null)
            buttonState.gameObject.SetActive(false);
    }

}
