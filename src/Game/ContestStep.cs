/*
 * Contest flow steps numbered from None at 0 to ShowStore at 10, in declaration order.
 */
namespace Game
{
    public enum ContestStep
    {
        None,
        Start,
        SelectType,
        DesignStage,
        DesignDance,
        PlayDance,
        SaveVideo,
        ViewVideo,
        ShowFinalScore,
        GetPride,
        ShowStore
    }
}
