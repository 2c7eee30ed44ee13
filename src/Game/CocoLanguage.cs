/*
 * Eleven languages numbered 0 to 10, in the same order as ZenmeNia.Fake.CocoLanguage.
 */
namespace Game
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
