using strange.extensions.signal.impl;

/// <summary>The shaping screen's categories, in the order its list shows them.</summary>
public enum ShapingCategory
{
    Eyebrow,
    Eyecolor,
    Eye,
    Face,
    Mouth,
    Nose,
    Skin
}

public class ShapingCategoryClickSignal : Signal<ShapingCategoryButton>
{
}

public class ShapingItemClickSignal : Signal<ShapingItemButton>
{
}

/// <summary>The role's new name.</summary>
public class ShapingNameChangeSignal : Signal<string>
{
}
