// Stand-in for the LeanTween library's LeanTween class and LeanTweenType (not LeanTween; written from the callers).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutQuart,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInBack,
    easeOutBack,
    easeOutElastic,
    easeOutBounce
}

// Tweens advance once per frame in EngineLoop.BeforeUpdate, by Time.deltaTime.
public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;
    static int lastId;

    static LTDescr Add(GameObject owner, float time, Func<Vector4> begin, Action<Vector4> set, Vector4 to)
    {
        if (!hooked)
        {
            EngineLoop.BeforeUpdate += Update;
            hooked = true;
        }
        LTDescr d = new LTDescr();
        d.uniqueId = ++lastId;
        d.owner = owner;
        d.hasOwner = (object)owner != null;
        d.time = time;
        d.begin = begin;
        d.set = set;
        d.to = to;
        tweens.Add(d);
        return d;
    }

    static void Update()
    {
        if (tweens.Count == 0)
        {
            return;
        }
        // Callbacks may add or cancel tweens; new ones start advancing on the next frame.
        LTDescr[] now = tweens.ToArray();
        float dt = Time.deltaTime;
        foreach (LTDescr d in now)
        {
            if (d.done)
            {
                continue;
            }
            if (d.hasOwner && d.owner == null)
            {
                d.done = true;
                tweens.Remove(d);
                continue;
            }
            if (d.Advance(dt))
            {
                d.done = true;
                tweens.Remove(d);
                d.Complete();
            }
        }
    }

    static Vector4 V(float x)
    {
        return new Vector4(x, 0f, 0f, 0f);
    }

    // A start angle equal to the current one but within 180 degrees of the target, so angles
    // turn the short way round.
    static Vector3 Near(Vector3 from, Vector3 to)
    {
        return new Vector3(to.x - Delta(from.x, to.x), to.y - Delta(from.y, to.y), to.z - Delta(from.z, to.z));
    }

    static float Delta(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    // ---- scale ----

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, () => rectTrans.localScale, v => rectTrans.localScale = v, to);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => V(t.localScale.x), v =>
        {
            Vector3 s = t.localScale;
            s.x = v.x;
            t.localScale = s;
        }, V(to));
    }

    // ---- move ----

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.position, v => t.position = v, to);
    }

    // On a RectTransform, move works on the anchored position.
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, () => rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v, to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localPosition, v => t.localPosition = v, to);
    }

    // A bezier path: each group of four points is a start, two control points and an end.
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time)
    {
        Transform t = gameObject.transform;
        Vector3[] p = (Vector3[])path.Clone();
        int segments = p.Length / 4;
        return Add(gameObject, time, () => V(0f), v =>
        {
            int i = Mathf.Min((int)(v.x * segments), segments - 1);
            float u = v.x * segments - i, w = 1f - u;
            // Here the second point of each group is the handle near the start and the third is
            // the handle near the end. LeanTween reads each group as point, handle near the end,
            // handle near the start, point.
            t.localPosition = p[4 * i] * (w * w * w) + p[4 * i + 1] * (3f * w * w * u) + p[4 * i + 2] * (3f * w * u * u) + p[4 * i + 3] * (u * u * u);
        }, V(1f));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => V(t.localPosition.x), v =>
        {
            Vector3 p = t.localPosition;
            p.x = v.x;
            t.localPosition = p;
        }, V(to));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => V(t.localPosition.y), v =>
        {
            Vector3 p = t.localPosition;
            p.y = v.x;
            t.localPosition = p;
        }, V(to));
    }

    // The first and last points only steer the curve; the path runs from the second point to
    // the one before last.
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
    {
        Transform t = gameObject.transform;
        Vector3[] pts = (Vector3[])path.Clone();
        return Add(gameObject, time, () => V(0f), v => t.position = LTDescr.Spline(pts, v.x), V(1f));
    }

    public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] path, float time)
    {
        Transform t = gameObject.transform;
        Vector3[] pts = (Vector3[])path.Clone();
        return Add(gameObject, time, () => V(0f), v => t.localPosition = LTDescr.Spline(pts, v.x), V(1f));
    }

    // ---- rotate ----

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Near(t.eulerAngles, to), v => t.eulerAngles = v, to);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => Near(t.localEulerAngles, to), v => t.localEulerAngles = v, to);
    }

    // Turns the world yaw to the given angle, the short way round.
    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => V(to - Delta(t.eulerAngles.y, to)), v =>
        {
            Vector3 e = t.eulerAngles;
            e.y = v.x;
            t.eulerAngles = e;
        }, V(to));
    }

    // Adds the given degrees about a local axis to the rotation the tween starts from.
    public static LTDescr rotateAroundLocal(RectTransform rectTrans, Vector3 axis, float add, float time)
    {
        Quaternion start = Quaternion.identity;
        return Add(rectTrans.gameObject, time, () =>
        {
            start = rectTrans.localRotation;
            return V(0f);
        }, v => rectTrans.localRotation = start * Quaternion.AngleAxis(v.x, axis), V(add));
    }

    // ---- colour ----

    // A GameObject's colour is its renderer's material colour, else its UI graphic's colour.
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        Renderer r = gameObject.GetComponent<Renderer>();
        if (r != null)
        {
            return Add(gameObject, time, () => r.material.color, v => r.material.color = v, to);
        }
        return color(gameObject.GetComponent<Graphic>(), gameObject, to, time);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        return color(rectTrans.GetComponent<Graphic>(), rectTrans.gameObject, to, time);
    }

    static LTDescr color(Graphic g, GameObject owner, Color to, float time)
    {
        if (g == null)
        {
            return Add(owner, time, () => to, v => { }, to);
        }
        return Add(owner, time, () => g.color, v => g.color = v, to);
    }

    // ---- values and calls ----

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, () => V(from), null, V(to));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, null, null, V(0f)).setOnComplete(callback);
    }

    // ---- queries and cancelling ----

    public static bool isTweening(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
        {
            if (!d.done && ReferenceEquals(d.owner, gameObject))
            {
                return true;
            }
        }
        return false;
    }

    // Stops every tween on the object; their onComplete does not run.
    public static void cancel(GameObject gameObject)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(tweens[i].owner, gameObject))
            {
                tweens[i].done = true;
                tweens.RemoveAt(i);
            }
        }
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].uniqueId == uniqueId && ReferenceEquals(tweens[i].owner, gameObject))
            {
                tweens[i].done = true;
                tweens.RemoveAt(i);
            }
        }
    }
}
