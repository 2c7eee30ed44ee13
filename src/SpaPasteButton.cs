/*
 * Cucumber slice that handles raw pointer events itself instead of using the drag base class. A
 * press enlarges it and locks the character's face and eyes, a drag makes it follow the pointer,
 * and a release runs Paste or Remove depending on m_Status. Both coroutines set Freeze first, so
 * input is ignored while the slice moves. They report completion through onPasteFinished and
 * onRemoveFinished. PrepareRemove switches the status to Remove and starts a blink that shows the
 * slice can go back to the tray.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 化妆品按钮（贴士）
/// </summary>
public class SpaPasteButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
{
    /// <summary>
    /// Freeze blocks every pointer handler. In the code here only PrepareRemove takes the button
    /// out of Freeze, by setting Remove.
    /// </summary>
    private enum Status
    {
        Paste,//贴上
        Remove,//移除状态
        Freeze,//贴上去之后不能触摸
    }
    Status m_Status;
    public Action<SpaPasteButton> onPasteFinished;
    public Action<SpaPasteButton> onRemoveFinished;
    [SerializeField] Image m_IconImage;

    [SerializeField] float m_TargetScale = 1;
    [SerializeField] float m_TrayScale = 0.6f;
    [SerializeField] float m_DragScale = 1.1f;
    [SerializeField] float m_AutoMoveSpeed = 1;
    SpaPlantControl m_PlantControl;
    Transform m_OriginParent;
    Transform m_TrayPosTrans;

    Coroutine m_WaitCoroutine;

    void Start()
    {
        m_Status = Status.Paste;
        // The starting parent is remembered so Paste can return to it before it measures the drop
        // position.
        m_OriginParent = transform.parent;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        ZenmeNia.CocoAudio.PlaySound(Game.CocoAudioID.Button_Click_01, false);
        transform.localScale = Vector3.one * m_DragScale;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        SpaData.Instance.isPasteMask = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        switch (m_Status)
        {
            case Status.Paste:
                StartCoroutine(Paste());
                break;
            case Status.Remove:
                StartCoroutine(Remove());
                break;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CanTouch)
        {
            return;
        }
        // Turns the screen point into a UI world position, so the slice stays under the finger.
        transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
    }

    private bool CanTouch
    {
        get
        {
            if (m_Status == Status.Freeze)
            {
                return false;
            }
            return true;
        }
    }

    IEnumerator MoveIconTo(Vector3 pos)
    {
        LeanTween.cancel(gameObject);
        // Same timing rule as the strip movement: 300 units at m_AutoMoveSpeed 1 takes 300 * 0.001
        // = 0.3 s.
        float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / m_AutoMoveSpeed;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(moveTime);
    }

    IEnumerator Paste()
    {
        ZenmeNia.CocoAudio.PlaySound("sound_effect/spa_11_cucumber", false);
        m_Status = Status.Freeze;
        //传送到父级，在突出显示
        transform.SetParent(m_OriginParent);
        // The nearest face position is looked up in m_OriginParent's local space, the same space
        // that MoveIconTo tweens in.
        Vector3 pos = SpaData.Instance.GetCucumberNearPos(transform.localPosition);

        yield return StartCoroutine(MoveIconTo(pos));
        //转移到可操作父级
        transform.SetParent(m_PlantControl.transform.parent);
        // Once the slice has landed it goes under the plant control's parent and gets its final
        // pasted scale.
        transform.localScale = Vector3.one * m_TargetScale;
        //完成回调
        if (onPasteFinished != null)
        {
            onPasteFinished(this);
        }
    }

    IEnumerator Remove()
    {
        // If the blink is running it is stopped and the image is turned on again, so the slice
        // never ends up hidden.
        if(m_Status== Status.Remove&&m_WaitCoroutine!=null)
        {
            StopCoroutine(m_WaitCoroutine);
            m_WaitCoroutine = null;
            m_IconImage.enabled = true;
        }
        m_Status = Status.Freeze;
        // The tray transform comes from PrepareRemove, and tweening to the local zero point lands
        // the slice on it.
        transform.SetParent(m_TrayPosTrans);
        yield return StartCoroutine(MoveIconTo(Vector3.zero));
        transform.localScale = Vector3.one * m_TrayScale;
        if(onRemoveFinished!=null)
        {
            onRemoveFinished(this);
        }
    }

    /// <summary>
    /// 推荐回托盘
    /// </summary>
    public void PrepareRemove(Transform posTrans)
    {
        m_TrayPosTrans = posTrans;
        m_Status = Status.Remove;
        m_WaitCoroutine = StartCoroutine(PromptForRemove());
    }

    IEnumerator PromptForRemove()
    {
        // Waits 0.5 s before the first toggle, then flips the image every 0.5 s until Remove stops
        // the loop.
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            m_IconImage.enabled = !m_IconImage.enabled;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
