namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Quality levels available for video capture.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Unknown is -1, so the zero default is SD, not Unknown.
        /// </summary>
        Unknown = -1,

        SD = 0,

        HD = 1,

        XHD = 2,

        FullHD = 3,
    }
}
