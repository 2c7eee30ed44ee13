/*
 * Four segments, 0 to 3, in the same tier order as GYMLevel.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public enum GYMSegment
    {
        Segment_Beginner,
        Segment_Advanced,
        Segment_Por,
        Segment_Champ,
    }
}
