namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A class representing the TimeSpan for leaderboard.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Select scores that were achieved today.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Select scores that were achieved this week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Select scores that were achieved
        /// since the creation of the application.
        /// </summary>
        AllTime = 3,
    }
}
