/*
 * Three store platforms; iOS is 0 and so the default.
 */
namespace ZenmeNia
{
    public enum MultiPlatformType
    {
        iOS,
        GooglePlay,
        Amazon,
    }
}
