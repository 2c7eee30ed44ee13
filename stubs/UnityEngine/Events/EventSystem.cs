// Stand-in for UnityEngine.EventSystems: handler interfaces, event data and EventSystem (engine stand-in; not Unity).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public override string ToString() { return "Name: " + gameObject + "\nworldPosition: " + worldPosition + "\nscreenPosition: " + screenPosition; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public int pointerId { get; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; } = true;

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

        public static EventSystem current
        {
            get
            {
                // Makes a new EventSystem object when the scene has none, unlike Unity, where
                // EventSystem.current stays null until one exists.
                if (s_Current == null)
                {
                    s_Current = Object.FindObjectOfType<EventSystem>();
                    if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_Current;
            }
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        // The mouse (-1) counts any pointer, as a touch also moves the mouse.
        public bool IsPointerOverGameObject(int pointerId)
        {
            // Counts only a pointer that is pressed on an active object, unlike Unity, which also
            // counts a pointer hovering over a UI object.
            foreach (KeyValuePair<int, GameObject> kv in m_Pressed)
                if ((pointerId == -1 || kv.Key == pointerId) && kv.Value != null && kv.Value.activeInHierarchy) return true;
            return false;
        }

        // The host reports the presses it sends to objects.
        public void PointerDown(int pointerId, GameObject target) { m_Pressed[pointerId] = target; }
        public void PointerUp(int pointerId) { m_Pressed.Remove(pointerId); }
    }
}
