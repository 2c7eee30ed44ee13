/*
 * None is last at 3, so the default value is Both, not None.
 */
using UnityEngine;

namespace ZenmeNia
{
    public enum DragMoveType
    {
        Both,
        Horizontal,
        Vertical,
        None,
    }
}
