using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The role's makeup record: the item index chosen per category, kept in PlayerPrefs. Index 0
    /// stands for a cleared category and is what a category reads before anything is chosen.
    /// </summary>
    public class MakeupRoleData
    {
        public static readonly MakeupRoleData Instance = new MakeupRoleData();

        public int GetTextureIndex(CocoMakeupCategory category)
        {
            return PlayerPrefs.GetInt("makeup_" + category, 0);
        }

        public bool ContainsData(CocoMakeupItemData data)
        {
            return GetTextureIndex(data.Category) == data.m_Index;
        }

        public void SetData(CocoMakeupItemData data)
        {
            SetData(data.Category, data.m_Index);
        }

        public void SetData(CocoMakeupCategory category, int index)
        {
            PlayerPrefs.SetInt("makeup_" + category, index);
        }
    }
}
