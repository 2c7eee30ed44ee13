/*
 * Positions a guide hand over the face. For a given category it aims MakeupGestureMove at the
 * matching eyebrow, eye, cheek, lip or paint anchor and starts the hand animation. A finger-down
 * stops the hand. A finger-up restarts it and, after 3 s, moves it to the item button that is
 * closest to this object vertically.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using TabTale;
using ZenmeNia;

namespace Game
{
public class MakeupGestureManager : GameView {

    [SerializeField]
    MakeupGestureMove makeupGestureMove;
    [SerializeField]
    Transform m_EyeBrowPos;
    [SerializeField]
    Transform m_EyePos;
    [SerializeField]
    Transform m_LipPos;
    [SerializeField]
    Transform m_CheekPos;
    [SerializeField]
    Transform m_PaintPos;
        
    [Inject]
    public DownEventSignal m_DownSingal { get; set; }
    [Inject]
    public UpEventSignal m_UpEventSingal { get; set; }
    CocoMakeupCategory category;
    List<MakeupItemButton> itemDataList;

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }

    void getMakeupCategoryButton(MakeupCategoryButton pButton)
    {
        category = pButton.CategoryData.Category;
        InitTargetPosition(category);
        // Passing true makes the hand wait 5 s before its first pass.
        makeupGestureMove.StartGesture(true);
    }

    void OnSceneDown(FingerDownEvent downEvent)
    {
        makeupGestureMove.stop();
    }
    void OnSceneUP(FingerUpEvent upEvent)
    {
        StartCoroutine(StartKeepTime()); 
    }

    IEnumerator StartKeepTime()
    {
        makeupGestureMove.StartGesture(true);
        yield return new WaitForSeconds(3f);
        makeupGestureMove.transform.position = InitStartPosition().position;
    }

    void InitTargetPosition(CocoMakeupCategory _category)
    {
        Debug.LogError(_category);
        // The eye categories share one anchor; categories not listed leave the previous target
        // unchanged.
        switch (_category)
        {
            case CocoMakeupCategory.Eyebrow:
                makeupGestureMove.m_ToPos = m_EyeBrowPos.position;
                break;
            case CocoMakeupCategory.Eyecolor:
            case CocoMakeupCategory.Eyelash:
            case CocoMakeupCategory.Eyeline:
            case CocoMakeupCategory.Eyeshadow:
                makeupGestureMove.m_ToPos = m_EyePos.position;
                break;
            case CocoMakeupCategory.Cheek:
            case CocoMakeupCategory.Grease:
                Debug.LogError("cheek");
                makeupGestureMove.m_ToPos = m_CheekPos.position;
                break;
            case CocoMakeupCategory.Lipgloss:
            case CocoMakeupCategory.Lipstick:
                Debug.LogError("lip");
                makeupGestureMove.m_ToPos = m_LipPos.position;
                break;
            case CocoMakeupCategory.Painting:
                makeupGestureMove.m_ToPos = m_PaintPos.position;
                break;
        }
    }
	Transform InitStartPosition()
    {
        // Picks the item closest to this object by vertical distance only; for example, items 40
        // and 10 units away give the one at 10, and an empty list gives null.
        float _distance = 1000000f;
        Transform _returnTransform = null;
        foreach(var item in itemDataList )
        {
            float _distanceY = Mathf.Abs(transform.position.y - item.transform.position.y);
            if (_distanceY < _distance)
            {
                _distance = _distanceY;
                _returnTransform = item.transform;
            }
        }
        return _returnTransform;
    }
}
}
