/*
 * Store item identifiers, from None at -1 to Doctor at 16, grouped by explicit anchors.
 */
namespace Game
{
    public enum CocoStoreID
    {
        None = -1,
        FullVersion = 0,

        AllItems = 1,
        NoAds = 2,

        //配饰类 3 - 8
        HairSalon = 3,
        CoverShoot,
        Spa,
        WeddingCeremony,
        UltimateDance,
        DanceTime,

        //道具类 9 - 12
        DanceMoves = 9,
        Contest,
        Eclaire,
        RMoney,

        //活动类 13 - 16
        Learn = 13,
        FixIns,
        Bath,
        Doctor,
    }
}
