namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Enum for possible video capture modes.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// The mode when it is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Capture mode that captures and writes buffers into a file.
        /// </summary>
        File = 0,

        /// <summary>
        /// Capture mode that streams finished video buffers.
        /// </summary>
        Stream = 1,
    }
}
