// Stand-in for UnityEngine.EventSystems: handler interfaces, event data, EventSystem and ExecuteEvents (engine stand-in; not Unity).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used { get { return m_Used; } }
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;

        public bool isValid { get { return gameObject != null; } }
        public void Clear() { this = new RaycastResult(); }
        public override string ToString() { return "Name: " + gameObject + "\nworldPosition: " + worldPosition + "\nscreenPosition: " + screenPosition; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }
        public InputButton button { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject lastPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera enterEventCamera { get; set; }
        public Camera pressEventCamera { get; set; }
        public bool eligibleForClick { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public List<GameObject> hovered = new List<GameObject>();

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }

        public override string ToString()
        {
            return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>pointerEnter</b>: " + pointerEnter
                + "\n<b>pointerPress</b>: " + pointerPress + "\n<b>pointerDrag</b>: " + pointerDrag + "\n<b>Use Drag Threshold</b>: " + useDragThreshold;
        }
    }

    // The scene's event system, made on first ask when the scene has none. A pointer counts as
    // over a game object from the pointer-down (or begin-drag) sent through ExecuteEvents to
    // its pointer-up (or end-drag).
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        readonly Dictionary<int, GameObject> m_Pressed = new Dictionary<int, GameObject>();
        GameObject m_Selected;

        public int pixelDragThreshold { get; set; } = 10;
        public bool sendNavigationEvents { get; set; } = true;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = Object.FindObjectOfType<EventSystem>();
                    if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { m_Selected = selected; }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        // The mouse (-1) counts any pointer, as a touch also moves the mouse.
        public bool IsPointerOverGameObject(int pointerId)
        {
            foreach (KeyValuePair<int, GameObject> kv in m_Pressed)
                if ((pointerId == -1 || kv.Key == pointerId) && kv.Value != null && kv.Value.activeInHierarchy) return true;
            return false;
        }

        internal void PointerDown(int pointerId, GameObject target) { m_Pressed[pointerId] = target; }
        internal void PointerUp(int pointerId) { m_Pressed.Remove(pointerId); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class { return data as T; }

        static readonly EventFunction<IPointerDownHandler> s_Down = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerUpHandler> s_Up = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerClickHandler> s_Click = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerEnterHandler> s_Enter = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerExitHandler> s_Exit = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IInitializePotentialDragHandler> s_Init = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IBeginDragHandler> s_Begin = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IDragHandler> s_Drag = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IEndDragHandler> s_End = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_Down; } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_Up; } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_Click; } }
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_Enter; } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_Exit; } }
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return s_Init; } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return s_Begin; } }
        public static EventFunction<IDragHandler> dragHandler { get { return s_Drag; } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return s_End; } }

        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        // Calls the handler on every active component of target that implements T.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            PointerEventData pointer = eventData as PointerEventData;
            if (pointer != null && target != null)
            {
                object f = functor;
                if (f == (object)s_Down || f == (object)s_Begin) EventSystem.current.PointerDown(pointer.pointerId, target);
                else if (f == (object)s_Up || f == (object)s_End) EventSystem.current.PointerUp(pointer.pointerId);
            }
            List<IEventSystemHandler> handlers = Handlers<IEventSystemHandler>(target);
            bool any = false;
            foreach (IEventSystemHandler h in handlers)
            {
                if (!(h is T)) continue;
                functor((T)h, eventData);
                any = true;
            }
            return any;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            foreach (IEventSystemHandler h in Handlers<IEventSystemHandler>(go)) if (h is T) return true;
            return false;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        // Sends the event to the first object from root up the hierarchy that handles it.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(root);
            if (go != null) Execute(go, eventData, callbackFunction);
            return go;
        }
    }
}
