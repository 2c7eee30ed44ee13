using UnityEngine;

namespace ZenmeNia
{
    /// <summary>A button that can pop: grows by a fifth and settles back.</summary>
    public class CocoUITweenScaleButton : CocoUINormalButton
    {
        public void PlayTweenScale()
        {
            Vector3 scale = transform.localScale;
            LeanTween.scale(gameObject, scale * 1.2f, 0.15f).setOnComplete(() => LeanTween.scale(gameObject, scale, 0.15f));
        }
    }
}
