using Game;

namespace ZenmeNia
{
    /// <summary>What locks one item: its id (the key it is saved under once unlocked), the lock
    /// type, the store product that also unlocks it, and its analytics key.</summary>
    public class CocoLockableItemData
    {
        public string itemId;
        public CocoStoreID storeProductId;
        public int price;
        public CocoLockType lockType;
        public string flurryKey;
    }
}
