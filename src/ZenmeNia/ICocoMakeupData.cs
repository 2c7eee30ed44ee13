/*
 * Makeup data source: list every category, fetch one category's data or its item list by
 * CocoMakeupCategory, and map paint layers to material property strings.
 */
using System.Collections.Generic;

namespace ZenmeNia
{
    public interface ICocoMakeupData
    {
        List<CocoMakeupCategoryData> GetCategoryList();

        CocoMakeupCategoryData GetCategoryData(CocoMakeupCategory pCategory);

        List<CocoMakeupItemData> GetItemList(CocoMakeupCategory pCategory);

        string GetMaterialProperty(CocoMakeupPaintLayer layer);
    }
}
