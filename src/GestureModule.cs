/*
 * Subscribes to the FingerGestures static events when the module sets up its signals, and
 * unsubscribes on cleanup before unbinding. Each handler forwards the gesture object unchanged to
 * its signal, which is fetched from the injection binder at the moment of dispatch.
 */
using ZenmeNia;

/// <summary>
/// Global module: binds the gesture signals and sends them from the FingerGestures recognisers,
/// while the main controller allows touch.
/// </summary>
public class GestureModule : CocoModuleBase
{
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<DragGestureSignal>();
        Bind<TwoFingerDragGestureSignal>();
        Bind<PinchGestureSignal>();
        Bind<TapGestureSignal>();
        Bind<DownEventSignal>();
        Bind<UpEventSignal>();
        // The handlers are added after the signals are bound, so GetInstance is never asked for a
        // signal that has not been bound yet.
        FingerGestures.OnDrag += OnDrag;
        FingerGestures.OnTwoFingerDrag += OnTwoFingerDrag;
        FingerGestures.OnPinch += OnPinch;
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnFingerDown += OnFingerDown;
        FingerGestures.OnFingerUp += OnFingerUp;
    }

    protected override void CleanSignals()
    {
        // The handlers come off before the signals are unbound; the static events would otherwise
        // keep calling into this module after cleanup.
        FingerGestures.OnDrag -= OnDrag;
        FingerGestures.OnTwoFingerDrag -= OnTwoFingerDrag;
        FingerGestures.OnPinch -= OnPinch;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnFingerDown -= OnFingerDown;
        FingerGestures.OnFingerUp -= OnFingerUp;
        Unbind<DragGestureSignal>();
        Unbind<TwoFingerDragGestureSignal>();
        Unbind<PinchGestureSignal>();
        Unbind<TapGestureSignal>();
        Unbind<DownEventSignal>();
        Unbind<UpEventSignal>();
        base.CleanSignals();
    }

    bool TouchEnable
    {
        // With no main controller yet, touch counts as enabled, so gestures still pass through.
        get { return CocoMainController.Instance == null || CocoMainController.Instance.TouchEnable; }
    }

    void OnDrag(DragGesture gesture)
    {
        // A gesture that arrives while touch is off is dropped, not queued for later.
        if (TouchEnable) injectionBinder.GetInstance<DragGestureSignal>().Dispatch(gesture);
    }

    void OnTwoFingerDrag(DragGesture gesture)
    {
        if (TouchEnable) injectionBinder.GetInstance<TwoFingerDragGestureSignal>().Dispatch(gesture);
    }

    void OnPinch(PinchGesture gesture)
    {
        if (TouchEnable) injectionBinder.GetInstance<PinchGestureSignal>().Dispatch(gesture);
    }

    void OnTap(TapGesture gesture)
    {
        if (TouchEnable) injectionBinder.GetInstance<TapGestureSignal>().Dispatch(gesture);
    }

    void OnFingerDown(FingerDownEvent e)
    {
        if (TouchEnable) injectionBinder.GetInstance<DownEventSignal>().Dispatch(e);
    }

    void OnFingerUp(FingerUpEvent e)
    {
        if (TouchEnable) injectionBinder.GetInstance<UpEventSignal>().Dispatch(e);
    }
}
