using UnityEngine;
using ZenmeNia;

/// <summary>The last cell of a makeup item list: a tap sends the clear signal for the list's category.</summary>
public class MakeupClearButton : CocoScrollDragButton
{
    private CocoMakeupCategory m_Category;

    [Inject]
    public CocoMakeupClearSignal clearSignal { get; set; }

    public static MakeupClearButton CreateClearButton(Transform parent)
    {
        return CocoLoad.Instantiate<MakeupClearButton>("UI/button/MakeupClearButton", parent);
    }

    public void SetData(CocoMakeupCategory category)
    {
        m_Category = category;
    }

    protected override void OnClick()
    {
        base.OnClick();
        clearSignal.Dispatch(m_Category);
    }
}
