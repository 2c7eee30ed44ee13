namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This enumerated type represents the state changes for the Video Overlay
    /// Visibility.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Enum for when be the state is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Enum for when the overlay UI is Shown.
        /// The optional location information will be provided.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Enum for when recording has Started.
        /// Additional information about the video file
        /// that will be used in the recording is also provided.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Enum for when the recording has Stopped.
        /// Additional information about the video file that will be used in the
        /// recording is provided.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// Enum for when the UI has been Dismissed.
        /// </summary>
        Dismissed = 4,
    }
}
