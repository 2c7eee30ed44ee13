/*
 * A catalogue of what the shaping screen shows. ShapingData fills three tables lazily on first
 * request. The first holds the seven category tabs with icon and prefab paths. The second holds
 * the Eye, Face, Mouth, Nose and Skin options as ShapingItemData. The third holds the Eyebrow and
 * Eyecolor options as CocoMakeupItemData with texture paths. Resource paths are formatted from the
 * 1-based list position padded to three digits. ShapingItemButton reads m_Index and Category from
 * ShapingItemData to name, price and lock each option.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenmeNia;
using Game;

public class ShapingItemData
{
	/// <summary>
	/// Eye and Mouth store this reversed against list order; the other categories store the list
	/// position.
	/// </summary>
	public int m_Index;
	public ShapingCategory Category;
	public string[] m_IconPaths;

	/// <summary>
	/// InitItemData does not fill this in.
	/// </summary>
	public string m_TexturePath;
}

public class ShapingData
{
	List<ShapingCategoryData> m_ShapingCategoryList;
	/// <summary>
	/// Keyed by category. It holds no Eyebrow or Eyecolor entry; those live in m_MakeupItemDatas.
	/// </summary>
	Dictionary<ShapingCategory, List<ShapingItemData>> m_ShapingItemDatas;

	Dictionary<ZenmeNia.CocoMakeupCategory, List<ZenmeNia.CocoMakeupItemData>> m_MakeupItemDatas;

	/// <summary>
	/// Builds the list on the first call and returns the same instance afterwards, so every caller
	/// shares it and can alter it.
	/// </summary>
	public List<ShapingCategoryData> GetCategoryList()
	{
		if (m_ShapingCategoryList == null)
			InitCategoryData();

		return m_ShapingCategoryList;
	}

	/// <summary>
	/// Walks the list that GetCategoryList builds and returns the first entry with the given
	/// category, or null if none matches.
	/// </summary>
	public ShapingCategoryData GetCategoryData(ShapingCategory pCategory)
	{
		foreach (ShapingCategoryData category in m_ShapingCategoryList) {
			if (category.Category == pCategory)
				return category;
		}

		return null;
	}

	/// <summary>
	/// Eyebrow and Eyecolor get null here because InitItemData adds no list for them;
	/// GetMakeupItemList serves those two.
	/// </summary>
	public List<ShapingItemData> GetItemList(ShapingCategory pCategory)
	{
		if (m_ShapingItemDatas == null)
			InitItemData();

		if (m_ShapingItemDatas.ContainsKey(pCategory))
			return m_ShapingItemDatas[pCategory];

		return null;
	}

	// ---------------------------------------------------------

	void InitCategoryData(){
		// Called only while the list is null, so the categories are added once.
		if(m_ShapingCategoryList == null)
			m_ShapingCategoryList = new List<ShapingCategoryData>();

		ShapingCategoryData eyebrow = new ShapingCategoryData();
		eyebrow.Category = ShapingCategory.Eyebrow;
        eyebrow.m_IconNormalPath = "Sprite/Category/icon_eyebrows";
		eyebrow.m_IconSelectedPath = "Sprite/Category/icon_eyebrows_xz";
		eyebrow.m_ItemPrefabsPath = "prefabs/Makeup_Item_Eyebrow";

		ShapingCategoryData eyecolor = new ShapingCategoryData();
		eyecolor.Category = ShapingCategory.Eyecolor;
        eyecolor.m_IconNormalPath = "Sprite/Category/icon_coloreye";
		eyecolor.m_IconSelectedPath = "Sprite/Category/icon_coloreye_xz";
		eyecolor.m_ItemPrefabsPath = "prefabs/Makeup_Item_EyeColor";

		ShapingCategoryData eye = new ShapingCategoryData();
		eye.Category = ShapingCategory.Eye;
        eye.m_IconNormalPath = "Sprite/Category/icon_eye";
        eye.m_IconSelectedPath = "Sprite/Category/icon_eye_xz";
        eye.m_ItemPrefabsPath = "perfabs/Shaping_Item";

		ShapingCategoryData face = new ShapingCategoryData();
		face.Category = ShapingCategory.Face;
        face.m_IconNormalPath = "Sprite/Category/icon_faceshapes";
		face.m_IconSelectedPath = "Sprite/Category/icon_faceshapes_xz";
		face.m_ItemPrefabsPath = "perfabs/Shaping_Item";
		
		ShapingCategoryData mouth = new ShapingCategoryData();
		mouth.Category = ShapingCategory.Mouth;
        mouth.m_IconNormalPath = "Sprite/Category/icon_mouth";
		mouth.m_IconSelectedPath = "Sprite/Category/icon_mouth_xz";
		mouth.m_ItemPrefabsPath = "perfabs/Shaping_Item";

		ShapingCategoryData nose = new ShapingCategoryData();
		nose.Category = ShapingCategory.Nose;
        nose.m_IconNormalPath = "Sprite/Category/icon_nose";
		nose.m_IconSelectedPath = "Sprite/Category/icon_nose_xz";
		nose.m_ItemPrefabsPath = "perfabs/Shaping_Item";

		ShapingCategoryData skin = new ShapingCategoryData();
		skin.Category = ShapingCategory.Skin;
        skin.m_IconNormalPath = "Sprite/Category/icon_skin";
		skin.m_IconSelectedPath = "Sprite/Category/icon_skin_xz";
		skin.m_ItemPrefabsPath = "perfabs/Shaping_Item";
		
		// Insertion order sets the order GetCategoryList returns: eyebrow, eye color, eye, face,
		// mouth, nose, skin.
		m_ShapingCategoryList.Add(eyebrow);
		m_ShapingCategoryList.Add(eyecolor);
		m_ShapingCategoryList.Add(eye);
		m_ShapingCategoryList.Add(face);
		m_ShapingCategoryList.Add(mouth);
		m_ShapingCategoryList.Add(nose);
		m_ShapingCategoryList.Add(skin);
	}

	void InitItemData(){
		if(m_ShapingItemDatas == null)
			m_ShapingItemDatas = new Dictionary<ShapingCategory, List<ShapingItemData>>();

		// eye
		List<ShapingItemData> eyeItems = new List<ShapingItemData>();
		ShapingItemData itemData = new ShapingItemData();
        // Six eye options. List position i gets icon eye_(i+1) and m_Index 5 - i, so position 0
        // shows eye_001 with index 5 and position 5 shows eye_006 with index 0.
        for (int i = 0; i < 6; ++i) {
			itemData = new ShapingItemData();
			itemData.m_Index = 5 - i;
            itemData.Category = ShapingCategory.Eye;
            string fullNumber = string.Format("Sprite/eye/eye_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };
			eyeItems.Add(itemData);
		}
		// Dictionary.Add throws on a duplicate key; that cannot happen here because this method
		// runs only while the dictionary is null.
		m_ShapingItemDatas.Add(ShapingCategory.Eye, eyeItems);
		
		// face
		List<ShapingItemData> faceItems = new List<ShapingItemData>();
        for (int i = 0; i < 6; ++i) {
			itemData = new ShapingItemData();
			itemData.m_Index = i;
			itemData.Category = ShapingCategory.Face;
            string fullNumber = string.Format("Sprite/face/face_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };
            faceItems.Add(itemData);
		}
		m_ShapingItemDatas.Add(ShapingCategory.Face, faceItems);
		
		// mouth
		List<ShapingItemData> mouthItems = new List<ShapingItemData>();
        // Reversed like the eye list: mouth_001 carries index 5.
        for (int i = 0; i < 6; ++i) {
			itemData = new ShapingItemData();
			itemData.m_Index = 5 - i;
			itemData.Category = ShapingCategory.Mouth;
            string fullNumber = string.Format("Sprite/mouth/mouth_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };
			mouthItems.Add(itemData);
		}
		m_ShapingItemDatas.Add(ShapingCategory.Mouth, mouthItems);
		
		// nose
		List<ShapingItemData> noseItems = new List<ShapingItemData>();
        for (int i = 0; i < 6; ++i) {
			itemData = new ShapingItemData();
			itemData.m_Index = i;
			itemData.Category = ShapingCategory.Nose;
            string fullNumber = string.Format("Sprite/nose/nose_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[]{ fullNumber };
			noseItems.Add(itemData);
		}
		m_ShapingItemDatas.Add(ShapingCategory.Nose, noseItems);


		// skin
		List<ShapingItemData> skinItems = new List<ShapingItemData>();
        // Eight skin options, indexed 0 to 7 in list order.
        for (int i = 0; i < 8; ++i) {
			itemData = new ShapingItemData();
			itemData.m_Index = i;
			itemData.Category = ShapingCategory.Skin;
            string fullNumber = string.Format("Sprite/skin/skin_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };
            skinItems.Add (itemData);
		}
		m_ShapingItemDatas.Add(ShapingCategory.Skin, skinItems);
	}

	// --------------------------------- makeup items

	public List<ZenmeNia.CocoMakeupItemData> GetMakeupItemList(ShapingCategory pCategory)
	{
		if (m_MakeupItemDatas == null)
			InitMakeupItemData();

		// Any category other than Eyebrow falls back to Eyecolor, so asking for Eye or Skin also
		// returns the eye color list.
		ZenmeNia.CocoMakeupCategory category = ZenmeNia.CocoMakeupCategory.Eyecolor;
		if (pCategory == ShapingCategory.Eyebrow)
			category = ZenmeNia.CocoMakeupCategory.Eyebrow;

		if (m_MakeupItemDatas.ContainsKey(category))
			return m_MakeupItemDatas[category];

		return null;
	}

	void InitMakeupItemData()
	{
		if (m_MakeupItemDatas == null)
			m_MakeupItemDatas = new Dictionary<ZenmeNia.CocoMakeupCategory, List<ZenmeNia.CocoMakeupItemData>>();

		// Eyebrow
		List<ZenmeNia.CocoMakeupItemData> eyebrowItems = new List<ZenmeNia.CocoMakeupItemData>();
		ZenmeNia.CocoMakeupItemData itemData = new ZenmeNia.CocoMakeupItemData();

		// Sixteen eyebrows: index 0 to 15, with icon and texture numbered 001 to 016.
		for (int i = 0; i < 16; ++i) {
			itemData = new ZenmeNia.CocoMakeupItemData();
			itemData.m_Index = i;
			itemData.Category = ZenmeNia.CocoMakeupCategory.Eyebrow;
            string fullNumber = string.Format ("Sprite/eyebrow/eyebrow_{0:D3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };

            // Lowercase d3 pads the same way as D3: i = 8 gives eyebrow_009.
            string resourceNumber = string.Format ("texture/eyebrow/eyebrow_{0:d3}", 1 + i);
            itemData.m_TexturePath = resourceNumber;

            eyebrowItems.Add(itemData);
		}
		m_MakeupItemDatas.Add(ZenmeNia.CocoMakeupCategory.Eyebrow, eyebrowItems);

		// Eyecolor
		List<ZenmeNia.CocoMakeupItemData> eyecolorItems = new List<ZenmeNia.CocoMakeupItemData>();
		// Twelve eye colors; icons come from the coloreye set and textures from texture/eye.
		for (int i = 0; i < 12; ++i) {
			itemData = new ZenmeNia.CocoMakeupItemData();
			itemData.m_Index = i;
			itemData.Category = ZenmeNia.CocoMakeupCategory.Eyecolor;
            string fullNumber = string.Format ("Sprite/eyecolor/coloreye_{0:d3}", 1 + i);
            itemData.m_IconPaths = new string[] { fullNumber };

            string resourceNumber = string.Format ("texture/eye/eye_{0:d3}", 1 + i);
            itemData.m_TexturePath = resourceNumber;
            eyecolorItems.Add(itemData);
		}
		m_MakeupItemDatas.Add(ZenmeNia.CocoMakeupCategory.Eyecolor, eyecolorItems);
	}

	/// <summary>
	/// Returns the same layout for every category: 25 padding top and bottom, 168 by 160 cells and
	/// 10 between rows.
	/// </summary>
	public static GridInfo GetGridInfo(ShapingCategory category)
	{
		GridInfo gridInfo = new GridInfo();
		gridInfo.padding = new RectOffset(0, 0, 25, 25);
		gridInfo.cellSize = new Vector2(168f, 160f);
		gridInfo.spacing = new Vector2(0, 10);

		return gridInfo;
	}
}
