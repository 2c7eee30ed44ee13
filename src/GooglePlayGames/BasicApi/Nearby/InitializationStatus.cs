namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// An enumeration of the results of an initialization attempt.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// The initialization was successful.
        /// </summary>
        Success,

        /// <summary>
        /// The app is using an old version of the interface to Nearby and should update.
        /// </summary>
        VersionUpdateRequired,

        /// <summary>
        /// An internal error has occurred within the library
        /// </summary>
        InternalError
    }
}
