/*
 * Signals that carry the makeup category or item button that was clicked or began dragging.
 */
using UnityEngine;
using strange.extensions.signal.impl;

using ZenmeNia;

namespace Game
{
    public class MakeupCategoryClickSignal : Signal<MakeupCategoryButton> { }
    public class MakeupItemDragStartSignal : Signal<MakeupItemButton> { }
    public class MakeupItemClickSignal : Signal<MakeupItemButton> { }
}
