using UnityEngine;
using ZenmeNia;

/// <summary>
/// The hint hand: a finger that slides from one point to another (Drag, ShowFinger). Parts missing
/// from the prefab are made as empty children.
/// </summary>
public class CCGuideManager : MonoBehaviour
{
    public const string PrefabPath = "guide/CCGuideManager";

    [SerializeField] GameObject m_Finger;
    CCGuideDrag m_Drag;

    public CCGuideDrag Drag
    {
        get
        {
            if (m_Drag == null)
                m_Drag = new CCGuideDrag(Part(transform, ref m_Finger, "finger"));
            return m_Drag;
        }
    }

    public static CCGuideManager Create(Transform parent)
    {
        return CocoLoad.InstantiateOrCreate<CCGuideManager>(PrefabPath, parent);
    }

    public void ShowFinger(Vector3 start, Vector3 end, bool loop = true)
    {
        Drag.Play(start, end, loop);
    }

    public void Stop()
    {
        Drag.Stop();
    }

    internal static GameObject Part(Transform parent, ref GameObject part, string name)
    {
        if (part == null)
        {
            part = new GameObject(name);
            part.transform.SetParent(parent, false);
            part.SetActive(false);
        }
        return part;
    }
}

/// <summary>
/// The sliding finger of a CCGuideManager.
/// </summary>
public class CCGuideDrag
{
    public const float MoveTime = 1.5f;

    readonly GameObject m_Finger;

    public CCGuideDrag(GameObject finger)
    {
        m_Finger = finger;
    }

    /// <summary>Slides the finger from start to end (world positions); again and again when
    /// loop, else once and then hides it.</summary>
    public void Play(Vector3 start, Vector3 end, bool loop)
    {
        LeanTween.cancel(m_Finger);
        m_Finger.SetActive(true);
        m_Finger.transform.position = start;
        LTDescr tween = LeanTween.move(m_Finger, end, MoveTime);
        if (loop)
            tween.setLoopCount(-1);
        else
            tween.setOnComplete(() => m_Finger.SetActive(false));
    }

    public void Stop()
    {
        LeanTween.cancel(m_Finger);
        m_Finger.SetActive(false);
    }
}
