using UnityEngine;

/// <summary>
/// Sets or shifts one axis of a transform's position; callable as CCPosition.SetLocal_X(t, x) or
/// t.SetLocal_X(x).
/// </summary>
public static class CCPosition
{
    public static void SetLocal_X(this Transform transform, float x)
    {
        Vector3 p = transform.localPosition;
        p.x = x;
        transform.localPosition = p;
    }

    public static void SetLocal_Y(this Transform transform, float y)
    {
        Vector3 p = transform.localPosition;
        p.y = y;
        transform.localPosition = p;
    }

    /// <summary>Sets the world y.</summary>
    public static void Set_Y(this Transform transform, float y)
    {
        Vector3 p = transform.position;
        p.y = y;
        transform.position = p;
    }

    public static void AddLocal_X(this Transform transform, float x)
    {
        transform.localPosition += new Vector3(x, 0f, 0f);
    }

    public static void AddLocal(this Transform transform, Vector3 offset)
    {
        transform.localPosition += offset;
    }
}
