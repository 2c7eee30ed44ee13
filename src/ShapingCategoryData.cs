/*
 * Holds a shaping category with its normal icon, selected icon and item prefab paths.
 */
using UnityEngine;

/// <summary>
/// 捏脸类别数据
/// </summary>
public class ShapingCategoryData
{
    public ShapingCategory Category;
    public string m_IconNormalPath;
    public string m_IconSelectedPath;
    public string m_ItemPrefabsPath;
}
