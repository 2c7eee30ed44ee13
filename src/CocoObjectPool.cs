using System.Collections.Generic;

/// <summary>
/// One pool of objects the game made at run time (textures loaded from disk, say): being pooled
/// marks an object as owned here, and DestroyFromPool frees it.
/// </summary>
public static class CocoObjectPool
{
    static readonly HashSet<UnityEngine.Object> s_Pool = new HashSet<UnityEngine.Object>();

    public static void AddToPool(UnityEngine.Object obj)
    {
        s_Pool.Add(obj);
    }

    public static bool IsInPool(UnityEngine.Object obj)
    {
        return !ReferenceEquals(obj, null) && s_Pool.Contains(obj);
    }

    public static void DestroyFromPool(UnityEngine.Object obj)
    {
        if (s_Pool.Remove(obj))
            UnityEngine.Object.Destroy(obj);
    }
}
