/*
 * Two tween modes; FromTo is 0 and so the default value.
 */
namespace DentedPixel.LTEditor
{
    public enum LeanTweenBetween
    {
        FromTo,
        To,
    }
}
