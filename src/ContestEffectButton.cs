using System;
using UnityEngine;
using ZenmeNia;
using Game;

/// <summary>An effect tile of the show's effect panel: a tap reports its category and item.</summary>
public class ContestEffectButton : CocoUINormalButton
{
    public ContestCategory m_Category;
    public int m_Index;

    public Action<ContestCategory, int> onEffectClick = (c, i) => { };

    protected override void OnClick()
    {
        base.OnClick();
        onEffectClick(m_Category, m_Index);
    }
}
