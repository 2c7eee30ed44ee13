/*
 * Base for popup views: registering runs the subclass's Init, then the pop-in tween, and
 * unregistering runs Clean. Clicks arrive through a global signal that every button shares, so
 * each popup keeps only its own buttons and passes them to its two hooks. ClosePopup, reached from
 * the close button, the back key or a subclass, is guarded so the modal closes and
 * popupClosedSignal fires once.
 */
using UnityEngine;
using TabTale;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// A popup's view. On register it runs Init and ShowPopup; clicks of its own buttons come to
    /// OnButtonClickWithButtonName / OnButtonClickWithButtonId (Popup_Close closes); back closes.
    /// ClosePopup closes it once and reports popupKey through CocoPopupClosedSignal.
    /// </summary>
    public class CocoGenericPopupBase : GameView, IBackButtonListener
    {
        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }
        [Inject]
        public CocoPopupClosedSignal popupClosedSignal { get; set; }
        [Inject]
        public BackButtonService backButtonService { get; set; }
        [Inject]
        public CocoMainController m_MainController { get; set; }

        /// <summary>The part that scales in and out (set on the prefab).</summary>
        [SerializeField]
        protected Transform m_ScaleParent;

        /// <summary>The key reported when the popup closes.</summary>
        public string popupKey;

        /// <summary>
        /// Set by the first ClosePopup; later closes and clicks are then ignored.
        /// </summary>
        private bool m_Closed;

        protected override void OnRegister()
        {
            base.OnRegister();
            Init();
            ShowPopup();
        }

        protected override void OnUnRegister()
        {
            Clean();
            base.OnUnRegister();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnUIButtonClick);
            backButtonService.AddListener(this);
        }

        protected override void RemoveListeners()
        {
            uiButtonClickSignal.RemoveListener(OnUIButtonClick);
            backButtonService.RemoveListener(this);
            base.RemoveListeners();
        }

        protected virtual void Init() { }

        protected virtual void Clean() { }

        /// <summary>Pops the popup in.</summary>
        protected virtual void ShowPopup()
        {
            Vector3 scale = transform.localScale;
            // Starts at half the current scale and tweens back to it with overshoot: a scale of 1
            // begins at 0.5 and returns to 1 in 0.3 seconds.
            transform.localScale = scale * 0.5f;
            LeanTween.scale(gameObject, scale, 0.3f).setEase(LeanTweenType.easeOutBack);
        }

        void OnUIButtonClick(CocoUINormalButton button)
        {
            // Every button dispatches this signal, so clicks outside this popup's hierarchy are
            // dropped.
            if (m_Closed || !button.transform.IsChildOf(transform))
            {
                return;
            }
            OnButtonClickWithButtonName(button.ButtonKey);
            OnButtonClickWithButtonId(button.ButtonID);
        }

        protected virtual void OnButtonClickWithButtonName(string buttonName) { }

        protected virtual void OnButtonClickWithButtonId(CocoUIButtonID buttonID)
        {
            if (buttonID == CocoUIButtonID.Popup_Close)
            {
                CloseBtnClick();
            }
        }

        protected virtual void CloseBtnClick()
        {
            ClosePopup();
        }

        protected virtual void ClosePopup()
        {
            if (m_Closed)
            {
                return;
            }
            m_Closed = true;
            // The back listener is removed at once so a further back press skips this popup. The
            // click listener stays until RemoveListeners, and m_Closed filters those clicks.
            // AppModalView must be on the same object.
            backButtonService.RemoveListener(this);
            GetComponent<AppModalView>().Close();
            popupClosedSignal.Dispatch(popupKey);
        }

        public bool HandleBackButtonPress()
        {
            return OnBackButtonPress();
        }

        protected virtual bool OnBackButtonPress()
        {
            // Back acts as the close button and reports the press as handled.
            CloseBtnClick();
            return true;
        }
    }
}
