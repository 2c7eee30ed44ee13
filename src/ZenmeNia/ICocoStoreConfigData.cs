/*
 * Maps store IDs to store key strings, lists all keys, and groups IDs into slots.
 */
using System.Collections.Generic;
using Game;

namespace ZenmeNia
{
    public interface ICocoStoreConfigData
    {
        string GetStoreKey(CocoStoreID ID);

        List<string> GetStoreKeyList();

        Dictionary<CocoStoreID, List<CocoStoreID>> GetSlot();
    }
}
