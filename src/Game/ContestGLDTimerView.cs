/*
 * Shows a countdown to the target time of the timer that m_TimeID selects in the injected
 * control's timer unit, and hides its own object when that timer is missing or its target has been
 * reached. Update polls the timer every frame and rewrites the text. While counting, it starts the
 * frame's rotation once, and the rotation then keeps itself going until OnDisable cancels it.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class ContestGLDTimerView : TabTale.GameView
    {
        public GameGLDTimerID m_TimeID;
        [UnityEngine.SerializeField]
        private Transform m_TimeFrame;
        [UnityEngine.SerializeField]
        private Text m_TxtTime;
        /// <summary>
        /// True while a rotation chain is running, so Update starts only one chain; OnEnable and
        /// OnDisable reset it.
        /// </summary>
        private bool m_IsRotating;
        [Inject]
        public GameGLDControl gldControl
        {
            get;
            set;
        }
        /// <summary>
        /// Each call turns the frame another 90 degrees about z over 0.5 s after a 0.3 s delay and
        /// schedules itself again on completion, giving one step every 0.8 s.
        /// </summary>
        private void OnRotateFrame()
        {
            m_IsRotating = true;
            Vector3 value = m_TimeFrame.localEulerAngles;
            value.z -= 90f;
            LeanTween.rotateLocal(m_TimeFrame.gameObject, value, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(OnRotateFrame).setDelay(0.3f);
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            m_IsRotating = false;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            if (m_TimeFrame != null)
            {
                LeanTween.cancel(m_TimeFrame.gameObject);
                m_IsRotating = false;
            }
        }
        private void Update()
        {
            ICocoTimerData timerData = gldControl.TimerUnit.GetTimerData(m_TimeID);
            if (timerData != null && !timerData.IsTargetReached)
            {
                TimeSpan timeSpan = timerData.TargetTime - DateTime.Now;
                // Under an hour shows minutes and seconds, e.g. "4m 07sec"; otherwise whole hours
                // (days included) and minutes, e.g. "2h 05min" or "26h 05min".
                m_TxtTime.text = (timeSpan.TotalHours < 1) ? $"{timeSpan.Minutes}m {timeSpan.Seconds:D2}sec" : $"{(int)timeSpan.TotalHours}h {timeSpan.Minutes:D2}min";
                if (!m_IsRotating)
                {
                    OnRotateFrame();
                }
                if (!base.gameObject.activeSelf)
                {
                    base.gameObject.SetActive(true);
                }
                return;
            }
            if (base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(false);
            }
        }
    }
}
