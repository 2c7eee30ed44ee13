using System.Collections.Generic;
using Game;

namespace ZenmeNia
{
    /// <summary>One node of the dress catalogue: a category (no parent) or an item of a category.</summary>
    public class CocoRoleDressItemHolder
    {
        public string id;
        public CocoRoleDressItemHolder ParentHolder;
        public CocoDressCoverLayer CoverLayer;
        /// <summary>Materials on the item's renderer (a top carries the country flag on 1 and 2).</summary>
        public int MaterialCount = 1;
        /// <summary>For a dress-up list entry: its lock and the catalogue item it puts on.</summary>
        public CocoLockType lockType;
        public CocoRoleDressItemHolder LinkedDressItemHolder;
    }

    /// <summary>
    /// The dress catalogue: categories, their items (id, cover layer, material count) and each role
    /// config's default outfit. Scenes add their own items with AddCategory.
    /// </summary>
    public static class CocoDressCatalog
    {
        static readonly Dictionary<string, CocoRoleDressItemHolder> s_Categories = new Dictionary<string, CocoRoleDressItemHolder>();
        static readonly Dictionary<string, CocoRoleDressItemHolder> s_Items = new Dictionary<string, CocoRoleDressItemHolder>();

        /// <summary>Role config id to the items the role wears when nothing is saved.</summary>
        public static readonly Dictionary<string, string[]> RoleOutfits = new Dictionary<string, string[]>
        {
            { "role_ava", new[] { "hand", "hair_001_001", "top_001", "bottom_001", "shoes_001" } },
        };

        static CocoDressCatalog()
        {
            AddCategory("basic", CocoDressCoverLayer.Base_Hand, 1, "hand");
            AddCategory("hair", CocoDressCoverLayer.Hair, 1, "hair_001_001", "hair_002_001", "hair_003_001", "hair_004_001",
                "hair_005_001", "hair_006_001", "hair_007_001", "hair_008_001", "hair_009_001");
            AddCategory("top", CocoDressCoverLayer.Top, 3, "top_001", "top_002", "top_003", "top_004");
            AddCategory("bottom", CocoDressCoverLayer.Bottom, 1, "bottom_001", "bottom_002", "bottom_003", "bottom_004");
            AddCategory("dress", CocoDressCoverLayer.Top | CocoDressCoverLayer.Bottom, 1, "dress_001", "dress_002", "dress_003", "dress_004");
            AddCategory("shoes", CocoDressCoverLayer.Shoes, 1, "shoes_001", "shoes_002", "shoes_003", "shoes_004");
            AddCategory("accessories", CocoDressCoverLayer.Accessories, 1, "accessories_001", "accessories_002", "accessories_003", "accessories_004");
            AddCategory("gloves", CocoDressCoverLayer.Top_Gloves, 1, "gloves_001");
            AddCategory("towel", CocoDressCoverLayer.Head, 1, "towel_001");
        }

        /// <summary>Adds items (all of one cover layer) to a category, making the category on first use.</summary>
        public static void AddCategory(string category, CocoDressCoverLayer layer, int materialCount, params string[] itemIds)
        {
            CocoRoleDressItemHolder parent;
            if (!s_Categories.TryGetValue(category, out parent))
            {
                parent = new CocoRoleDressItemHolder { id = category };
                s_Categories[category] = parent;
            }
            foreach (string id in itemIds)
            {
                s_Items[id] = new CocoRoleDressItemHolder { id = id, ParentHolder = parent, CoverLayer = layer, MaterialCount = materialCount };
            }
        }

        /// <summary>Null for an id not in the catalogue.</summary>
        public static CocoRoleDressItemHolder GetItem(string id)
        {
            CocoRoleDressItemHolder holder;
            return s_Items.TryGetValue(id, out holder) ? holder : null;
        }
    }
}
