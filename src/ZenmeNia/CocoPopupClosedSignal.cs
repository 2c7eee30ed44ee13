using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>Carries the key of a popup that closed.</summary>
    public class CocoPopupClosedSignal : Signal<string>
    {
    }
}
