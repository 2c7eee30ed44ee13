/*
 * Two paint modes; MixOrigin is 0 and so the default.
 */
using UnityEngine;

namespace ZenmeNia
{
    public enum CCPaintMode
    {
        MixOrigin,
        NonMixOrigin,
    }
}
