/*
 * Base class for the nail item buttons in the scroll list. Create loads a prefab chosen by
 * category, and InitInfo stores the data and runs the virtual Init, which sets up the lock state.
 * SetControl must supply the guide, role and nail controls before any drag. A drag runs
 * OnItemDragStart, then OnItemDragMove on each move of the default drag type, then OnItemDragEnd;
 * subclasses override those three hooks. The shared events and usage counters are raised along
 * that path.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using Game;
using TabTale;

/// <summary>
/// 美甲button基类
/// </summary>
public class NailItemButton : CocoScrollDragButton
{
    protected NailItemData     m_Data;
    protected NailColliderControl m_ColliderControl;
    protected NailGuideControl m_GuideContorl;
    protected CocoRoleEntity m_Character;
    protected CCNailControl m_NailControl;

    /// <summary>
    /// Subclasses set this when they actually apply something; it is reset at drag start and
    /// decides whether onItemFinished fires at drag end.
    /// </summary>
    protected bool   m_IsUsed;                 // 当前物品已经使用过

    public string    m_FlurryKey;
    protected GameButtonStateControl m_ButtonState;

    /// <summary>
    /// Empty default handlers let these be invoked without a null check when nothing has
    /// subscribed.
    /// </summary>
    public Action<NailItemButton> onItemFinished = p => { };
    public Action<NailCategory, bool> onItemWork = (a, b) => { };                    // ddna item used

    private CocoLockableItemData lockData;

    public NailItemData Data
    {
        get { return m_Data; }
    }

    [Inject]
    public CocoDressStateModel StateModel { get; set; }

    public static NailItemButton Create(NailItemData _data, Transform parent)
    {
        var nameString = _data.category.GetItemButtonPrefabsName();
        // The prefab name comes from the category, so each category gets its own button subclass
        // from the prefab.
        var prefabObject = CocoLoad.Instantiate<NailItemButton>(nameString, parent);
        prefabObject.InitInfo(_data);
        return prefabObject;
    }

    public static NailItemButton CreateClearButton(NailItemData _data, Transform parent)
    {
        var prefabObject = CocoLoad.Instantiate<NailItemButton>("UI/button/NailClearButton", parent);
        prefabObject.InitInfo(_data);
        return prefabObject;
    }

    protected void InitInfo(NailItemData _data)
    {
        m_Data = _data;
        Init();
    }

    public void SetControl(NailGuideControl guideControl, CocoRoleEntity role, CCNailControl nailControl)
    {
        this.m_ColliderControl = nailControl.ColliderControl;
        this.m_GuideContorl = guideControl;
        this.m_Character = role;
        this.m_NailControl = nailControl;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void InitButtonState()
    {
        m_ButtonState = GetComponentInChildren<GameButtonStateControl>();
        CocoLockableItemData data = new CocoLockableItemData();
        data.itemId = m_Data.key;
        data.storeProductId = CocoStoreID.AllItems;
        data.price = 0;
        // The lock type cycles with sort_index: 1 gives Non, 2 gives RV, 3 gives IAP, 4 gives Non
        // again. For sort_index 0, (0 - 1) % 3 is -1 in C#, which falls to the default Non.
        switch ((m_Data.sort_index - 1) % 3)
        {
            case 0:
                data.lockType = CocoLockType.Non;
                break;
            case 1:
                data.lockType = CocoLockType.RV;
                break;
            case 2:
                data.lockType = CocoLockType.IAP;
                break;
            default:
                data.lockType = CocoLockType.Non;
                break;
        }

        // These three categories are never locked, whatever their sort index.
        if (m_Data.category == NailCategory.Polish || m_Data.category == NailCategory.Pattern || m_Data.category == NailCategory.Bracelets)
        {
            data.lockType = CocoLockType.Non;
        }

        this.lockData = data;
        if (m_ButtonState != null)
        {
            m_ButtonState.DDNA_categoryName = Data.category.ToString();
            m_ButtonState.InitState(data, StateModel);
        }
    }

    protected virtual void Init()
    {
        InitButtonState();
    }

    protected override void OnClick()
    {
        base.OnClick();

        GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, true);

        if(m_ButtonState != null && !m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
        }
    }

    protected override void OnStartDarg()
    {
        base.OnStartDarg();
        OnItemDragStart();
        GameFlurry.DeltaDNA_UIInteraction(gameObject.name, UIType.Item, false);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);

        // Moves of any other drag type are ignored, so neither the hook nor the usage counters run
        // for them.
        if (m_DefaultDragType != CurMoveType)
        {
            return;
        }

        OnItemDragMove();
        // onWork runs on every qualifying move event, so m_styleRvUseCount grows once per event,
        // not once per drag.
        onWork();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        // The guide is hidden for every category, including those whose guide was shown at drag
        // start.
        this.m_GuideContorl.HideGuide(m_Data.category);

        if (m_IsUsed)
        {
            onItemFinished(this);
        }

        switch (m_Data.category)
        {
            case NailCategory.Shape:
            case NailCategory.Polish:
            case NailCategory.Pattern:
            case NailCategory.Ring:
            case NailCategory.Sticker:
            case NailCategory.Rhinestone:
                onItemWork(m_Data.category, false);
                break;
        }

        OnItemDragEnd();
    }

    protected virtual void OnItemDragStart()
    {
        this.m_GuideContorl.Stop();
        m_IsUsed = false;
        // The six listed categories report the start of use through onItemWork; every other
        // category shows its guide instead.
        switch (m_Data.category)
        {
            case NailCategory.Shape:
            case NailCategory.Polish:
            case NailCategory.Pattern:
            case NailCategory.Ring:
            case NailCategory.Sticker:
            case NailCategory.Rhinestone:
                onItemWork(m_Data.category, true);
                break;
            default:
                this.m_GuideContorl.ShowGuide(m_Data.category);
                break;
        }
    }

    protected virtual void OnItemDragMove()
    {

    }

    protected virtual void OnItemDragEnd()
    {

    }

    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    /// <summary>
    /// Reads lockData set in InitButtonState, so it depends on Init having run.
    /// </summary>
    void onWork()
    {
        if (this.lockData.lockType == CocoLockType.RV)
        {
            this.globalData.m_styleRvUseCount ++;
        }

        if (this.lockData.lockType == CocoLockType.IAP)
        {
            this.globalData.m_styleIAPUse = true;
        }
    }
}
