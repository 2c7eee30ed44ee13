// Stand-in for the FingerGestures library's recognisers: reads UnityEngine.Input each frame and raises gestures.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    // A finger (or the two-finger gap/centre) must move this many pixels before a drag/pinch starts.
    public const float MoveThreshold = 5f;
    // A release within this time that never passed the threshold is a tap.
    public const float TapMaxDuration = 0.5f;

    public static event Action<FingerDownEvent> OnFingerDown;
    public static event Action<FingerUpEvent> OnFingerUp;
    public static event Action<DragGesture> OnDrag;
    public static event Action<DragGesture> OnTwoFingerDrag;
    public static event Action<PinchGesture> OnPinch;
    public static event Action<TapGesture> OnTap;

    static Dictionary<int, Vector2> s_Fingers = new Dictionary<int, Vector2>();

    // one finger: drag or tap
    static bool s_Single, s_Dragging;
    static Vector2 s_Start, s_Last;
    static float s_StartTime;

    // two fingers: pinch and two-finger drag
    static bool s_Two, s_Pinching, s_TwoDragging;
    static float s_StartGap, s_LastGap;
    static Vector2 s_StartMid, s_LastMid;

    static FingerGestures()
    {
        EngineLoop.BeforeUpdate += Update;
    }

    static Dictionary<int, Vector2> ReadFingers()
    {
        Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    fingers[t.fingerId] = t.position;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            fingers[0] = Input.mousePosition;
        }
        return fingers;
    }

    static void Update()
    {
        Dictionary<int, Vector2> previous = s_Fingers;
        s_Fingers = ReadFingers();
        float now = Time.time;

        foreach (KeyValuePair<int, Vector2> f in s_Fingers)
        {
            if (previous.ContainsKey(f.Key))
                continue;
            // The events raised here are empty, unlike the library's finger events, which carry
            // the finger and its position.
            if (OnFingerDown != null)
                OnFingerDown(new FingerDownEvent());
        }

        UpdateSingle(previous.Count, now);
        UpdateTwo();

        foreach (KeyValuePair<int, Vector2> f in previous)
        {
            if (s_Fingers.ContainsKey(f.Key))
                continue;
            if (OnFingerUp != null)
                OnFingerUp(new FingerUpEvent());
        }
    }

    static void UpdateSingle(int previousCount, float now)
    {
        int count = s_Fingers.Count;
        if (count == 1 && previousCount == 0)
        {
            s_Single = true;
            s_Dragging = false;
            s_Start = s_Last = First(s_Fingers);
            s_StartTime = now;
            return;
        }
        if (!s_Single)
            return;
        if (count == 1)
        {
            Vector2 p = First(s_Fingers);
            if (!s_Dragging && (p - s_Start).magnitude >= MoveThreshold)
            {
                s_Dragging = true;
                RaiseDrag(OnDrag, ContinuousGesturePhase.Started, p, p - s_Start);
            }
            else if (s_Dragging && p != s_Last)
            {
                RaiseDrag(OnDrag, ContinuousGesturePhase.Updated, p, p - s_Last);
            }
            s_Last = p;
            return;
        }
        // released (count 0) or a second finger came (count 2+): the one-finger gesture ends
        s_Single = false;
        if (s_Dragging)
            RaiseDrag(OnDrag, ContinuousGesturePhase.Finished, s_Last, Vector2.zero);
        else if (count == 0 && now - s_StartTime <= TapMaxDuration && OnTap != null)
            OnTap(new TapGesture { Position = s_Last });
        s_Dragging = false;
    }

    static void UpdateTwo()
    {
        if (s_Fingers.Count != 2)
        {
            if (s_Two && s_Pinching && OnPinch != null)
                OnPinch(new PinchGesture { Phase = ContinuousGesturePhase.Finished });
            if (s_Two && s_TwoDragging)
                RaiseDrag(OnTwoFingerDrag, ContinuousGesturePhase.Finished, s_LastMid, Vector2.zero);
            s_Two = s_Pinching = s_TwoDragging = false;
            return;
        }
        List<Vector2> p = new List<Vector2>(s_Fingers.Values);
        float gap = (p[0] - p[1]).magnitude;
        Vector2 mid = (p[0] + p[1]) * 0.5f;
        if (!s_Two)
        {
            s_Two = true;
            s_StartGap = s_LastGap = gap;
            s_StartMid = s_LastMid = mid;
            return;
        }

        if (!s_Pinching && Mathf.Abs(gap - s_StartGap) >= MoveThreshold)
        {
            s_Pinching = true;
            if (OnPinch != null)
                OnPinch(new PinchGesture { Phase = ContinuousGesturePhase.Started, Delta = gap - s_StartGap });
            s_LastGap = gap;
        }
        else if (s_Pinching && gap != s_LastGap)
        {
            if (OnPinch != null)
                OnPinch(new PinchGesture { Phase = ContinuousGesturePhase.Updated, Delta = gap - s_LastGap });
            s_LastGap = gap;
        }

        if (!s_TwoDragging && (mid - s_StartMid).magnitude >= MoveThreshold)
        {
            s_TwoDragging = true;
            RaiseDrag(OnTwoFingerDrag, ContinuousGesturePhase.Started, mid, mid - s_StartMid);
            s_LastMid = mid;
        }
        else if (s_TwoDragging && mid != s_LastMid)
        {
            RaiseDrag(OnTwoFingerDrag, ContinuousGesturePhase.Updated, mid, mid - s_LastMid);
            s_LastMid = mid;
        }
    }

    static void RaiseDrag(Action<DragGesture> handler, ContinuousGesturePhase phase, Vector2 position, Vector2 delta)
    {
        if (handler != null)
            handler(new DragGesture { Phase = phase, Position = position, DeltaMove = delta });
    }

    static Vector2 First(Dictionary<int, Vector2> fingers)
    {
        foreach (Vector2 v in fingers.Values)
            return v;
        return Vector2.zero;
    }
}
