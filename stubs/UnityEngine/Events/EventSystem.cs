// Stand-in for UnityEngine.EventSystems: handler interfaces, event data and EventSystem (engine stand-in; not Unity).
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
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
    }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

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
        public InputButton button { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;

        public override string ToString()
        {
            return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>pointerEnter</b>: " + pointerEnter
                + "\n<b>pointerPress</b>: " + pointerPress + "\n<b>pointerDrag</b>: " + pointerDrag + "\n<b>Use Drag Threshold</b>: " + useDragThreshold;
        }
    }

    // The scene's event system, made on first ask when the scene has none. A pointer counts as
    // over a game object between PointerDown and PointerUp.
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        readonly Dictionary<int, GameObject> m_Pressed = new Dictionary<int, GameObject>();
        GameObject m_Selected;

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

        // The host reports the presses it sends to objects.
        public void PointerDown(int pointerId, GameObject target) { m_Pressed[pointerId] = target; }
        public void PointerUp(int pointerId) { m_Pressed.Remove(pointerId); }
    }
}
