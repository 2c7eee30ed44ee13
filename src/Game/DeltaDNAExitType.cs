/*
 * Exit reasons with lowercase names; map is 0 and so the default.
 */
namespace Game
{
    public enum DeltaDNAExitType
    {
        map,
        done,
        appClose,
        other
    }
}
