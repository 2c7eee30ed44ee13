/*
 * Matches the first six values of Game.CocoRoleRendererID, 0 to 5.
 */
namespace ZenmeNia.Fake
{
    public enum CocoRoleRendererID
    {
        None,
        Head,
        Body,
        Eyelash,
        EyeBall,
        EyeBrow,
    }
}
