using TabTale.Plugins.Billing;
using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// What the player owns. A purchase asks the billing plug-in; a paid product is saved in
    /// PlayerPrefs and CocoStoreUpdateStateSignal is dispatched. FullVersion owns everything.
    /// </summary>
    public class CocoStoreControl
    {
        [Inject]
        public CocoStoreUpdateStateSignal UpdateStateSignal { get; set; }

        private static string Key(CocoStoreID id)
        {
            return "CocoStore.Purchased." + id;
        }

        public bool IsPurchased(CocoStoreID id)
        {
            return PlayerPrefs.GetInt(Key(id), 0) == 1 || (id != CocoStoreID.FullVersion && PlayerPrefs.GetInt(Key(CocoStoreID.FullVersion), 0) == 1);
        }

        /// <summary>Asks the billing plug-in for the product; true when it is now owned.</summary>
        public bool Purchase(CocoStoreID id)
        {
            if (IsPurchased(id))
            {
                return true;
            }
            if (!Billing.Purchase(id.ToString()))
            {
                return false;
            }
            PlayerPrefs.SetInt(Key(id), 1);
            PlayerPrefs.Save();
            UpdateStateSignal.Dispatch();
            return true;
        }
    }
}
