/*
 * The same eleven languages, 0 to 10, in the same order as Game.CocoLanguage, so a cast keeps the
 * name.
 */
namespace ZenmeNia.Fake
{
    public enum CocoLanguage
    {
        English,
        ChineseSimplified,
        Japanese,
        Korean,
        ChineseTraditional,
        Russia,
        French,
        Italien,
        German,
        Spanish,
        Portuguese,
    }
}
