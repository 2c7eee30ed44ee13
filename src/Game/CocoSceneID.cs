/*
 * Scene identifiers numbered implicitly from None at 0 to Intro at 29; None, CoverPage and Map
 * share values with ZenmeNia.Fake.CocoSceneID, and inserting a member anywhere but the end
 * renumbers every later scene.
 */
namespace Game
{
    public enum CocoSceneID
    {
        None,
        CoverPage,
        Map,
        Dressup,
        Learn,
        Photo,
        FixInstrument,
        Bath,
        InstrumentShop,
        Show,
        RecordingStudio,
        Coloring,
        Collection,
        Contest,
        CoverShoot,
        DressupClubCraze,
        DressupEclaires,
        DressupPopShop,
        DressupRMoney,
        DressupSunSports,
        Hairsalon,
        MakeupEyes,
        MakeupFace,
        NailSalon,
        Spa,
        Clinic,
        Gym,
        Makeup,
        Shaping,
        Intro
    }
}
