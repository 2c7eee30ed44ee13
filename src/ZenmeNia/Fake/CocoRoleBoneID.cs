/*
 * Same names and values as Game.CocoRoleBoneID, 0 to 3.
 */
namespace ZenmeNia.Fake
{
    public enum CocoRoleBoneID
    {
        None,
        Root,
        Head,
        Body,
    }
}
