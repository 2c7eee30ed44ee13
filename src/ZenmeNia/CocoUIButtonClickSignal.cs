using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>Carries the clicked button (every CocoUINormalButton dispatches it).</summary>
    public class CocoUIButtonClickSignal : Signal<CocoUINormalButton>
    {
    }
}
