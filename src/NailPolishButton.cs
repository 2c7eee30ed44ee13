/*
 * Paints nail polish by dragging a tool. On drag start the icon is hidden and the tool is shown at
 * the drag position, and the nail control is given this item's paint pattern. Each move paints at
 * the screen point of m_PaintTrans. When the move-back ends, the icon returns and the tool is
 * hidden again. Unpurchased items end the drag before painting begins.
 */
using UnityEngine;
using ZenmeNia;

public class NailPolishButton : NailItemButton
{
    #region instantiate
    [SerializeField]
    private UnityEngine.UI.Image    m_Icon;

    [SerializeField]
    private UnityEngine.UI.Image    m_Tool;

    [SerializeField]
    private Transform               m_PaintTrans;
    #endregion

    [SerializeField]
    private Transform m_DragPos;
    [SerializeField]
    private Transform m_DefaultPos;

    private CocoMakeupPattern m_Parttern;

    private bool m_IsGuided;

    protected override void Init()
    {
        base.Init();

        CocoSprite.SetSprite(m_Icon, m_Data.GetIconPath());
        CocoSprite.SetSprite(m_Tool, m_Data.GetToolPath());
    }

    protected override void OnItemDragStart()
    {
        base.OnItemDragStart();

        if (!m_ButtonState.IsPurchased)
        {
            m_ButtonState.Work();
            OnCCDragEnd(null);
            return;
        }

        // The tool's parent object is shown and moved, not the tool image alone, so children
        // placed with it move too.
        m_Icon.gameObject.SetActive(false);
        m_Tool.transform.parent.gameObject.SetActive(true);
        m_Tool.transform.parent.localPosition = m_DragPos.localPosition;
        m_NailControl.SetPaintPattern(m_Data.category, m_Data.texture_index);
        m_IsGuided = false;
    }

    protected override void OnItemDragMove()
    {
        base.OnItemDragMove();

        Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);

        // The callback marks the item as used and hides the guide only on its first call in each
        // drag, via m_IsGuided.
        m_NailControl.Paint(pos, () =>
        {
            m_IsUsed = true;
            if (!m_IsGuided)
            {
                m_IsGuided = true;
                m_GuideContorl.HideGuide(m_Data.category);
            }
        });
    }

    protected override void OnMoveBackFinish()
    {
        base.OnMoveBackFinish();
        m_Icon.gameObject.SetActive(true);
        m_Tool.transform.parent.gameObject.SetActive(false);
        // Restoring the default position here, not at drag end, keeps the tool in place until the
        // move-back has finished.
        m_Tool.transform.parent.localPosition = m_DefaultPos.localPosition;
    }
}
