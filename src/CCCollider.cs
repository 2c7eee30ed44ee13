using UnityEngine;

/// <summary>
/// Hit tests of one collider at a screen point: a ray from the camera (the main camera unless
/// given) through the point, against that collider only. The point defaults to where the finger
/// (first touch, else the mouse) is.
/// </summary>
public static class CCCollider
{
    /// <summary>The hit on the collider (its textureCoord, point, ...); hit.collider is null on a miss.</summary>
    public static RaycastHit GetColliderHit(this Collider collider, Vector3 screenPos)
    {
        return GetColliderHit(Camera.main, collider, screenPos);
    }

    public static RaycastHit GetColliderHit(Camera camera, Collider collider, Vector3 screenPos)
    {
        RaycastHit hit;
        collider.Raycast(camera.ScreenPointToRay(screenPos), out hit, Mathf.Infinity);
        return hit;
    }

    public static bool IsTouchCollider(Camera camera, Collider collider)
    {
        return IsTouchCollider(camera, collider, TouchPosition);
    }

    public static bool IsTouchCollider(Camera camera, Collider collider, Vector3 screenPos)
    {
        return GetColliderHit(camera, collider, screenPos).collider != null;
    }

    public static bool GetHitEnable(Collider collider, Vector3 screenPos)
    {
        return GetColliderHit(collider, screenPos).collider != null;
    }

    static Vector3 TouchPosition
    {
        get { return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition; }
    }
}
