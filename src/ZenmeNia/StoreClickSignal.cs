using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>Carries the store action a popup's button asked for (e.g. "Close").</summary>
    public class StoreClickSignal : Signal<string>
    {
    }
}
