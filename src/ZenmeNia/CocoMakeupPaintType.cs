/*
 * Two paint approaches; ChangeTexture is 0 and so the default.
 */
namespace ZenmeNia
{
    public enum CocoMakeupPaintType
    {
        ChangeTexture,
        PaintTexture,
    }
}
