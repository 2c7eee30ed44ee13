using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine bodies for waiting: run them with StartCoroutine or yield them from another coroutine.
/// </summary>
public static class CocoWait
{
    public static IEnumerator WaitForTime(float seconds, Action onDone)
    {
        yield return new WaitForSeconds(seconds);
        if (onDone != null)
            onDone();
    }

    public static IEnumerator WaitForFrame(int frames)
    {
        for (int i = 0; i < frames; i++)
            yield return null;
    }
}
