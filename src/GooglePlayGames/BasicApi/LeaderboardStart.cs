namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Values start at 1, so default(LeaderboardStart) is 0 and matches neither member.
  /// </summary>
  public enum LeaderboardStart
  {
    /// <summary>
    /// The current player is at the top of the leaderboard.
    /// </summary>
    TopScores = 1,

    /// <summary>
    /// The current player is centered on the leaderboard.
    ///
    /// Note that this requires a result to have been loaded for the player
    /// before using this for data retrieval; otherwise, TopScores will be
    /// used instead.
    /// </summary>
    PlayerCentered = 2,
  }
}
