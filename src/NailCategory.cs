/// <summary>
/// The nail salon's tabs, in list order.
/// </summary>
public enum NailCategory
{
    Shape,
    Polish,
    Sticker,
    Pattern,
    Rhinestone,
    Ring,
    Bracelets,
}

public static class NailCategoryNames
{
    /// <summary>The lower-case name used in asset paths and keys: Polish gives "polish".</summary>
    public static string Get(this NailCategory category)
    {
        return category.ToString().ToLower();
    }
}
