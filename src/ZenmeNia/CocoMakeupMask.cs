using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Stretched over the whole canvas; its alpha scales every stamp, so paint (and erasing) stays
    /// out where the mask is clear.
    /// </summary>
    public class CocoMakeupMask
    {
        internal readonly CocoMakeupPixels Pixels;

        public CocoMakeupMask(Texture2D texture)
        {
            Pixels = new CocoMakeupPixels(texture);
        }
    }
}
