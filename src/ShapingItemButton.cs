/*
 * A scroll-list button for one face-shaping option. InitInfo stores a ShapingItemData, names the
 * GameObject after its category and position, sets the icon sprites and passes a lock description
 * to the child GameButtonStateControl. A click dispatches shapingItemClickSignal with this button
 * only when that control reports the item purchased; otherwise the control's Work runs instead. A
 * temporary unlock plays a short particle and a sound, and RemoveListeners drops that
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

using ZenmeNia;
using Game;

public class ShapingItemButton : CocoScrollDragButton
{
	[SerializeField]
    private Image[] m_Icons;
	[SerializeField]
	private GameObject m_Selected;

	[Inject]
	public ShapingItemClickSignal shapingItemClickSignal { get; set; }

	[Inject]
	public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public CocoDressStateModel dressStateModel { get; set; }

	/// <summary>
	/// Set from the lock type chosen in GetButtonStateData each time that method runs.
	/// </summary>
	public CocoLockType m_LockType;
	protected ShapingItemData m_ItemData;

	GameRoleStateModel roleStateModel;
	private GameButtonStateControl lockStateControl;

	public ShapingItemData ShapingItemData
	{
		get{ return m_ItemData;}
	}

	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Undoes the onTempUnlocked subscription made in InitLockStatus before the base class removes
	/// its own listeners.
	/// </summary>
	protected override void RemoveListeners()
	{
		if (lockStateControl != null) {
			lockStateControl.onTempUnlocked -= OnTempUnlocked;
		}

		base.RemoveListeners();
	}

	public static ShapingItemButton Create(string prefabsPath, Transform parent)
    {
        return CocoLoad.Instantiate<ShapingItemButton>(prefabsPath, parent, CocoLoad.TransStayOption.Non);
    }

	/// <summary>
	/// Must run before any click, since Init, GetButtonStateData and OnClick all read m_ItemData
	/// and the lock control set up here.
	/// </summary>
	public void InitInfo(ShapingItemData data)
	{
		m_ItemData = data;
		Init ();
	}

	protected virtual void Init()
	{
		roleStateModel = CocoRoot.GetInstance<GameRoleStateModel> ();
		// Eye and Mouth data carry a reversed index (5 minus list position), so this undoes it:
		// the Eye item at list position 0 has m_Index 5, which gives index 0 and the name Eye_001,
		// matching its eye_001 icon.
		int index = m_ItemData.m_Index;
		if (m_ItemData.Category == ShapingCategory.Eye || m_ItemData.Category == ShapingCategory.Mouth) {
			index = 5 - m_ItemData.m_Index;
		}
		name = m_ItemData.Category.ToString () + string.Format("_{0:D3}", index + 1);

		// Each icon takes the path at the same position, so m_IconPaths needs at least as many
		// entries as m_Icons.
		for (int i = 0; i < m_Icons.Length; ++i) {
            CocoSprite.SetSprite(m_Icons[i], m_ItemData.m_IconPaths[i]);
            m_Icons[i].SetNativeSize();
		}

        // Runs after the name is set, because GetButtonStateData uses that name as the lock item
        // id.
        InitLockStatus();
	}

    private CocoLockableItemData GetButtonStateData()
    {
        CocoLockableItemData stateData = new CocoLockableItemData ();
        stateData.itemId = name;
        stateData.storeProductId = CocoStoreID.AllItems;
        int step = 0;
        stateData.price = 0;
        // Lock steps cycle over list position. Eye and Mouth undo their reversed index first, Skin
        // is always free and the rest use m_Index. A Face item with index 4 gives 4 % 3 = 1, so
        // RV; an Eye item with m_Index 3 gives (5 - 3) % 3 = 2, so IAP.
        if (m_ItemData.Category == ShapingCategory.Mouth || m_ItemData.Category == ShapingCategory.Eye) {
            step = (5 - m_ItemData.m_Index) % 3;
        } else if (m_ItemData.Category == ShapingCategory.Skin) {
            step = 0;
        } else {
            step = m_ItemData.m_Index % 3;
        }
        // The size the selected role already has in this category is never locked, overriding the
        // cycle.
        if (m_ItemData.Category == ShapingCategory.Mouth && roleStateModel.selectRoleDB.mouthsize == m_ItemData.m_Index) {
            step = 0;
        }
        if (m_ItemData.Category == ShapingCategory.Eye && roleStateModel.selectRoleDB.eyesize == m_ItemData.m_Index) {
            step = 0;
        }
        if (m_ItemData.Category == ShapingCategory.Face && roleStateModel.selectRoleDB.facesize == m_ItemData.m_Index) {
            step = 0;
        }
        if (m_ItemData.Category == ShapingCategory.Nose && roleStateModel.selectRoleDB.nosesie == m_ItemData.m_Index) {
            step = 0;
        }
        switch (step) {
            case 0:
                stateData.lockType = CocoLockType.Non;
                break;
            case 1:
                stateData.lockType = CocoLockType.RV;
                break;
            // Only step 2 reaches here, since step is always 0, 1 or 2.
            default:
                stateData.lockType = CocoLockType.IAP;
                break;
        }
        // The key is the scene name, an underscore and the item id, for example <scene>_Face_005.
        stateData.flurryKey = string.Format("{0}_{1}", GameFlurry.GetSceneFlurryName(gameGlobalData.CurSceneID), stateData.itemId);
        this.m_LockType = stateData.lockType;

        return stateData;
    }

	protected override void OnClick()
	{
        base.OnClick();

        // A locked item lets the control run its unlock flow and keeps the selection signal from
        // firing.
        if (ItemIsLocked())
			return;

		shapingItemClickSignal.Dispatch(this);
	}
	
	public void SetSelected()
	{
		if (m_Selected == null)
			return;

		m_Selected.gameObject.SetActive(true);
	}
	
	public void SetUnselected()
	{
		if (m_Selected == null)
			return;
		
		m_Selected.gameObject.SetActive(false);
	}

    /// <summary>
    /// With no control among the children, the button gets no lock state, and ItemIsLocked later
    /// treats it as unlocked.
    /// </summary>
    private void InitLockStatus()
    {
        lockStateControl = GetComponentInChildren<GameButtonStateControl>();
        if (lockStateControl == null)
        {
            Debug.LogError("There is no CocoLockableStateControl !!! ");
            return;
        }
        lockStateControl.DDNA_categoryName = m_ItemData.Category.ToString();
        lockStateControl.InitState(GetButtonStateData(), dressStateModel);

        lockStateControl.onTempUnlocked += OnTempUnlocked;
    }

    private bool ItemIsLocked()
    {
        if (lockStateControl == null)
        {
            Debug.LogError("There is no CocoLockableStateControl !!! ");
            return false;
        }
        if (lockStateControl.IsPurchased)
        {
            return false;
        }
        // When the item is not purchased, Work runs the unlock step and the click counts as
        // blocked.
        lockStateControl.Work();
        return true;
    }

    /// <summary>
    /// Spawns the particle as a child at the button's centre, scaled to 130 by 100 in local units,
    /// plays the click sound and destroys the particle after two seconds.
    /// </summary>
    private void OnTempUnlocked()
    {
        GameObject particleObj = Resources.Load<GameObject>("particle_getfree");
        particleObj = Object.Instantiate(particleObj);
        particleObj.transform.SetParent(this.transform);
        particleObj.transform.localPosition = Vector3.zero;
        particleObj.transform.localScale = new Vector3(130f, 100f, 1f);
        CocoAudio.PlaySound(CocoAudioID.Button_Click_15);
        Object.Destroy(particleObj, 2);
    }


}
