/*
 * Button whose sprite shows either a finger or a hand state, and which reports clicks to a
 * listener and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using UnityEngine.UI;
using System;

public class NailStateButton : CocoUINormalButton
{
    [SerializeField]
    private Sprite m_SpiteHand;
    [SerializeField]
    private Sprite m_SpiteFinger;

    private NailButtonState m_State;

    public Action onStateClick = () => { };

    public void SetState(NailButtonState state)
    {
        // Setting the current state again changes nothing, so the sprite is only written when the
        // state changes.
        if (m_State == state)
        {
            return;
        }

        m_State = state;
        if (state == NailButtonState.Finger)
        {
            MainImage.sprite = m_SpiteFinger;
        }
        else
        {
            // Every state other than Finger shows the hand sprite.
            MainImage.sprite = m_SpiteHand;
        }
    }

    protected override void Start()
    {
        base.Start();
        SetState(NailButtonState.Finger);
    }

    protected override void OnClick()
    {
        base.OnClick();
        onStateClick();
        CocoFlurry.LogEvent("Nail_Salon_Finger_Button_Clicked");
    }
}
