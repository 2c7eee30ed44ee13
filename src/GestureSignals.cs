using strange.extensions.signal.impl;

// Scene gestures, sent from the FingerGestures recognisers by GestureModule.
public class DragGestureSignal : Signal<DragGesture> { }
public class TwoFingerDragGestureSignal : Signal<DragGesture> { }
public class PinchGestureSignal : Signal<PinchGesture> { }
public class TapGestureSignal : Signal<TapGesture> { }
public class DownEventSignal : Signal<FingerDownEvent> { }
public class UpEventSignal : Signal<FingerUpEvent> { }
