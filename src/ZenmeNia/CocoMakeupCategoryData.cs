namespace ZenmeNia
{
    /// <summary>
    /// One makeup category: its tab icon, the prefab of its item buttons and how its items reach
    /// the face.
    /// </summary>
    public class CocoMakeupCategoryData
    {
        public CocoMakeupCategory Category;
        public string m_IconPath;
        public string m_ItemPrefabsPath;
        public CocoMakeupPaintData PaintData = new CocoMakeupPaintData();
    }

    /// <summary>
    /// ChangeTexture puts the item's texture on the layer's material property; PaintTexture paints
    /// it there with a brush of brushSize canvas pixels (brushPath gives its shape).
    /// </summary>
    public class CocoMakeupPaintData
    {
        public CocoMakeupPaintType paintType;
        public CocoMakeupPaintLayer paintLayer;
        public string brushPath;
        public float brushSize;
    }
}
