using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>Dispatched when a purchase changes what the store owns.</summary>
    public class CocoStoreUpdateStateSignal : Signal
    {
    }
}
