/*
 * Turns the salon's drag gestures into either turning the character or painting its hair.
 * HairSalonUIControl reshapes m_RotateCollider and switches painting on or off for each category.
 * A one-finger drag that starts inside the collider rotates the character; one that starts
 * elsewhere paints when painting is on. Two-finger drags always rotate, and drags that begin over
 * UGUI elements do nothing. When a drag that painted ends, this class tells the role control the
 * hair changed and asks the UI control to save the color, and the first such paint earns one star.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;
using Game;

public class HairSalonRotateControl : TabTale.GameView
{
    [SerializeField]
    private HairSalonRoleControl m_RoleControl;

    [SerializeField]
    private HairSalonUIControl m_UIControl;

    [SerializeField]
    private HairPaintColorControl m_PaintControl;

    public BoxCollider m_RotateCollider;

    [SerializeField]
    private GameObject m_ColorPlate;

    [SerializeField]
    private GameObject m_Guide_Left;
    [SerializeField]
    private GameObject m_Guide_Right;

    /// <summary>
    /// Both gesture handlers share this flag: each Started overwrites it and each Finished clears
    /// it.
    /// </summary>
    private bool isUGUITouched = false;

    private bool paintEnalbe;
    private bool isRotated;

    [Inject]
    public GameGlobalData m_GameData
    {
        get;
        set;
    }

    [Inject]
    public TwoFingerDragGestureSignal twoDragGestureSignal { get; set; }

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    public void SetPaintEnable(bool value)
    {
        paintEnalbe = value;
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
        dragGestureSignal.RemoveListener(OnPaintDrag);
    }

    /// <summary>
    /// Nothing listens until this is called with true. RemoveListeners also detaches the same two
    /// handlers.
    /// </summary>
    public void SetRotateEnable(bool enable)
    {
        if (enable)
        {
            twoDragGestureSignal.AddListener(OnTwoFingerDrag);
            dragGestureSignal.AddListener(OnPaintDrag);
        }
        else
        {
            twoDragGestureSignal.RemoveListener(OnTwoFingerDrag);
            dragGestureSignal.RemoveListener(OnPaintDrag);
        }
    }

    private void OnTwoFingerDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = IsUITouched;
                break;
            case ContinuousGesturePhase.Updated:
                if (!isUGUITouched)
                {
                    // Turns the character about its own Y axis at half a degree per unit of
                    // horizontal movement, so a 40-unit move to the right turns it -20 degrees.
                    m_RoleControl.Role.transform.Rotate(0f, -pDragGesture.DeltaMove.x * 0.5f, 0f);
                }
                break;
            case ContinuousGesturePhase.Finished:
                isUGUITouched = false;
                break;
        }
    }

    public bool IsUITouched
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android
              ||
              Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On phones the first touch's finger id is tested against UGUI. On other platforms
                // the mouse pointer is tested.
                return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            else
            {
                return EventSystem.current.IsPointerOverGameObject();
            }
        }
    }

    private bool InRotateRole;
    private bool m_PaintWorked;
    private void OnPaintDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // The choice between rotating and painting is made once, from where the drag
                // starts, and holds for the whole drag.
                InRotateRole = CCCollider.IsTouchCollider(CocoMainController.UICamera, m_RotateCollider);
                isUGUITouched = IsUITouched;
                m_PaintWorked = false;
                break;
            case ContinuousGesturePhase.Updated:
                if (isUGUITouched)
                {
                    break;
                }

                if (InRotateRole)
                {
                    RotateRole(pDragGesture);
                }
                else
                {
                    if (paintEnalbe)
                    {
                        Paint(pDragGesture);
                    }
                    break;
                }
                break;
            case ContinuousGesturePhase.Finished:
                // PaintEnd runs at the end of every drag, even one that only rotated or painted
                // nothing.
                m_PaintControl.PaintEnd();
                isUGUITouched = false;
                InRotateRole = false;
                if (m_PaintWorked)
                {
                    m_RoleControl.SetHairUpdatred();
                    m_UIControl.RecordPaintColorIndex();
                }

                // sendGold is set only here and never cleared, so this star is granted at most
                // once per component.
                if (paintEnalbe && m_PaintWorked && !sendGold)
                {
                    sendGold = true;
                    m_UIControl.StarScore(HairsalonCategory.HairColor);
                }

                break;
        }
    }

    private void RotateRole(DragGesture pDragGesture)
    {
        m_RoleControl.Role.transform.Rotate(0f, -pDragGesture.DeltaMove.x * 0.5f, 0f);
        if (!isRotated)
        {
            isRotated = true;
        }
    }

    private void Paint(DragGesture pDragGesture)
    {
        // With no color picked there is nothing to paint with. This check also means PaintData is
        // always set whenever m_PaintWorked becomes true, which RecordPaintColorIndex depends on.
        if (m_UIControl.PaintData == null)
        {
            return;
        }
        // The sound plays on every update that actually paints, not once per drag.
        bool workded = m_PaintControl.Paint(pDragGesture.Position);
        if (workded)
        {
            m_PaintWorked = true;
            CocoAudio.PlaySound("sound_effect/spa_01_cleanser");
        }
    }

    public void Show()
    {
        LeanTween.moveLocalY(m_ColorPlate, 0, 0.3f);
    }

    private bool sendGold;

}
