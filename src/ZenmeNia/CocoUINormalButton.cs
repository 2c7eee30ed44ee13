/*
 * Unity's pointer events reach two virtual hooks: a press and its release go to OnButtonPress, and
 * a click goes to OnClick. m_Pressed pairs each accepted press with one release, and m_ScaledDown
 * keeps the scale change from being applied twice. The click signal is injected and must be set
 * before the first click reaches OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// A UI button: shrinks a little while pressed and on click dispatches CocoUIButtonClickSignal
    /// with itself; its key is m_ButtonKey, else its object's name. Presses and clicks are ignored
    /// while IsTouchEnabled is false.
    /// </summary>
    public class CocoUINormalButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }

        [SerializeField]
        protected string m_ButtonKey;
        [SerializeField]
        protected CocoUIButtonID m_ButtonID;

        private Image m_MainImage;
        private Vector3 m_NormalScale;
        private bool m_Pressed;
        private bool m_ScaledDown;

        public string ButtonKey
        {
            // A null or empty key falls back to the GameObject's name, so setting an empty string
            // brings that fallback back.
            get { return string.IsNullOrEmpty(m_ButtonKey) ? name : m_ButtonKey; }
            set { m_ButtonKey = value; }
        }

        public CocoUIButtonID ButtonID
        {
            get { return m_ButtonID; }
            set { m_ButtonID = value; }
        }

        public Image MainImage
        {
            get
            {
                if (m_MainImage == null)
                {
                    m_MainImage = GetComponent<Image>();
                }
                return m_MainImage;
            }
        }

        protected virtual bool IsTouchEnabled
        {
            get { return isActiveAndEnabled && (CocoMainController.Instance == null || CocoMainController.Instance.TouchEnable); }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (IsTouchEnabled)
            {
                m_Pressed = true;
                OnButtonPress(true);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (m_Pressed)
            {
                m_Pressed = false;
                OnButtonPress(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Unlike CocoUIDragButton, this makes no drag check, so any click the event system
            // reports counts.
            if (IsTouchEnabled)
            {
                OnClick();
            }
        }

        protected virtual void OnButtonPress(bool press)
        {
            // A second press or a second release in a row is skipped. Without this, a scale of 1
            // would be stored as 0.9 on the second press and shrink to 0.81.
            if (press == m_ScaledDown)
            {
                return;
            }
            m_ScaledDown = press;
            if (press)
            {
                // The scale is read at each press, so a change made while the button is up is what
                // the release restores.
                m_NormalScale = transform.localScale;
                transform.localScale = m_NormalScale * 0.9f;
            }
            else
            {
                transform.localScale = m_NormalScale;
            }
        }

        protected virtual void OnClick()
        {
            uiButtonClickSignal.Dispatch(this);
        }
    }
}
