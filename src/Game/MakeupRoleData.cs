using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The role's makeup record for a visit: the item index chosen per category, -1 before anything
    /// is chosen. The scene clears it on entry, as it clears the face.
    /// </summary>
    public class MakeupRoleData
    {
        public static readonly MakeupRoleData Instance = new MakeupRoleData();

        private readonly Dictionary<CocoMakeupCategory, int> m_Indexes = new Dictionary<CocoMakeupCategory, int>();

        public int GetTextureIndex(CocoMakeupCategory category)
        {
            int index;
            return m_Indexes.TryGetValue(category, out index) ? index : -1;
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
            m_Indexes[category] = index;
        }

        public void Clear()
        {
            m_Indexes.Clear();
        }
    }
}
