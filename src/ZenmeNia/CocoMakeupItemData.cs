namespace ZenmeNia
{
    /// <summary>One makeup item: its index in its category, its icon and its texture.</summary>
    public class CocoMakeupItemData
    {
        public CocoMakeupCategory Category;
        public int m_Index;
        public string[] m_IconPaths;
        public string m_TexturePath;
    }
}
