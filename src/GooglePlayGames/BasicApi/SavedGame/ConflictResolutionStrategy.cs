namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Possible conflict resolution strategies when opening a game
    /// for writing.
    /// </summary>
    public enum ConflictResolutionStrategy {

        /// <summary>
        /// Conflict resolution strategy for resolving a conflict based
        /// on the greatest accumulated playtime.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Conflict resolution strategy for the original's metadata and
        /// data will be chosen.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Conflict resolution strategy for the unmerged's metadata and
        /// data will be chosen.
        /// </summary>
        UseUnmerged,

        /// <summary>
        /// Conflict resolution strategy for resolving a conflict manually.
        /// In this mode, the specified conflict callback will be called.
        /// </summary>
        UseManual,


        /// <summary>
        /// Value 4. This keeps the last version known to be good, resolved without the manual
        /// conflict callback.
        /// </summary>
        UseLastKnownGood,

        /// <summary>
        /// Value 5. This keeps whichever version was saved most recently, also without the manual
        /// callback.
        /// </summary>
        UseMostRecentlySaved
    };
}
