/*
 * Drives the sequence of spa steps. It builds one button per category, tracks which category is
 * selected, and switches tools when the user taps a button or a step reports completion through
 * SpaNextSignal. Both paths hide the nozzle view first and call SetCategory only in that hide
 * callback. SetCategory prepares the character's paint kits, dispatches SpaCategorySignal and
 * scrolls the list so the selected button is visible. Scene drags go to UI (ignored), to the
 * nozzle, or to rotating the character. Each finished category awards stars only once.
 */
using UnityEngine;
using System;
using TabTale;
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpaCategoryControl : GameView
{
    /// <summary>
    /// The highlighted button. It is null until the first click, and OnCategoryClick compares
    /// against it to ignore repeat taps. CheckScorll reads its position, so it must be set before
    /// SetCategory runs.
    /// </summary>
    public SpaCategoryButton m_SelectedButton;
    private List<SpaCategoryButton> m_ButtonList;
    private List<SpaCategory> m_FinishList;
    /// <summary>
    /// Starts as Cleanser and is updated by SetCategory. OnSceneDrag reads it to decide which guide
    /// a drag dismisses.
    /// </summary>
    private SpaCategory m_Category = SpaCategory.Cleanser;

    /// <summary>
    /// A drag that starts on this collider, as seen from UICamera, neither rotates the character
    /// nor moves the nozzle.
    /// </summary>
    [SerializeField]
    private Collider m_UICollider = null;
    [SerializeField]
    private CocoScrollControl m_CategoryScroll = null;
    [SerializeField]
    private SpaPlantControl m_PlantControl = null;
    public GameSpaNozzleItemView m_NozzleView = null;
    [SerializeField]
    private Camera UICamera = null;

    [Inject]
    public SpaNextSignal m_NextSingal { get; set; }
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public SpaCategorySignal m_CategorySignal { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_NextSingal.AddListener(SetNext);
        dragGestureSignal.AddListener(OnSceneDrag);

    }

    /// <summary>
    /// Mirrors AddListeners so a destroyed view gets no more signals.
    /// </summary>
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_NextSingal.RemoveListener(SetNext);
        dragGestureSignal.RemoveListener(OnSceneDrag);
        // StarScore calls Contains on this list, so it must not run after listeners are removed.
        listSpaOverCategory = null;
    }

    /// <summary>
    /// The first call creates the buttons and selects Cleanser as it is built. InitSize runs only
    /// after every button is in the grid. Later calls reselect the first button. If that button is
    /// already selected, the early return in OnCategoryClick makes the call do nothing.
    /// </summary>
    public void InitCategory()
    {
        if (m_ButtonList==null)
        {
            m_ButtonList = new List<SpaCategoryButton>();
            SpaCategory[] categoryArray = SpaData.GetCategory();
            foreach (SpaCategory category in categoryArray)
            {
                SpaCategoryButton button = SpaCategoryButton.Create(category, m_CategoryScroll.GridGroup.transform);
                button.onCategoryClick = OnCategoryClick;
                if (button.Category == SpaCategory.Cleanser)
                {
                    OnCategoryClick(button);
                }
                m_ButtonList.Add(button);
            }

            m_CategoryScroll.InitSize();
        } else
        {
            OnCategoryClick(m_ButtonList[0]);
        }

    }

    protected override void Awake()
    {
        base.Awake();
    }

	protected override void Start ()
    {
        base.Start();
        m_FinishList = new List<SpaCategory>();
    }

    /// <summary>
    /// Ignores taps on the current button. When switching away from a previous button, it turns the
    /// character back to the camera and stops the nosestrip guide if Nosestrip was active. It then
    /// defers the category switch until the nozzle has hidden.
    /// </summary>
    private void OnCategoryClick(SpaCategoryButton button)
    {
        if (m_SelectedButton == button)
        {
            return;
        }
        if (m_SelectedButton != null)
        {
            m_SelectedButton.SetUnSelected();
        }

        button.SetSelected();

        if(m_SelectedButton != null)
        {
            SpaData.CharacterControl.FaceToCamera();
            if (m_SelectedButton.Category == SpaCategory.Nosestrip)
            {
                // Searches the whole scene; the result is null when no nosestrip control exists,
                // so the call is guarded.
                SpaNosestripControl control = FindObjectOfType<SpaNosestripControl>();
                if(control != null)
                {
                    control.StopsGuide();
                }
            }
        }
        
        m_SelectedButton = button;

        // Restores the same drag and paste defaults that the mask step restores once its cucumbers
        // are removed.
        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;
        m_NozzleView.Hide(()=> { SetCategory(button.Category); });
    }

    /// <summary>
    /// Runs when a step signals completion. It awards stars at most once, adds the category to the
    /// character's finishList without duplicates (EraseTextures skips categories in that list),
    /// then moves to the category that GetNext returns.
    /// </summary>
    public void SetNext(SpaCategory category)
    {
        StarScore(category);
        if (!SpaData.CharacterControl.finishList.Contains(category))
        {
            SpaData.CharacterControl.finishList.Add(category);
        }

        CheckAllFinished();
        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;

        if (category== SpaCategory.Perfume)
        {
            m_PlantControl.Hide();
        }
        SpaCategory nextCategory = category.GetNext();
        m_NozzleView.Hide(() => { SetCategory(nextCategory); });
    }

    /// <summary>
    /// Every switch resets the detail paint kit and syncs the button highlight. The SetNext path
    /// needs that sync because no button was tapped. Cleanser and Mask both re-run the cleanser
    /// data setup and InitCleaner, and Mask also sets up mask data. Other categories get only the
    /// signal, the open eyes and the scroll.
    /// </summary>
    private void SetCategory(SpaCategory category)
    {
        SpaData.CharacterControl.DetailPaintKit.Reset();
        m_Category = category;
        CheckSelectStates();
        SpaData.CharacterControl.HidePouchGuide();
        if (category ==SpaCategory.Cleanser)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.CharacterControl.InitCleaner();
        }else if(category ==SpaCategory.Mask)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.Instance.InitMaskData();
            SpaData.CharacterControl.InitCleaner();
        }else if(category== SpaCategory.Pimple)
        {
            SpaData.CharacterControl.InitPimple();
        }
        else if (category == SpaCategory.Concealer)
        {
            SpaData.CharacterControl.InitConcealer();
        }else if (category == SpaCategory.Pouch)
        {
            SpaData.CharacterControl.InitPouch();
        }

        // Listeners run after the paint kits are set up for this category.
        m_CategorySignal.Dispatch(category);

        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.CharacterControl.FaceToCamera();

        CheckScorll();
    }

    /// <summary>
    /// Also repoints m_SelectedButton at the matching button. If no button matches, the previous
    /// selection stays.
    /// </summary>
    private void CheckSelectStates()
    {
        foreach (SpaCategoryButton item in m_ButtonList)
        {
            if (item.Category==m_Category)
            {
                item.SetSelected();
                m_SelectedButton = item;
            }else
            {
                item.SetUnSelected();
            }
        }
    }

    private void SetFinished(SpaCategory category)
    {
        if (!m_FinishList.Contains(category))
        {
            m_FinishList.Add(category);
            CheckAllFinished();
        }
    }

    private void CheckAllFinished()
    {
        if (SpaData.CharacterControl.finishList.Count ==8)
        {
        }
    }

    /// <summary>
    /// cha is the button's y once the grid offset is added. For example, with originY 0 and a
    /// button at -800, cha is -800, which is below -690. gridY becomes 0 - (-800 + 710) + 79 = 169,
    /// and the move lasts 169 / 100 * 0.3 ≈ 0.51 s. Values of cha between -690 and 0 cause no move.
    /// </summary>
    public void CheckScorll()
    {
        GridLayoutGroup gridLayout = m_CategoryScroll.GridGroup;
        float originY = gridLayout.transform.localPosition.y;
        Vector2 cellSize = gridLayout.cellSize;
        float height = m_CategoryScroll.GetComponent<RectTransform>().GetHeight();
        float cha = originY + m_SelectedButton.transform.localPosition.y;
        if (cha < -690)
        {
            float gridY = originY - (cha + 710) + 79;
            float time = Mathf.Abs(originY - gridY) / 100 * 0.3f;
            CCAction.MoveLocalY(gridLayout.gameObject, gridY, time);
        }else if (cha >0)
        {
            float gridY = originY - Mathf.Abs(m_SelectedButton.transform.localPosition.y + 158);
            gridY = 0;
            // gridY is forced to 0, so the grid returns to its top. With originY 300, the move
            // takes 0.9 s.
            float time = Mathf.Abs(originY - gridY) / 100 * 0.3f;
            CCAction.MoveLocalY(gridLayout.gameObject, gridY, time);
        }
    }

    /// <summary>
    /// Each gesture is decided once at Started: UI touch, nozzle drag, or rotation. Finished clears
    /// all three flags.
    /// </summary>
    private bool isUGUITouched = false;
    private bool m_IsDragRotating = false;
    private bool m_InDragNozzle = false;
    private void OnSceneDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // On a UI touch it returns before either flag is set, so the Updated phase does
                // nothing for this gesture.
                isUGUITouched = CCCollider.IsTouchCollider(UICamera, m_UICollider);
                if (isUGUITouched)
                {
                    return;
                }
                // The nozzle wins over rotation when both could apply.
                m_InDragNozzle = m_NozzleView.IsTouch();
                if (m_InDragNozzle)
                {
                    SpaData.CharacterControl.FaceToCamera();
                    m_NozzleView.DragStart();
                }
                else
                {
                    m_IsDragRotating = true;
                }

                // Any drag outside the UI dismisses the Nosestrip or Pouch guide, including nozzle
                // drags.
                if (m_Category == SpaCategory.Nosestrip)
                {
                    SpaNosestripControl control = FindObjectOfType<SpaNosestripControl>();
                    control.StopsGuide();
                }
                if (m_Category == SpaCategory.Pouch)
                {
                    SpaData.CharacterControl.HidePouchGuide();
                }

                break;

            case ContinuousGesturePhase.Updated:
                if (m_IsDragRotating)
                {
                    if (SpaData.Instance.canDrag)
                    {
                        // canDrag is checked on every update, so rotation can pause and resume
                        // within one drag. A DeltaMove.x of 100 turns the character -30 degrees
                        // about Y.
                        SpaData.CharacterControl.Character.transform.Rotate(0f, -pDragGesture.DeltaMove.x * 0.3f, 0f);
                    }
                   
                }
                else if (m_InDragNozzle)
                {
                    m_NozzleView.OnDrag(pDragGesture.Position);
                }

                break;

            case ContinuousGesturePhase.Finished:
                if (m_InDragNozzle)
                {
                    m_NozzleView.DragEnd();
                    m_InDragNozzle = false;
                }
                isUGUITouched = false;
                m_IsDragRotating = false;
                break;
        }
    }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }

    /// <summary>
    /// Categories that have already awarded stars; the Contains check keeps a repeated SetNext from
    /// dispatching twice.
    /// </summary>
    public List<SpaCategory> listSpaOverCategory = new List<SpaCategory>();
    public void StarScore(SpaCategory category)
    {
        if (listSpaOverCategory.Contains(category))
        {
            return;
        }
        listSpaOverCategory.Add(category);
        generateStarSingal.Dispatch(5, 13);
    }
}
