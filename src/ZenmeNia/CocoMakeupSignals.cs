using UnityEngine;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
    /// <summary>A dragged makeup item is at this screen position.</summary>
    public class CocoMakeupPaintSignal : Signal<Vector2> { }

    /// <summary>The drag of an item of this category ended.</summary>
    public class CocoMakeupPaintEndSignal : Signal<CocoMakeupCategory> { }

    /// <summary>Take this category off the face.</summary>
    public class CocoMakeupClearSignal : Signal<CocoMakeupCategory> { }
}
