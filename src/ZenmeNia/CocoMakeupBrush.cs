using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A brush stamp: the alpha of its texture, stretched over Size canvas pixels, is the stamp's
    /// strength. Along a stroke, stamps are at most PointMaxSpacing pixels apart (a quarter of the
    /// size until set).
    /// </summary>
    public class CocoMakeupBrush
    {
        internal readonly CocoMakeupPixels Shape;
        internal readonly Color Color;
        private Vector2 m_Spacing;
        private bool m_SpacingSet;

        public Vector2 Size { get; set; }

        public Vector2 PointMaxSpacing
        {
            get { return m_SpacingSet ? m_Spacing : Size * 0.25f; }
            set { m_Spacing = value; m_SpacingSet = true; }
        }

        public CocoMakeupBrush(Texture2D texture)
        {
            // The pixels are copied, so the texture may be unloaded afterwards.
            Shape = new CocoMakeupPixels(texture);
            Size = new Vector2(Shape.Width, Shape.Height);
            Color = Color.white;
        }

        public CocoMakeupBrush(Texture2D texture, Vector2 size, Color color)
        {
            Shape = new CocoMakeupPixels(texture);
            Size = size;
            Color = color;
        }

        public void SetSize(float size)
        {
            Size = new Vector2(size, size);
        }
    }
}
