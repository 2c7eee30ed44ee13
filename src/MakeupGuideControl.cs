/*
 * Drives hints in the makeup scene: a blinking highlight over a category's face area, a repeating
 * drag animation from the nearest item button to a target point, and a finger animation while an
 * item is being dragged. Injected signals control it. Category clicks and finger-up events start
 * an idle-timer coroutine stored in hand, finger-down cancels it and stops the drag hint, item
 * drag start launches the finger loop, and paint end stops it. Target points come from far or near
 * transforms, chosen by the main camera's z position.
 */
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeupGuideControl : TabTale.GameView
{

    [Inject] public DownEventSignal m_DownSingal { set; get; }
    [Inject] public UpEventSignal m_UpEventSingal { set; get; }
    [Inject] public Game.MakeupCategoryClickSignal m_CategoryBtnClickSignal { set; get; }
    [Inject] public Game.MakeupItemDragStartSignal m_ItemDragStartSignal { set; get; }
    [Inject] public CocoMakeupPaintEndSignal m_PaintEndSignal {set;get;}
    [SerializeField] GameObject m_EyeColor;
    [SerializeField] GameObject m_EyeShadow;
    [SerializeField] GameObject m_EyeLine;
    [SerializeField] GameObject m_EyeBrow;
    [SerializeField] GameObject m_EyeLash;
    [SerializeField] GameObject m_Lip;
    [SerializeField] GameObject m_Cheek;
    [SerializeField] GameObject m_PattingDown;
    [SerializeField] GameObject m_PattingUp;
    GameObject m_GuideTarget;
    /// <summary>
    /// Set when Painting is requested with index -1, so Play blinks m_PattingDown together with
    /// m_PattingUp.
    /// </summary>
    bool isPaintingDownTip;

    [SerializeField] CCGuideManager m_GuideManager;
    [SerializeField] Transform m_EyeBrowPos;
    [SerializeField] Transform m_EyePos;
    [SerializeField] Transform m_LipPos;
    [SerializeField] Transform m_CheekPos;
    [SerializeField] Transform m_PaintPos;
    CocoMakeupCategory category;
    List<Game.MakeupItemButton> itemDataList;
    public Vector3 endPos;
    Coroutine hand;
    [SerializeField]
    Transform[] m_FarPos;
    public Transform AbsPos;
    Coroutine finger;
    bool m_InFingerGuide;
    #region Override
    protected override void AddListeners()
    {
        base.AddListeners();
        m_CategoryBtnClickSignal.AddListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.AddListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.AddListener(OnItemEndDrag);
        m_DownSingal.AddListener(OnSceneDown);
        m_UpEventSingal.AddListener(OnSceneUP);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_CategoryBtnClickSignal.RemoveListener(getMakeupCategoryButton);
        m_ItemDragStartSignal.RemoveListener(OnMakeupItemStartDrag);
        m_PaintEndSignal.RemoveListener(OnItemEndDrag);
        m_DownSingal.RemoveListener(OnSceneDown);
        m_UpEventSingal.RemoveListener(OnSceneUP);
    }
    #endregion
    public void PlayPosGuide(ZenmeNia. CocoMakeupCategory category, int index = -1)
    {
        switch (category)
        {
            case CocoMakeupCategory.Painting:
                // Index -1 highlights both halves, 0 to 3 the upper half, and 4 or more the lower;
                // for example, index 5 selects m_PattingDown.
                if (index == -1)
                {
                    m_GuideTarget = m_PattingUp;
                    isPaintingDownTip = true;
                }
                else if (index < 4)
                    m_GuideTarget = m_PattingUp;
                else
                    m_GuideTarget = m_PattingDown;
                break;
            case CocoMakeupCategory.Cheek:
            case CocoMakeupCategory.Grease:
                m_GuideTarget = m_Cheek;
                break;
            case CocoMakeupCategory.Eyelash:
                m_GuideTarget = m_EyeLash;
                break;
            case CocoMakeupCategory.Eyeline:
                m_GuideTarget = m_EyeLine;
                break;
            case CocoMakeupCategory.Eyebrow:
                m_GuideTarget = m_EyeBrow;
                break;
            case CocoMakeupCategory.Eyeshadow:
                m_GuideTarget = m_EyeShadow;
                break;
            case CocoMakeupCategory.Eyecolor:
                m_GuideTarget = m_EyeColor;
                break;
            case CocoMakeupCategory.Lipgloss:
            case CocoMakeupCategory.Lipstick:
                m_GuideTarget = m_Lip;
                break;
        }
        // Any category not listed keeps the m_GuideTarget left by the previous call.
        StartCoroutine(Play());
    }
    private IEnumerator Play()
    {
        // Six toggles 0.35 s apart, about 2.1 s in total; the count is even, so the target returns
        // to its starting state before it is hidden explicitly.
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(0.35f);
            if (isPaintingDownTip)
                m_PattingDown.SetActive(!m_GuideTarget.activeSelf);
            m_GuideTarget.SetActive(!m_GuideTarget.activeSelf);
        }
        if (isPaintingDownTip)
        {
            isPaintingDownTip = false;
            m_PattingDown.SetActive(false);
        }
        m_GuideTarget.SetActive(false);
    }
    public void Stop()
    {
        // Also stops the hand and finger coroutines, because StopAllCoroutines covers every
        // coroutine on this component.
        StopAllCoroutines();
        if (m_GuideTarget != null)
            m_GuideTarget.SetActive(false);
        if (isPaintingDownTip)
        {
            isPaintingDownTip = false;
            m_PattingDown.SetActive(false);
        }
    }

    void OnSceneDown(FingerDownEvent downEvent)
    {
        // Cancels the idle timer and the drag loop while the player touches the scene; finger-up
        // starts a fresh timer.
        if (hand != null)
            StopCoroutine(hand);
        m_GuideManager.Drag.Stop();
    }
    void OnSceneUP(FingerUpEvent upEvent)
    {
        hand = StartCoroutine(StartKeepTime());
    }

    private void getMakeupCategoryButton(Game.MakeupCategoryButton pButton)
    {
        category = pButton.CategoryData.Category;
        // The first category click waits 1.5 s before the drag hint; every later start waits 5 s
        // of inactivity.
        if (One)
        {
            One = false;
            hand = StartCoroutine(StartKeepTime(true));
        }
        else
        {
            hand = StartCoroutine(StartKeepTime());
        }
    }
    bool One = true;
    IEnumerator StartKeepTime(bool isInit = false)
    {
        // StartCoroutine runs this first step before returning, so hand still refers to the
        // previous timer here, and that timer is stopped so only one drag loop runs.
        if (hand != null)
            StopCoroutine(hand);
        if (isInit)
        {
            yield return new WaitForSeconds(1.5f);
        }
        if(!isInit)
            yield return new WaitForSeconds(5F);
        InitTargetPosition(category);
        // Requires a GameMakeupFaceAndEyeSceneManage component on a parent object.
        GetComponentInParent<Game.GameMakeupFaceAndEyeSceneManage>().MakeCharacterFaceToCamera();
        // Replays the drag hint every 14 s until the coroutine is stopped by a finger-down, Stop
        // or a new timer.
        while (true)
        {
            m_GuideManager.Drag.Play(InitStartPosition().position, endPos, false);
            yield return new WaitForSeconds(14F);
        }
    }
    void InitTargetPosition(CocoMakeupCategory _category, bool noFar = false)
    {
        // A camera z above 0.7 counts as the far view; noFar forces the near transforms. m_FarPos
        // must hold four entries: 0 brow, 1 eyes, 2 cheek and painting, 3 lips.
        if (Camera.main.transform.position.z > 0.7f && !noFar)
        {
            switch (_category)
            {
                case CocoMakeupCategory.Eyebrow:
                    endPos = m_FarPos[0].position;
                    break;
                case CocoMakeupCategory.Eyecolor:
                case CocoMakeupCategory.Eyelash:
                case CocoMakeupCategory.Eyeline:
                case CocoMakeupCategory.Eyeshadow:
                    endPos = m_FarPos[1].position;
                    break;
                case CocoMakeupCategory.Cheek:
                case CocoMakeupCategory.Grease:
                    endPos = m_FarPos[2].position;
                    break;
                case CocoMakeupCategory.Lipgloss:
                case CocoMakeupCategory.Lipstick:
                    endPos = m_FarPos[3].position;
                    break;
                case CocoMakeupCategory.Painting:
                    endPos = m_FarPos[2].position;
                    break;
            }
        }
        else
        {
            switch (_category)
            {
                case CocoMakeupCategory.Eyebrow:
                endPos = m_EyeBrowPos.position;
                break;
            case CocoMakeupCategory.Eyecolor:
            case CocoMakeupCategory.Eyelash:
            case CocoMakeupCategory.Eyeline:
            case CocoMakeupCategory.Eyeshadow:
                endPos = m_EyePos.position;
                break;
            case CocoMakeupCategory.Cheek:
            case CocoMakeupCategory.Grease:
                endPos = m_CheekPos.position;
                break;
            case CocoMakeupCategory.Lipgloss:
            case CocoMakeupCategory.Lipstick:
                endPos = m_LipPos.position;
                break;
            case CocoMakeupCategory.Painting:
                    endPos = m_PaintPos.position;
                    break;
            }
        }
    }
    /// <summary>
    /// Picks the item button whose y position is closest to AbsPos; x is ignored. The large
    /// starting distance lets the first button always win the first comparison.
    /// </summary>
    Transform InitStartPosition()
    {
        itemDataList = GetComponentInParent<Game.GameMakeupUIControl>().ButtonList;
        float dis = 1000000.0f;
        Transform ansPos = null;
        foreach (var item in itemDataList)
        {
            float distance = Mathf.Abs(AbsPos.position.y - item.transform.position.y);
            if (distance < dis)
            {
                dis = distance;
                ansPos = item.transform;
            }
        }
        return ansPos;
    }

    private void OnMakeupItemStartDrag(Game.MakeupItemButton pButton)
    {
        PlayFinger(pButton.transform);
    }

    private void OnItemEndDrag(CocoMakeupCategory _category)
    {
        StopFinger();
    }

    /// <summary>
    /// 播放手指动画
    /// </summary>
    /// <param name="start">开始位置</param>
    public void PlayFinger(Transform start)
    {
        // Passing noFar uses the near face points whatever the camera position.
        InitTargetPosition(category, true);
        finger = StartCoroutine(PlayFignerEffect(start));
        m_InFingerGuide = true;
    }
    private IEnumerator PlayFignerEffect(Transform start)
    {
        // Each pass shows the finger once and waits 2 s plus 5 s. After the third showing, count
        // reaches 0 and is reset to 3, so the finger repeats every 7 s until StopFinger.
        int count = 3;
        while (true)
        {
            if (count > 0)
            {
                count--;
                m_GuideManager.ShowFinger(start.position, endPos, false);
                yield return new WaitForSeconds(2F);
            }
            if (count == 0)
                count = 3;
            yield return new WaitForSeconds(5F);
        }
    }
    /// <summary>
    /// 停止手指动画
    /// </summary>
    public void StopFinger()
    {
        // The flag keeps a paint end that follows no finger guide from calling
        // m_GuideManager.Stop.
        if (m_InFingerGuide)
        {
            if(finger!=null)
                StopCoroutine(finger);
            m_GuideManager.Stop();
            m_InFingerGuide = false;
        }
    }
}
