// Stand-in for the LeanTween library's LTDescr, one running tween (not LeanTween; written from the callers).
using System;
using UnityEngine;

public class LTDescr
{
    const float Eps = 1e-4f;

    public int uniqueId;
    public Action onComplete;
    public Action<object> onCompleteObject;
    public object onCompleteParam;

    internal GameObject owner;
    internal bool hasOwner;
    internal bool done;
    internal float time;
    internal Func<Vector4> begin;
    internal Action<Vector4> set;
    internal Vector4 from;
    internal Vector4 to;

    float delay;
    float passed;
    bool started;
    LeanTweenType ease = LeanTweenType.linear;
    bool pingPong;
    int loopCount;      // legs left to run: 0 = just this one, -1 = forever
    int leg;
    Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam = null)
    {
        onCompleteObject = onComplete;
        if (onCompleteParam != null)
        {
            this.onCompleteParam = onCompleteParam;
        }
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    // Called each frame with the current value (the tweened float, or the moved coordinate).
    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }

    // Goes to the end and back; each way counts as one loop. Forever unless a count was set.
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        if (loopCount == 0)
        {
            loopCount = -1;
        }
        return this;
    }

    public LTDescr setLoopCount(int loopCount)
    {
        this.loopCount = loopCount;
        return this;
    }

    // Moves the tween on by dt seconds; true when it has ended (the end value is then set).
    internal bool Advance(float dt)
    {
        passed += dt;
        if (!started)
        {
            if (passed + Eps < delay)
            {
                return false;
            }
            passed = Math.Max(0f, passed - delay);
            started = true;
            from = begin != null ? begin() : to;
        }
        while (passed + Eps >= time)
        {
            if (loopCount == 0 || loopCount == 1 || time <= 0f)
            {
                Show(pingPong && leg % 2 == 1 ? from : to);
                return true;
            }
            passed = Math.Max(0f, passed - time);
            leg++;
            if (loopCount > 0)
            {
                loopCount--;
            }
        }
        float ratio = passed / time;
        if (pingPong && leg % 2 == 1)
        {
            ratio = 1f - ratio;
        }
        Show(from + (to - from) * Ease(ease, ratio));
        return false;
    }

    void Show(Vector4 v)
    {
        if (set != null)
        {
            set(v);
        }
        if (onUpdate != null)
        {
            onUpdate(v.x);
        }
    }

    /// <summary>
    /// Both callbacks run here when both are set, unlike LeanTween, which runs onCompleteObject
    /// only when onComplete is null.
    /// </summary>
    internal void Complete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
        if (onCompleteObject != null)
        {
            onCompleteObject(onCompleteParam);
        }
    }

    // Penner-style easing: maps the time ratio 0..1 to the progress ratio (0 -> 0, 1 -> 1).
    static float Ease(LeanTweenType type, float t)
    {
        const float back = 1.70158f;
        float u = 1f - t;
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - u * u;
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
            case LeanTweenType.easeInCubic:
                return t * t * t;
            case LeanTweenType.easeOutCubic:
                return 1f - u * u * u;
            case LeanTweenType.easeInOutQuart:
                return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u;
            case LeanTweenType.easeInSine:
                return 1f - (float)Math.Cos(t * Math.PI / 2);
            case LeanTweenType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case LeanTweenType.easeInOutSine:
                return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
            case LeanTweenType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case LeanTweenType.easeOutBack:
                return 1f - u * u * ((back + 1f) * u - back);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3)) + 1f;
            case LeanTweenType.easeOutBounce:
                return Bounce(t);
            default:
                return t;
        }
    }

    // A ball dropped at 0 landing on 1 and bouncing three times, each bounce a quarter as high.
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    // Catmull-Rom curve through pts[1] .. pts[n-2] (the ends are control points), at ratio r.
    internal static Vector3 Spline(Vector3[] pts, float r)
    {
        // Each segment takes an equal share of r whatever its length, unlike LeanTween's LTSpline,
        // which by default moves at constant speed along the curve.
        int segments = pts.Length - 3;
        if (segments < 1 || r >= 1f)
        {
            return pts[Math.Max(0, pts.Length - 2)];
        }
        float u = Math.Max(0f, r) * segments;
        int i = Math.Min((int)u, segments - 1);
        float t = u - i;
        Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
            + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
    }
}
