/*
 * Two mini store open modes; AutoOpenMiniStore is 0 and so the default.
 */
namespace ZenmeNia
{
    public enum CocoMiniStoreOpenType
    {
        AutoOpenMiniStore,
        ItemClickMiniStore,
    }
}
