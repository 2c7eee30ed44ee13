// Stand-in for the FingerGestures library: the gesture and finger event types the game reads.
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Finished,
}

public class DragGesture
{
    public ContinuousGesturePhase Phase;
    public Vector2 Position;
    // Move since the previous event of this drag (for Started: since the finger went down).
    public Vector2 DeltaMove;
}

public class PinchGesture
{
    public ContinuousGesturePhase Phase;
    // Change of the distance between the two fingers since the previous event, in pixels;
    // positive when the fingers move apart.
    public float Delta;
}

public class TapGesture
{
    public Vector2 Position;
}

public class FingerDownEvent
{
}

public class FingerUpEvent
{
}
