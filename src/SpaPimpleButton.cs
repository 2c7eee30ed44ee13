/*
 * Pimple tool, used for two categories: PimpleSwab cleans a spot and Pimple places a needle mark.
 * Each drag move raycasts from the icon's screen point onto the head collider. If the hit texture
 * coordinate is close to a stored pimple position this tool has not treated yet, a single dab is
 * painted there with the character's shared paint kit, the index is recorded and the guide,
 * particle and sounds play. The task is finished only when both the swab list and the pimple list
 * hold seven entries. The drag that causes this dispatches Pimple and disables further dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenmeNia;

public class SpaPimpleButton : SpaDragButton
{
    [SerializeField] GameObject m_Shadow;
    [SerializeField] private SpaCategory m_category;
    /// <summary>
    /// 遮罩图
    /// <para>遮罩图为白色通道，图片越白，涂抹越不清晰；图片越黑，涂抹越清晰</para>
    /// <para>贴图的 宽/高比需要等于 画布贴图的 宽/高比</para>
    /// <para>比如 记号笔贴图 32x32 ——> (1,1)</para>
    /// <para>画布贴图 128 x 64——> (2,1)</para>
    /// </summary>
    [SerializeField] public Texture2D brushMask;
    /// <summary>
    /// Used as the pattern for every dab, through a CocoMakeupPattern with BrushArea fill.
    /// </summary>
    [SerializeField] public Texture2D canvasMask;


    MeshCollider m_TargetCollider;
    CocoMakeupPaintKit m_MainMakeupKit;
    CocoMakeupPattern m_Patten;
    bool m_Finished = false;
    ParticleSystem singleEffectParticle;

    protected override void Start()
    {
        base.Start();
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        // The pattern is built once here and handed to the shared kit on each press.
        m_Patten = new CocoMakeupPattern(canvasMask, CocoMakeupPattern.FillMode.BrushArea);
        // Uses the first ParticleSystem found under the parent, which can include this button's
        // own children.
        singleEffectParticle = transform.parent.GetComponentInChildren<ParticleSystem>();
    }
    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        //初始化画笔粒子色
        if(press)
        {
            // The paint kit is shared with other tools, so its layer, pattern and brush size are
            // set again on every press, before any painting.
            InitMainMakeupKitData();
        }
    }

    /// <summary>
    /// 初始化工具数据
    /// </summary>
    void InitMainMakeupKitData()
    {
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
        m_MainMakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MainMakeupKit.CurrentPattern = m_Patten;
        m_MainMakeupKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if(!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        m_Shadow.SetActive(false);
        // Records whether the task was already done when the drag began, so only a drag that
        // completes it dispatches the next step.
        m_Finished = IsFinished();
        SpaData.CharacterControl.ShowPimpleGuide(m_category);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        Paint();
    }
    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        m_Shadow.SetActive(true);
        SpaData.Instance.canDrag = true;
        if (!m_Finished&&IsFinished())
        {
            m_NextSingal.Dispatch(SpaCategory.Pimple);
            isCanDrag = false;
        }
        SpaData.CharacterControl.HidePimpleGuide();
        SpaData.CharacterControl.SetEyeOpenEnable(true);
    }

    void Paint()
    {
        Vector3 targetPos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        RaycastHit rayHit = CCCollider.GetColliderHit(m_TargetCollider, targetPos);
        if (rayHit.collider != null)
        {
            // Completion is checked before painting so the end is triggered only by the stroke
            // that finishes the set.
            bool finished = IsFinished();
            // The category decides which list is checked and filled: swab marks or needle marks.
            if (m_category==SpaCategory.PimpleSwab)
            {
                PaintSwab(rayHit.textureCoord, targetPos);
            }
            if(m_category == SpaCategory.Pimple)
            {
                PaintZhen(rayHit.textureCoord, targetPos);
            }
            if(!finished && IsFinished())
            {
                SpaData.CharacterControl.PlayFaceEffect();
                OnCCDragEnd(null);
            }
        }
    }

    /// <summary>
    /// 贴丑针
    /// </summary>
    /// <param name="pTargetPos"></param>
    /// <param name="screenPos">丑针在屏幕位置</param>
    void PaintZhen(Vector2 pTargetPos,Vector3 screenPos)
    {
        int size = SpaData.Instance.m_PimplePos.Length;
        for (int i = 0; i < size; i++)
        {
            // Each index counts only once per tool.
            if (SpaData.CharacterControl.ContainsPimpleZhen(i))
                continue;
            Vector2 pPosData = SpaData.Instance.m_PimplePos[i];
            // The squared threshold 0.001 allows about 0.032 in UV space; a hit at (0.50,0.50)
            // next to a pimple at (0.52,0.51) gives 0.0004 + 0.0001 = 0.0005, so it counts.
            if (Vector2.SqrMagnitude(pPosData - pTargetPos) < 0.001f)
            {
                CocoAudio.PlaySound("sound_effect/spa_03_acne", false);
                // Paint followed directly by PaintEnd leaves one separate dab and no continuous
                // stroke.
                m_MainMakeupKit.Paint(pPosData);
                m_MainMakeupKit.PaintEnd();
                SpaData.CharacterControl.AddPimple(i);
                //播放气泡表情，闭眼表情
                List<CCAnimationData> outAnim = new List<CCAnimationData>();
                // Queues a pain face and then closed eyes as one animation list.
                outAnim.Add(SpaData.Instance.CA_Face_Pain);
                outAnim.Add(SpaData.Instance.CA_Spa_CloseEyes);
                SpaData.Instance.m_CharacterControl.spaAnimtion.PlayList(outAnim);
                SpaData.CharacterControl.ShowPimpleGuide(m_category);
                // uiCamera turns the screen point into a world position for the burst particle.
                singleEffectParticle.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
                singleEffectParticle.Play();
                CocoAudio.PlaySound("sound_effect/button_click_03", false);
                // At most one pimple is treated per drag move.
                break;
            }
        }
    }

    /// <summary>
    /// 贴清洁棉签
    /// </summary>
    /// <param name="pTargetPos"></param>
    /// <param name="screenPos">棉签在屏幕位置</param>
    void PaintSwab(Vector2 pTargetPos,Vector3 screenPos)
    {
        int size = SpaData.Instance.m_PimplePos.Length;
        for (int i = 0; i < size; i++)
        {
            if (SpaData.CharacterControl.ContainsPimpleSwab(i))
                continue;
            Vector2 pPosData = SpaData.Instance.m_PimplePos[i];
            if (Vector2.SqrMagnitude(pPosData - pTargetPos) < 0.001f)
            {
                CocoAudio.PlaySound("sound_effect/spa_04_cottonswabs", false);
                m_MainMakeupKit.Paint(pPosData);
                m_MainMakeupKit.PaintEnd();
                SpaData.CharacterControl.AddPimpleSwab(i);
                SpaData.CharacterControl.ShowPimpleGuide(m_category);
                singleEffectParticle.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
                singleEffectParticle.Play();
                CocoAudio.PlaySound("sound_effect/button_click_03", false);
                break;
            }
        }
    }

    bool IsFinished()
    {
        // Needs exactly seven entries in both lists, so both tools have to finish before the step
        // is complete.
        if (SpaData.CharacterControl.m_PimpleSwabData.Count == 7 &&SpaData.CharacterControl.m_PimpleData.Count == 7)
        {
            return true;
        }
        return false;
    }
}
