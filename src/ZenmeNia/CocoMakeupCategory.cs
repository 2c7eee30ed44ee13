/*
 * Makeup categories numbered from None at 0 to Grease at 11; ICocoMakeupData looks up category
 * data and items by this value.
 */
namespace ZenmeNia
{
    public enum CocoMakeupCategory
    {
        None,
        Eyebrow,
        Eyecolor,
        Eyelash,
        Eyeline,
        Eyeshadow,
        Lipgloss,
        Lipstick,
        Cheek,
        Painting,
        ForeheadPainting,
        Grease,
    }
}
