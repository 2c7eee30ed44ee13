using UnityEngine;

/// <summary>
/// Short LeanTween calls for moving, turning and scaling a game object; each returns the tween.
/// </summary>
public static class CCAction
{
    public static LTDescr Move(GameObject target, Vector3 to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.move(target, to, time).setEase(ease);
    }

    public static LTDescr MoveLocal(GameObject target, Vector3 to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.moveLocal(target, to, time).setEase(ease);
    }

    public static LTDescr MoveLocalX(GameObject target, float to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.moveLocalX(target, to, time).setEase(ease);
    }

    public static LTDescr MoveLocalY(GameObject target, float to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.moveLocalY(target, to, time).setEase(ease);
    }

    /// <summary>Turns to the given world euler angles.</summary>
    public static LTDescr RotateTo(GameObject target, Vector3 to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.rotate(target, to, time).setEase(ease);
    }

    /// <summary>Turns the world x angle only, keeping y and z.</summary>
    public static LTDescr RotateToX(GameObject target, float to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        Vector3 angles = target.transform.eulerAngles;
        angles.x = to;
        return RotateTo(target, angles, time, ease);
    }

    public static LTDescr ScaleTo(GameObject target, Vector3 to, float time, LeanTweenType ease = LeanTweenType.linear)
    {
        return LeanTween.scale(target, to, time).setEase(ease);
    }

    /// <summary>Cancels every tween running on the object.</summary>
    public static void Stop(GameObject target)
    {
        LeanTween.cancel(target);
    }
}
