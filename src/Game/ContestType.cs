namespace Game
{
    /// <summary>The contest's events; a video keeps the one it was danced in (the contest here is Floor).</summary>
    public enum ContestType
    {
        Floor,
        UnevenBars,
        BalanceBeam,
        Vault,
    }
}
