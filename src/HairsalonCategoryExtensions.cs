/*
 * Supplies per-category settings for the hair salon UI lists: grid layout (shared padding and
 * spacing, with cell size set by category), button prefab name, item count and display order.
 * Categories not handled here get defaults: no cell size, an empty prefab name, zero items or a
 * null order.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public static class HairsalonCategoryExtensions
{
	public static GridInfo GetGridInfo(this HairsalonCategory category)
	{
		GridInfo gi = new GridInfo();
		gi.padding = new UnityEngine.RectOffset(0, 0, 10, 10);
		gi.spacing = new Vector2(0f, 20);
		switch (category)
		{
			case HairsalonCategory.HairColor:
				gi.cellSize = new Vector2(86f, 126f); break;
			case HairsalonCategory.HairColorAuto:
				gi.cellSize = new Vector2(86f, 126f); break;
			case HairsalonCategory.HairDress:
				gi.cellSize = new Vector2(146f, 160f); break;
		}

		return gi;
	}

	public static string GetPrefabsName(this HairsalonCategory category)
	{
		switch (category)
		{
			case HairsalonCategory.HairColor:
				return "hair_button_color";
			case HairsalonCategory.HairDress:
				return "hair_button_dress";
		}
		return string.Empty;
	}

	/// <summary>
	/// 获取商品数量
	/// </summary>
	/// <returns>The item count.</returns>
	public static int GetItemCount(this HairsalonCategory category)
	{
		switch (category)
		{
			case HairsalonCategory.HairColor:
				return 21;
			case HairsalonCategory.HairDress:
				// GetRandomHairID uses this count, so hair IDs run from 1 to 9.
				return 9;
			default:
				return 0;
		}
	}

	public static int[] GetSortArray(this HairsalonCategory category)
	{
		if (category == HairsalonCategory.HairColor)
		{
			// A permutation of 1 to 21, the same range GetChangeColorByIndex accepts; each colour
			// appears exactly once.
			return new int[] { 6, 11, 17, 18, 1, 2, 3, 4, 5, 7, 8, 9, 10, 12, 13, 14, 15, 16, 21, 20, 19 };
		}
		return null;
	}
}
