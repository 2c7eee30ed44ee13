using System;
using UnityEngine;

/// <summary>
/// Small extension methods the game calls on engine types, strings and arrays.
/// </summary>
public static class CCExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    /// <summary>Finds the transform of that name here or anywhere below, depth first.</summary>
    public static Transform FindNode(this Transform transform, string name)
    {
        if (transform.name == name)
            return transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform found = transform.GetChild(i).FindNode(name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>Destroys every child (at the end of the frame, as Object.Destroy does).</summary>
    public static void RemoveAllChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
            UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
    }

    public static void SetSelfAndChildLayer(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).SetSelfAndChildLayer(layer);
    }

    public static Vector2 GetSize(this RectTransform rectTransform)
    {
        return rectTransform.rect.size;
    }

    /// <summary>Resizes the rect with its current anchors (changes sizeDelta by the difference).</summary>
    public static void SetSize(this RectTransform rectTransform, Vector2 size)
    {
        rectTransform.sizeDelta += size - rectTransform.rect.size;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static void ForEach<T>(this T[] array, Action<T> action)
    {
        Array.ForEach(array, action);
    }
}
