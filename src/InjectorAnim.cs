/*
 * Plays a syringe animation. Play moves the injector to a fixed canvas point, then a coroutine
 * bobs the body up and back and plays the syringe sound. Over two seconds it then slides the
 * pusher and shrinks the liquid's height to zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;

public class InjectorAnim : MonoBehaviour,IDragItemAnim {

    [SerializeField]
    private Image injectorPusher;
    [SerializeField]
    private RectTransform injecterliquid;
    [SerializeField]
    private float pusherTargetPos = 14;
    [SerializeField]
    private GameObject mainObject;

    public void Play()
    {
        var canvas = GetComponentInParent<Canvas>();
        var position = canvas.transform.TransformPoint(new Vector3(105, 2, 0));
        // Converts the canvas point into the parent's local space so that setting localPosition
        // places the injector on it.
        position = transform.parent.InverseTransformPoint(position);
        transform.localPosition = position;
        StartCoroutine(injecterAnim());
    }

    private IEnumerator injecterAnim()
    {
        LeanTween.moveLocalY(mainObject, 35, .5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(.5f);

        LeanTween.moveLocalY(mainObject, 0, .5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(.5f);

        //Play Sound
        CocoAudio.PlaySound("sound_effect/hospital_01_syringes",false);

        LeanTween.moveLocalY(injectorPusher.gameObject, pusherTargetPos, 2);
        var curSize = injecterliquid.GetSize();
        // The width is read once before the tween, so only the height changes while it falls to
        // zero.
        LeanTween.value(gameObject, height => injecterliquid.SetSize(new Vector2(curSize.x, height)),curSize.y,0,2);

    }
}
