/*
 * Entry sources with lowercase names; mapButton is 0 and so the default.
 */
namespace Game
{
    public enum DeltaDNAEntryType
    {
        mapButton,
        done,
        invitationGoButton,
        suggestionpopup,
        fromCover,
        fromMap,
        fromOther
    }
}
