/*
 * Drag button for the nose strip, used in two passes. On the first finished drag InUsing is set
 * and PasteOn moves the strip to EndPos on the face, then reports OnMoveEnd(this, true).
 * PrepareRemove, called from outside, fills a progress bar while drags are blocked and then makes
 * the icon blink. The next finished drag runs Remove, which brings the strip back under the root
 * given to PrepareRemove and reports OnMoveEnd(this, false). While a drag is in progress the
 * character faces the camera, eye opening is turned off and SpaData's own dragging is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 收紧毛孔 - 鼻贴按钮（拖拽按钮）
/// </summary>
public class SpaNosestripButton : SpaDragButton
{
    /// <summary>
    /// 拖动结束事件
    /// </summary>
    public System.Action OnDragEnd = delegate { };
    /// <summary>
    /// 移动完成事件
    /// </summary>
    public System.Action<SpaNosestripButton, bool> OnMoveEnd = delegate { };

    #region 初始化数据

    /** 在使用中 */
    private bool InUsing;
    /** 移动结束目标 */
    private Vector3 EndPos = new Vector3(-60f, 392f, 0);
    /** 是否可拖动 */
    private bool canDrag = true;

    /** 等待协程 */
    private Coroutine m_WaitCoroutine;

    [SerializeField] GameObject m_Shadow;
    /// <summary> 进度条 </summary>
    [SerializeField] Image m_ProcessImage;
    [SerializeField] private SpaCategory m_category;

    /** 移动速度 */
    [SerializeField] private float speed = 1;
    /** 进度条速度 */
    private float processSpeed = 0.6f;
    /** 进度条 */
    private float GetProcessBarValue { get { return m_ProcessImage.gameObject.activeSelf ? m_ProcessImage.fillAmount : 0; } }
    private float m_Amount;

    #endregion

    #region 事件

    /// <summary>
    /// 重写拖动开始
    /// </summary>
    /// <param name="eventData">事件类</param>
    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.gameObject.SetActive(false);
        }

        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;

        // Stops the blink loop started by PrepareRemove, so the icon stops toggling as soon as the
        // strip is picked up again.
        if (m_WaitCoroutine != null)
            StopCoroutine(m_WaitCoroutine);
        // The blink may have stopped on a hidden frame, so the icon is shown again explicitly.
        m_Icon.gameObject.SetActive(true);

        // InUsing means the strip is already on the face, so this drag is pulling it off.
        if (InUsing)
        {
            ZenmeNia.CocoAudio.PlaySound("sound_effect/spa_06_nosepaste_down", false);
        }
    }

    /// <summary>
    /// 重写拖动过程
    /// </summary>
    /// <param name="eventData">事件类</param>
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        // Stores the current local position in the inherited m_StartLocalPos on every move.
        m_StartLocalPos = transform.localPosition;
    }

    /// <summary>
    /// 重写拖动结束
    /// </summary>
    /// <param name="eventData">事件类</param>
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        if (InUsing)
        {
            StartCoroutine(Remove());
        }
        else
        {
            // Set before PasteOn starts, so the next completed drag goes down the removal branch.
            InUsing = true;
            OnDragEnd();
            StartCoroutine(PasteOn());
        }

    }

    #endregion
    #region 协程
    /// <summary>
    /// 拿下来前的等待
    /// </summary>
    private IEnumerator WaitForRemve()
    {
        m_ProcessImage.gameObject.SetActive(true);
        canDrag = false;
        // Starts from the fill amount the image already has, because nothing resets it here, and
        // rises by 0.6 per second; from 0 it takes about 1.67 s to reach 1. Dragging stays blocked
        // until then.
        while (GetProcessBarValue < 1)//进度条
        {
            float pAmount = GetProcessBarValue + Time.deltaTime * processSpeed;
            pAmount = Mathf.Clamp(pAmount, 0, 1);
            SetProcessBarValue(pAmount);
            yield return new WaitForEndOfFrame();
        }

        canDrag = true;
        m_ProcessImage.gameObject.SetActive(false);
        // Endless loop that flips the icon every 0.5 s. Only the StopCoroutine in OnCCDragStart
        // ends it.
        while (true)
        {
            var active = m_Icon.gameObject.activeSelf;
            m_Icon.gameObject.SetActive(!active);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 移动到列表
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    private IEnumerator MoveTo(Vector3 pos, Vector3 scale)
    {
        // Cancels any tween still running on this object, so a new move never fights an old one.
        LeanTween.cancel(gameObject);
        // Duration grows with distance: 500 units at speed 1 gives 500 * 0.001 / 1 = 0.5 s, and a
        // higher speed shortens it.
        float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / speed;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(gameObject, scale, moveTime).setEase(LeanTweenType.easeOutQuad);
        // Waits for the same duration as the tweens instead of using a tween callback, so
        // OnMoveEnd fires when the movement ends.
        yield return new WaitForSeconds(moveTime);
    }

    /// <summary>
    /// 贴到脸上
    /// </summary>
    /// <returns></returns>
    private IEnumerator PasteOn()
    {
        //铺贴音效
        ZenmeNia.CocoAudio.PlaySound("sound_effect/spa_05_nosepaste_up", false);
        transform.SetParent(m_PlantControl.transform.parent);
        // On safe-area screens the face target is shifted 46 units down.
        if (Game.GameGlobalData.IsSafeArea())
        {
            EndPos += new Vector3(0, -46, 0);
        }
        yield return StartCoroutine(MoveTo(EndPos, Vector3.one));
        OnMoveEnd(this, true);
    }

    /// <summary>
    /// 移回列表
    /// </summary>
    /// <returns></returns>
    private IEnumerator Remove()
    {
        SpaData.CharacterControl.PlayFaceEffect();
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.CharacterControl.spaAnimtion.SwitchAnimation();

        transform.SetParent(m_DragRoot);
        // Snaps to half size first, so the strip grows to 0.9 on its way back to the list.
        transform.localScale = Vector3.one * 0.5f;
        yield return StartCoroutine(MoveTo(Vector3.zero, Vector3.one * 0.9f));
        OnMoveEnd(this, false);
    }

    #endregion

    /// <summary>
    /// 拿下来
    /// </summary>
    /// <param name="posTrans">父级</param>
    public void PrepareRemove(Transform posTrans)
    {
        // Puts the given parent into the inherited m_DragRoot, which Remove later uses as the
        // return parent.
        m_DragRoot = posTrans;
        // The handle is kept so OnCCDragStart can stop the blinking.
        m_WaitCoroutine = StartCoroutine(WaitForRemve());
    }

    /// <summary>
    /// 设置进度
    /// </summary>
    /// <param name="pValue">值</param>
    void SetProcessBarValue(float pValue)
    {
        m_ProcessImage.fillAmount = pValue;
    }
}
