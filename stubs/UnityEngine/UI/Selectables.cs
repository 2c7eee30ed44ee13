// Stand-in for UnityEngine.UI's Selectable, Button and InputField (engine stand-in; not Unity). They keep their values and answer pointer events.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        // Nothing in the game listens to a button's click event; the button only takes the click.
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class InputField : Selectable
    {
        public bool isFocused { get; }

        public string text { get; set; } = "";
    }
}
