/*
 * Lock kinds; Non is 0 and so the default value.
 */
namespace ZenmeNia
{
    public enum CocoLockType
    {
        Non,
        RV,
        IAP,
        Gold,
        Level,
    }
}
