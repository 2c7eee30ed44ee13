namespace Game
{
    /// <summary>The popup the map shows.</summary>
    public enum IsPopUpEnum
    {
        UnPop,
        RankPop
    }
}
