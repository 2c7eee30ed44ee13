using System;
using System.Globalization;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Converts positions between the scene camera, the screen and the UI camera's world, and a few
/// small conversions.
/// </summary>
public static class CCTool
{
    /// <summary>The screen point of a UI object's world position.</summary>
    public static Vector3 GetUIToScreenPos(Vector3 uiWorldPos)
    {
        return CocoMainController.UICamera.WorldToScreenPoint(uiWorldPos);
    }

    /// <summary>The UI world position under a screen point, on the plane of the UI canvas.</summary>
    public static Vector3 GetScreenToUIWorldPos(Vector3 screenPos)
    {
        Camera uiCamera = CocoMainController.UICamera;
        screenPos.z = uiCamera.WorldToScreenPoint(CocoMainController.Canvas_UI.transform.position).z;
        return uiCamera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>The UI world position over a point of the scene (as the main camera shows it).</summary>
    public static Vector3 GetSceneToUIWorldPos(Vector3 sceneWorldPos)
    {
        return GetScreenToUIWorldPos(Camera.main.WorldToScreenPoint(sceneWorldPos));
    }

    public static bool RandomBool
    {
        get { return CCRandom.Bool; }
    }

    public static DateTime StringConverToDateTime(string text)
    {
        return Convert.ToDateTime(text, CultureInfo.InvariantCulture);
    }
}
