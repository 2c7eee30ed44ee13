/*
 * Builds the whole catalogue in the constructor. Each Add call appends a category and registers
 * its items, so the category list keeps call order. The lookups then only read these two
 * collections, and GetCategoryList hands out the live list itself. Paths are made from the
 * lower-cased category name and one-based, three-digit item numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The makeup catalogue: the categories in list order, their items (icons under
/// Sprite/makeup/&lt;category&gt;, textures under texture/makeup/&lt;category&gt;; eyebrow and eye colour
/// use the role's own eyebrow and eye textures), and the material property of each paint layer.
/// Eyebrow, eye colour and eyelash swap a texture; the rest paint on the head's two makeup layers.
/// </summary>
public class GameMakeupFaceData : ICocoMakeupData
{
    private readonly List<CocoMakeupCategoryData> m_Categories = new List<CocoMakeupCategoryData>();
    private readonly Dictionary<CocoMakeupCategory, List<CocoMakeupItemData>> m_Items = new Dictionary<CocoMakeupCategory, List<CocoMakeupItemData>>();

    public GameMakeupFaceData()
    {
        // The given format replaces the makeup folder for textures: eyebrow item index 0 gets
        // texture/eyebrow/eyebrow_001.
        Add(CocoMakeupCategory.Eyebrow, 16, CocoMakeupPaintType.ChangeTexture, CocoMakeupPaintLayer.EyeBrow, 0f, "texture/eyebrow/eyebrow_{0:d3}");
        Add(CocoMakeupCategory.Eyecolor, 12, CocoMakeupPaintType.ChangeTexture, CocoMakeupPaintLayer.Eye, 0f, "texture/eye/eye_{0:d3}");
        // A null texture path sends the textures to the default folder,
        // texture/makeup/eyelash/eyelash_001 and on.
        Add(CocoMakeupCategory.Eyelash, 8, CocoMakeupPaintType.ChangeTexture, CocoMakeupPaintLayer.EyeLash, 0f, null);
        // The paint categories split over the head layers: the first five use Head_Layer1,
        // painting and grease use Head_Layer2, and GetMaterialProperty maps each layer to its own
        // material texture.
        Add(CocoMakeupCategory.Eyeline, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer1, 16f, null);
        Add(CocoMakeupCategory.Eyeshadow, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer1, 32f, null);
        Add(CocoMakeupCategory.Lipgloss, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer1, 24f, null);
        Add(CocoMakeupCategory.Lipstick, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer1, 24f, null);
        Add(CocoMakeupCategory.Cheek, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer1, 48f, null);
        Add(CocoMakeupCategory.Painting, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer2, 32f, null);
        Add(CocoMakeupCategory.Grease, 8, CocoMakeupPaintType.PaintTexture, CocoMakeupPaintLayer.Head_Layer2, 48f, null);
    }

    private void Add(CocoMakeupCategory category, int count, CocoMakeupPaintType type, CocoMakeupPaintLayer layer, float brushSize, string texturePath)
    {
        // For example, Lipstick gives the folder name lipstick.
        string folder = category.ToString().ToLower();
        CocoMakeupCategoryData data = new CocoMakeupCategoryData();
        data.Category = category;
        data.m_IconPath = "Sprite/makeup/category/" + folder;
        data.m_ItemPrefabsPath = "UI/button/MakeupItemButton";
        data.PaintData.paintType = type;
        data.PaintData.paintLayer = layer;
        data.PaintData.brushPath = "texture/makeup/brush/" + folder;
        data.PaintData.brushSize = brushSize;
        m_Categories.Add(data);

        List<CocoMakeupItemData> items = new List<CocoMakeupItemData>();
        for (int i = 0; i < count; i++)
        {
            CocoMakeupItemData item = new CocoMakeupItemData();
            item.Category = category;
            item.m_Index = i;
            // The {0} slot appears twice, for the folder and the file name, so Lipstick index 0
            // shows Sprite/makeup/lipstick/lipstick_001.
            item.m_IconPaths = new[] { string.Format("Sprite/makeup/{0}/{0}_{1:d3}", folder, i + 1) };
            // With no texturePath the format becomes texture/makeup/lipstick/lipstick_{0:d3}, so
            // Lipstick index 2 gets texture/makeup/lipstick/lipstick_003; a given texturePath
            // takes the number in its own {0} slot.
            item.m_TexturePath = string.Format(texturePath ?? "texture/makeup/" + folder + "/" + folder + "_{0:d3}", i + 1);
            items.Add(item);
        }
        // Dictionary.Add throws if the same category is added a second time.
        m_Items.Add(category, items);
    }

    public List<CocoMakeupCategoryData> GetCategoryList()
    {
        return m_Categories;
    }

    public CocoMakeupCategoryData GetCategoryData(CocoMakeupCategory pCategory)
    {
        // A linear search over the ten categories; a category never added gives Find's default
        // value.
        return m_Categories.Find(data => data.Category == pCategory);
    }

    public List<CocoMakeupItemData> GetItemList(CocoMakeupCategory pCategory)
    {
        List<CocoMakeupItemData> items;
        // A category never added gives null rather than an empty list, so callers need a null
        // check.
        return m_Items.TryGetValue(pCategory, out items) ? items : null;
    }

    public string GetMaterialProperty(CocoMakeupPaintLayer layer)
    {
        switch (layer)
        {
            case CocoMakeupPaintLayer.Head_Layer1: return "_LayerTex1";
            case CocoMakeupPaintLayer.Head_Layer2: return "_LayerTex2";
            case CocoMakeupPaintLayer.Head_Layer3: return "_LayerTex3";
            // Every other layer, including the EyeBrow, Eye and EyeLash layers used by the
            // texture-swap categories, maps to the main texture.
            default: return "_MainTex";
        }
    }

    /// <summary>The item list's layout: one column of 168x160 cells.</summary>
    public static GridInfo GetGridInfo(CocoMakeupCategory category)
    {
        // The category is not read, so every category gets the same layout: 25 padding at top and
        // bottom and 10 between rows.
        GridInfo info = new GridInfo();
        info.padding = new RectOffset(0, 0, 25, 25);
        info.cellSize = new Vector2(168f, 160f);
        info.spacing = new Vector2(0f, 10f);
        return info;
    }
}
