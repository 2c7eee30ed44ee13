using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
    public static class CocoSprite
    {
        /// <summary>Shows the sprite at path (under Resources) on image, sized to it when nativeSize.</summary>
        public static void SetSprite(this Image image, string path, bool nativeSize = false)
        {
            if (image == null)
            {
                return;
            }
            image.sprite = Resources.Load<Sprite>(path);
            if (nativeSize)
            {
                image.SetNativeSize();
            }
        }
    }
}
