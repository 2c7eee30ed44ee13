using UnityEngine;

/// <summary>A stage part that grows in when it is placed (Open) and shrinks away when it is replaced (Close).</summary>
public class ShowModelFadeView : MonoBehaviour
{
    public void Open()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void Close()
    {
        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
    }
}
