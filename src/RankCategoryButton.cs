/*
 * A tab button whose icon swaps between normal and focus sprites. On click it passes itself, with
 * its m_category, to onButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using ZenmeNia;
using Game;

/// <summary>
/// Rank界面个人或国家按钮
/// </summary>
public class RankCategoryButton : CocoUINormalButton
{
    public Action<RankCategoryButton> onButtonClick;
    
    [SerializeField]
    private Sprite m_NormalSprite;
    [SerializeField]
    private Sprite m_FocusSprite;
    [SerializeField]
    private Image m_Icon;
    
    public RankButtonCategory m_category;
    
    private bool isSelect;

    public void SetSelect(bool select)
    {
        isSelect = select;
        if (isSelect)
        {
            m_Icon.sprite = m_FocusSprite;
        }
        else
        {
            m_Icon.sprite = m_NormalSprite;
        }
    }
    
    protected override void OnClick()
    {
        base.OnClick();
        // Called without a null check, so onButtonClick must be assigned before the first click.
        onButtonClick(this);
    }
}
