// Stand-in for the TabTale PSDK billing plug-in (in-app purchases; not the plug-in).
namespace TabTale.Plugins.Billing
{
    /// <summary>Buys a product: the answer is "not paid" unless a test set PayNext.</summary>
    public static class Billing
    {
        /// <summary>Test-only: the next Purchase reports the product paid (then it is cleared).</summary>
        public static bool PayNext;

        public static bool Purchase(string productId)
        {
            bool paid = PayNext;
            PayNext = false;
            UnityEngine.Debug.Log("[billing] purchase " + productId + (paid ? ": paid" : ": not paid"));
            return paid;
        }
    }
}
