/*
 * Manages one character's nail decorations in Unity: it tracks the tagged nail shapes, patterns,
 * rhinestones, rings and bracelets, swaps their materials, and paints polish onto the nails. Every
 * decoration is a NailItemTag stored in m_NailTagDict, and AddItem/RemoveItem keep that dictionary
 * consistent with the scene objects. NailRoleEntity.Init must call InitCharacter, InitCollider and
 * InitPaintDict in that order before any painting or decorating. Paint and RemovePolish raycast
 * against each shape's collider, choose the collider from the hand state, and draw through the
 * per-finger paint kits.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;


/// <summary>
/// Nail control.
/// </summary>
public class CCNailControl : MonoBehaviour
{

	public Texture2D m_BrushTexture;          // 画笔贴图
	
	/// <summary>
	/// Grouped by category; because AddItem removes any existing tag first, each list holds at most
	/// one tag per finger index.
	/// </summary>
	public Dictionary<NailCategory, List<NailItemTag>> m_NailTagDict;  //字典用来存储角色的指甲各部件标签

	protected NailColliderControl m_ColliderControl;  //手掌碰撞
	private NailRoleEntity m_RoleControl;                  //该NailControl的角色类
	/// <summary>
	/// Chooses which mesh collider Paint and RemovePolish raycast against (Close uses _01, Open
	/// uses _02), and sets the brush size through SetHandState.
	/// </summary>
	public NailHandState m_HandState; // 指甲状态

	/// <summary>
	/// Keyed by the Shape tag's finger index; InitPaintDict fills it and ClearPaintData empties it.
	/// </summary>
	private Dictionary<int, ZenmeNia.CocoMakeupPaintKit> m_PaintDict; //各指甲指甲油绘制工具字典

	/// <summary>
	/// Set by SetPaintPattern and handed to every paint kit on each Paint call; it stays null until
	/// SetPaintPattern runs.
	/// </summary>
	private ZenmeNia.CocoMakeupPattern m_Parttern;  //用来替换的贴图

	public List<string> nailHistory = new List<string>();

    public NailColliderControl ColliderControl
	{
        get
        {
			return m_ColliderControl;
		}
	}

	/// <summary>
	/// Resets fingers 1 to 5 to shape 1 with fresh materials, no pattern and no rings, and removes
	/// bracelet 1. SetShape runs first so that RemovePattern finds a shape renderer whose material
	/// slot 1 it can reset.
	/// </summary>
	public void InitCharacter(NailRoleEntity role)
	{
		this.m_RoleControl = role;
        for (int i = 1; i <= 5; i++)
        {
			SetShape(i, 1, false);
			RemovePattern(i);
			RemoveRing(i);
        }
		RemoveItem(NailCategory.Bracelets, 1);

		// The SetShape calls above set the flag to true, so it is cleared here and the reset state
		// does not count as a change.
		this.m_RoleControl.SetModified(false);
	}
    /// <summary>
    /// m_PaintDict is created by InitPaintDict, so that method must have run before either branch
    /// iterates it. A closed hand gets a larger brush (45, spacing 22) than an open hand (22,
    /// spacing 11).
    /// </summary>
    public void SetHandState(NailHandState state)
    {
		m_HandState = state;

		if (m_HandState == NailHandState.Close)
		{
			foreach (KeyValuePair<int, ZenmeNia.CocoMakeupPaintKit> pair in m_PaintDict)
			{
				ZenmeNia.CocoMakeupBrush CurrentBrush = pair.Value.CurrentBrush;
				CurrentBrush.Size = new Vector2(45, 45);
				CurrentBrush.PointMaxSpacing = new Vector2(22, 22);
			}
		}
		else if (m_HandState == NailHandState.Open)
		{
			foreach (KeyValuePair<int, ZenmeNia.CocoMakeupPaintKit> pair in m_PaintDict)
			{
				ZenmeNia.CocoMakeupBrush CurrentBrush = pair.Value.CurrentBrush;
				CurrentBrush.Size = new Vector2(22, 22);
				CurrentBrush.PointMaxSpacing = new Vector2(11, 11);
			}
		}
	}

	/// <summary>
	/// Nails start the initialization.
	/// </summary>
	public void InitCollider(Transform boneRoot)
	{
		// Reuses an existing NailColliderControl on this object if there is one; otherwise it adds
		// a new one.
		m_ColliderControl = GetComponent<NailColliderControl>();
		if (m_ColliderControl == null)
		{
			m_ColliderControl = gameObject.AddComponent<NailColliderControl>();
		}
		m_ColliderControl.SetNailControl(this, boneRoot);
	}

	//各种属性的字典
	void Awake()
	{
		// Builds the dictionary from tags already in the hierarchy. AddItem needs this dictionary,
		// so Awake must run before any other method.
		m_NailTagDict = new Dictionary<NailCategory, List<NailItemTag>>();

		NailItemTag[] itemTags = GetComponentsInChildren<NailItemTag>();
		foreach (NailItemTag item in itemTags)
		{
			AddItem(item);
		}
	}

	/// <summary>
	/// 添加各属性标签，用于获取指定部位
	/// </summary>
	/// <param name="tag">Tag.</param>
	public void AddItem(NailItemTag tag)
	{
		// If a tag already exists for the same category and finger, it is destroyed before the new
		// one is added. A second child tag with the same key therefore replaces the first.
		RemoveItem(tag.category, tag.index);
		if (!m_NailTagDict.ContainsKey(tag.category))
		{
			m_NailTagDict.Add(tag.category, new List<NailItemTag>());
		}
		m_NailTagDict[tag.category].Add(tag);
	}

	/// <summary>
	/// Both the list entry and the tag's GameObject are removed. It does nothing when the category
	/// or finger has no tag.
	/// </summary>
	public void RemoveItem(NailCategory category, int fingerIndex)
	{
		if (!m_NailTagDict.ContainsKey(category))
		{
			return;
		}
		List<NailItemTag> itemList = m_NailTagDict[category];
		NailItemTag itemTag = null;
		foreach (NailItemTag i in itemList)
		{
			if (i.category == category && i.index == fingerIndex)
			{
				itemTag = i;
				break;
			}
		}

		if (itemTag != null)
		{
			itemList.Remove(itemTag);
			GameObject.Destroy(itemTag.gameObject);
		}
	}

	/// <summary>
	/// Returns the first tag with the given finger index, or null if the category has no entry or
	/// no tag matches.
	/// </summary>
	public NailItemTag GetItem(NailCategory category, int finger_index)
	{
		if (!m_NailTagDict.ContainsKey(category))
		{
			return null;
		}
		List<NailItemTag> itemList = m_NailTagDict[category];
		foreach (NailItemTag item in itemList)
		{
			if (item.index == finger_index)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null, not an empty array, when the category has never been added.
	/// </summary>
	public NailItemTag[] GetItems(NailCategory category)
	{
		if (!m_NailTagDict.ContainsKey(category))
		{
			return null;
		}
		List<NailItemTag> itemList = m_NailTagDict[category];
		return itemList.ToArray();
	}

	/// <summary>
	/// 贴图
	/// </summary>
	/// <param name="finger_index">手指索引</param>
	/// <param name="texture_index">贴图索引</param>
	public void SetPattern(int finger_index, int texture_index)
	{
		// A pattern and a rhinestone exclude each other on a finger, so the rhinestone's collider
		// index and tag are cleared first.
		m_ColliderControl.ClearNailTextureIndex(NailCategory.Rhinestone, finger_index);
		RemoveRhinestone(finger_index);
		//添加标记
		NailItemTag itemTag = NailItemTag.CreateItemTag(NailCategory.Pattern, finger_index, texture_index, transform);
		AddItem(itemTag);
		//替换Materail
		NailItemTag item = GetItem(NailCategory.Shape, finger_index);
		if (item == null) return;
		SkinnedMeshRenderer renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
		Material material = renderer.materials[0];
		Material newMat = new Material(material);
		Texture2D texture = Resources.Load<Texture2D>(NailCategory.Pattern.GetTexturePath(texture_index));
		newMat.SetTexture("_MainTex", texture);
		newMat.name = NailCategory.Pattern.GetRVKey(texture_index);
		// Material slots are: 0 the painted base, 1 the pattern overlay, 2 the rhinestone overlay.
		// Slot 2 is carried over only when the renderer already has three materials.
		Material[] mats = new Material[3];
		mats[0] = material;
		mats[1] = newMat;
		if (renderer.materials.Length == 3)
		{
			mats[2] = renderer.materials[2];
		}

		renderer.materials = mats;
		m_RoleControl.SetModified(true);
	}

	/// <summary>
	/// Slot 1 gets a new plain Standard material rather than being dropped, so the renderer keeps
	/// three slots.
	/// </summary>
	public void RemovePattern(int finger_index)
	{
		//删除标记
		RemoveItem(NailCategory.Pattern, finger_index);
		//替换材质
		NailItemTag item = GetItem(NailCategory.Shape, finger_index);
		if (item == null) return;
		SkinnedMeshRenderer renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
		Material[] mats = new Material[3];
		mats[0] = renderer.materials[0];
		Material newMat = new Material(Shader.Find("Standard"));
		mats[1] = newMat;
		if (renderer.materials.Length == 3)
		{
			mats[2] = renderer.materials[2];
		}
		renderer.materials = mats;
	}

	/// <summary>
	/// Mirrors SetPattern for slot 2. For example, SetRhinestone(2, 4) clears finger 2's pattern,
	/// which resets slot 1 to Standard, then puts a copy of the base material with rhinestone
	/// texture 4 into slot 2.
	/// </summary>
	public void SetRhinestone(int finger_index, int texture_index)
	{
		m_ColliderControl.ClearNailTextureIndex(NailCategory.Pattern, finger_index);
		RemovePattern(finger_index);
		NailItemTag itemTag = NailItemTag.CreateItemTag(NailCategory.Rhinestone, finger_index, texture_index, transform);
		AddItem(itemTag);

		//替换Materail
		NailItemTag item = GetItem(NailCategory.Shape, finger_index);
		if (item == null) return;
		SkinnedMeshRenderer renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
		Material material = renderer.materials[0];
		Material newMat = new Material(material);
		Texture2D texture = Resources.Load<Texture2D>(NailCategory.Rhinestone.GetTexturePath(texture_index));
		newMat.SetTexture("_MainTex", texture);
		newMat.name = NailCategory.Rhinestone.GetRVKey(texture_index);
		Material[] mats = new Material[3];
		mats[0] = material;
		if (renderer.materials.Length >= 2)
		{
			mats[1] = renderer.materials[1];
		}
		mats[2] = newMat;
		
		renderer.materials = mats;
		m_RoleControl.SetModified(true);
	}

	/// <summary>
	/// Resets the overlay slot that a rhinestone used. A two-material renderer gets a Standard
	/// material in slot 1; a three-material renderer keeps slot 1 and gets a Standard material in
	/// slot 2.
	/// </summary>
	public void RemoveRhinestone(int finger_index)
	{
		RemoveItem(NailCategory.Rhinestone, finger_index);

		NailItemTag item = GetItem(NailCategory.Shape, finger_index);
		if (item == null) return;
		SkinnedMeshRenderer renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
		Material[] mats = new Material[3];
		mats[0] = renderer.materials[0];
		if (renderer.materials.Length == 2)
		{
			Material newMat = new Material(Shader.Find("Standard"));
			mats[1] = newMat;
		} else if (renderer.materials.Length == 3)
		{
			mats[1] = renderer.materials[1];
			Material newMat = new Material(Shader.Find("Standard"));
			mats[2] = newMat;
		}
		renderer.materials = mats;
	}

	/// <summary>
	/// 绘制贴图
	/// </summary>
	public void InitPaintDict()
	{
		// Creates one paint kit per nail shape on the base material's _MainTex, with a 90-pixel
		// brush, spacing 30 and a full white mask. SetHandState later resizes the brush.
		ClearPaintData();
		m_PaintDict = new Dictionary<int, ZenmeNia.CocoMakeupPaintKit>();
		// This indexes the dictionary directly, so the Shape category must already exist;
		// InitCharacter's SetShape calls ensure that.
		List<NailItemTag> itemList = m_NailTagDict[NailCategory.Shape];
		foreach (NailItemTag item in itemList)
		{
			SkinnedMeshRenderer renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
			Material baseMat = renderer.materials[0];
			ZenmeNia.CocoMakeupPaintKit paintKit = new ZenmeNia.CocoMakeupPaintKit(baseMat, "_MainTex");
			m_PaintDict.Add(item.index, paintKit);
			paintKit.CurrentBrush = new CocoMakeupBrush(Resources.Load<Texture2D>("brush/nail_brush"));
			paintKit.CurrentBrush.Size = new Vector2(90, 90);
			paintKit.CurrentBrush.PointMaxSpacing = new Vector2(30, 30);
			paintKit.CurrentPaintMask = new ZenmeNia.CocoMakeupMask(Texture2D.whiteTexture);
		}
	}
	
	/// <summary>
	/// Returns null when no kit exists for the finger index.
	/// </summary>
	public ZenmeNia.CocoMakeupPaintKit GetPaintKit(int index)
	{
		if (m_PaintDict.ContainsKey(index))
		{
			return m_PaintDict[index];
		}
		return null;
	}

	public void ClearPaintData()
	{
		if (m_PaintDict == null)
			return;
		m_PaintDict.Clear();
	}

	/// <summary>
	/// 绘制模式替换贴图 可以替换指定区域
	/// </summary>
	public void SetPaintPattern(NailCategory category, int texture_index)
    {
		// The loaded texture is wrapped in a pattern that fills the canvas area, and the pattern
		// is kept for later Paint calls.
		Texture2D tex = Resources.Load<Texture2D>(category.GetTexturePath(texture_index));
		m_Parttern = new ZenmeNia.CocoMakeupPattern(tex, ZenmeNia.CocoMakeupPattern.FillMode.CanvasArea);
		Resources.UnloadAsset(tex);
	}

	/// <summary>
	/// 指甲油绘制 再判定鼠标按压位置后调用指甲油绘制
	/// </summary>
	/// <param name="screenPos">Screen position.</param>
	public void Paint(Vector3 screenPos, Action onPaint) {
		// Every nail whose collider is hit gets painted, so one call can paint several nails, and
		// onPaint fires once for each of them.
		NailItemTag[] itemList = GetItems(NailCategory.Shape);
		foreach (NailItemTag item in itemList)
		{
			MeshCollider mCollider = m_HandState == NailHandState.Close ? item.ItemMeshCollider_01 : item.ItemMeshCollider_02;
			RaycastHit hit = mCollider.GetColliderHit(screenPos);
			if (hit.collider == null) continue;

			ZenmeNia.CocoMakeupPaintKit paintKit = GetPaintKit(item.index);
			paintKit.IsEraseMode = false;
			paintKit.CurrentPattern = m_Parttern;
			paintKit.Paint(hit.textureCoord);
			item.IsPatterned = true;
			if(onPaint != null) onPaint();
			m_RoleControl.SetModified(true);
		}
	}

	public void RemovePolish(Vector3 screenPos, Action<int> onRemove)
    {
		NailItemTag[] itemList = GetItems(NailCategory.Shape);
		foreach (NailItemTag item in itemList)
		{
			// Only nails that Paint has marked as patterned are tested. A hit restores polish
			// texture 1 and reports the finger index through onRemove.
			if (!item.IsPatterned) continue;

			MeshCollider mCollider = m_HandState == NailHandState.Close ? item.ItemMeshCollider_01 : item.ItemMeshCollider_02;
			RaycastHit hit = mCollider.GetColliderHit(screenPos);
			if (hit.collider == null) continue;

			RemoveItemPolish(item);
			if (onRemove != null) onRemove(item.index);
		}
	}

	private void RemoveItemPolish(NailItemTag item)
    {
		if (item.IsPatterned)
		{
			item.IsPatterned = false;
			ZenmeNia.CocoMakeupPaintKit paintKit = GetPaintKit(item.index);
			Texture2D tex = Resources.Load<Texture2D>(NailCategory.Polish.GetTexturePath(1));
			SkinnedMeshRenderer item_renderer = item.GetComponentInChildren<SkinnedMeshRenderer>();
			paintKit.ResetTexture(item_renderer.materials[0], tex);
			Resources.UnloadAsset(tex);
		}
	}

    #region 戒指
	/// <summary>
	/// 戒指
	/// </summary>
	/// <param name="finger_index">手指序号</param>
	/// <param name="texture_index">贴图序号</param>
	public void SetRing(int finger_index, int texture_index)
	{
		// Right-hand indices are offset by 5, so finger 3 creates ring tags 3 and 8. Each tag is
		// placed under its ring root, and any existing ring on those indices is replaced.
		int leftIndex = finger_index;
		int rightIndex = finger_index + 5;
		Transform leftRoot = m_ColliderControl.GetRingRoot(leftIndex);		
		Transform rightRoot = m_ColliderControl.GetRingRoot(rightIndex);
		NailItemTag leftItem = NailItemTag.CreateItemTag(NailCategory.Ring, leftIndex, texture_index, leftRoot);
		NailItemTag rightItem = NailItemTag.CreateItemTag(NailCategory.Ring, rightIndex, texture_index, rightRoot);
		AddItem(leftItem);
		AddItem(rightItem);
		m_RoleControl.SetModified(true);
	}

	/// <summary>
	/// 删除戒指
	/// </summary>
	/// <param name="finger_index">手指序号</param>
	public void RemoveRing(int finger_index)
	{
		RemoveItem(NailCategory.Ring, finger_index);
		RemoveItem(NailCategory.Ring, finger_index + 5);
	}
	#endregion

	//设置手型
	public void SetShape(int finger_index, int texture_index, bool copyMat = true)
	{
		NailItemTag item = NailItemTag.CreateItemTag(NailCategory.Shape, finger_index, texture_index, transform);
		if (copyMat)
		{
			// The old shape's materials and patterned flag are copied before AddItem, because
			// AddItem destroys the old tag.
			NailItemTag old = GetItem(NailCategory.Shape, finger_index);
			if (old != null)
			{
				item.IsPatterned = old.IsPatterned;
				item.GetComponentInChildren<SkinnedMeshRenderer>().materials = old.GetComponentInChildren<SkinnedMeshRenderer>().materials;
			}
		}
		// Binds the new nail mesh to the character's skeleton so that it follows the hand.
		m_RoleControl.role.Dress.RebindModelBone(item.gameObject);

		AddItem(item);
		m_RoleControl.SetModified(true);
	}

	//添加手饰
	public void SetAccessory(int finger_index, int texture_index)
	{
		// Adding the bracelet replaces any bracelet already on that index.
		NailItemTag item = NailItemTag.CreateItemTag(NailCategory.Bracelets, finger_index, texture_index, transform);
		AddItem(item);
		m_RoleControl.role.Dress.RebindModelBone(item.gameObject);
		m_RoleControl.SetModified(true);
	}
}
