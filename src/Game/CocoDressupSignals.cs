using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>A dress-up tab was tapped.</summary>
    public class CocoDressupCategoryBtnClickSignal : Signal<CocoDressupCategoryButton> { }

    /// <summary>A free (or unlocked) dress-up item was tapped and put on.</summary>
    public class CocoDressupItemBtnClickSignal : Signal<CocoDressupItemButton> { }
}
