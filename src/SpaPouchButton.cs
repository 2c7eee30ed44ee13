/*
 * Eye-bag brush. Each drag move raycasts the icon position onto the head collider and paints
 * continuously at the hit texture coordinate with the character's paint kit. The stroke is closed
 * when the ray misses. Target points in SpaData's pouch data are ticked off as the brush passes
 * close to them. When the last one is ticked, the pouch textures are erased, a face effect plays
 * and the drag ends itself. After that, a drag end dispatches this button's category and disables
 * further drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using Game;

/// <summary>
/// 眼膜按钮（刷子按钮）
/// </summary>
public class SpaPouchButton : SpaDragButton
{

    #region 初始化数据
    [SerializeField] GameObject m_Shadow;
    /// <summary>
    /// 遮罩图
    /// <para>遮罩图为白色通道，图片越白，涂抹越不清晰；图片越黑，涂抹越清晰</para>
    /// <para>贴图的 宽/高比需要等于 画布贴图的 宽/高比</para>
    /// <para>比如 记号笔贴图 32x32 ——> (1,1)</para>
    /// <para>画布贴图 128 x 64——> (2,1)</para>
    /// </summary>
    [SerializeField] public Texture2D brushMask;
    [SerializeField] public Texture2D canvasMask;
    [SerializeField] private SpaCategory m_category;

    Collider m_TargetCollider;
    CocoMakeupPaintKit m_MainMakeupKit;

    bool m_Finished = false;
    #endregion

    #region 初始化
    protected override void Start()
    {
        base.Start();
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // Clears the shared pouch progress when the button starts, so no point begins as finished.
        SpaData.Instance.m_PouchData.Clear();
        // Only the kit is cached; this button does not set a layer, pattern or brush size on it.
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
    }
    #endregion
    #region 事件
    /// <summary>
    /// 拖动开始
    /// </summary>
    /// <param name="eventData"></param>
    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        SpaData.CharacterControl.ShowPouchGuide();
        // Looping sound attached to this object; OnCCDragEnd stops it.
        CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/spa_08_eyebags", true);
    }

    /// <summary>
    /// 拖动过程
    /// </summary>
    /// <param name="eventData"></param>
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        // Painting stops once the points are done, even if the finger is still moving.
        if (!m_Finished)
        {
            Paint();
        }
    }

    /// <summary>
    /// 拖动结束
    /// </summary>
    /// <param name="eventData"></param>
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        SpaData.Instance.canDrag = true;
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.CharacterControl.spaAnimtion.Play(SpaData.Instance.CA_Spa_Standby);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        if (m_Finished)
        {
            m_NextSingal.Dispatch(m_category);
            isCanDrag = false;
        }
        CocoAudio.StopOnTarget(this.gameObject);
        // Closes the current stroke, so the next drag starts a new one.
        m_MainMakeupKit.PaintEnd();
        SpaData.CharacterControl.HidePouchGuide();
    }
    #endregion
    #region 逻辑方法
    void Paint()
    {
        Vector3 targetPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit rayHit = CCCollider.GetColliderHit(m_TargetCollider, targetPos);
        if (rayHit.collider != null)
        {
            PaintPouch(rayHit.textureCoord);
        }
        else
        {
            // Ends the stroke when the ray leaves the head, so the paint line does not bridge the
            // gap.
            m_MainMakeupKit.PaintEnd();
        }
    }

    void PaintPouch(Vector2 pTargetPos)
    {
        SpaItemData pouchData = SpaData.Instance.m_PouchData;
        // Saved before any point is marked, so the completion branch runs only on the move that
        // finishes the last point.
        bool isAllFinished = pouchData.IsAllFinished();
        if (isAllFinished)
        {
            return;
        }
        // Paints on every hit, whether or not a target point is nearby.
        m_MainMakeupKit.Paint(pTargetPos);
        int size = pouchData.m_PosData.Count;
        for (int i = 0; i < size; i++)
        {
            if (pouchData.IsFinished(i))
                continue;
            Vector2 pPosData = SpaData.Instance.m_PouchData.m_PosData[i];
            // The squared threshold 0.0005 is about 0.022 in UV; a difference of (0.02,0.01) gives
            // exactly 0.0005, which is not below the limit and does not count.
            if (Vector2.SqrMagnitude(pPosData - pTargetPos) < 0.0005f)
            {
                pouchData.AddFinished(i);
                SpaData.CharacterControl.ShowPouchGuide();
                if(!isAllFinished&&pouchData.IsAllFinished())
                {
                    m_Finished = true;
                    //清除材质
                    SpaData.CharacterControl.EraseTextures(SpaCategory.Pouch);
                    SpaData.CharacterControl.PlayFaceEffect();
                    OnCCDragEnd(null);
                }
                // At most one point is ticked per move.
                break;
            }
        }

    }
    #endregion

}
