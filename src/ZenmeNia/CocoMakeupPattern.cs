using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// What a stamp paints instead of the brush colour: the texture stretched over the brush
    /// (BrushArea) or over the whole canvas (CanvasArea).
    /// </summary>
    public class CocoMakeupPattern
    {
        public enum FillMode
        {
            BrushArea,
            CanvasArea,
        }

        internal readonly CocoMakeupPixels Pixels;
        internal readonly FillMode Mode;

        public CocoMakeupPattern(Texture2D texture, FillMode mode)
        {
            Pixels = new CocoMakeupPixels(texture);
            Mode = mode;
        }
    }
}
