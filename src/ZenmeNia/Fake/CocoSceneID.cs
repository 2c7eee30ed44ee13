/*
 * Three scenes whose values match the first three of Game.CocoSceneID.
 */
namespace ZenmeNia.Fake
{
    public enum CocoSceneID
    {
        None,
        CoverPage,
        Map,
    }
}
