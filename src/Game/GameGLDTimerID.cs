/*
 * Timer identifiers for three contest events, with None at 0 as the default.
 */
namespace Game
{
    public enum GameGLDTimerID
    {
        None,
        ContestUnevenBars,
        ContestBalanceBeam,
        ContestValut,
    }
}
