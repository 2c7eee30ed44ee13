/*
 * Bone identifiers with the same names and values as ZenmeNia.Fake.CocoRoleBoneID.
 */
namespace Game
{
    public enum CocoRoleBoneID
    {
        None,
        Root,
        Head,
        Body,
    }
}
