namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A representation of Android's Gravity so we can describe the placement
    /// of various popups.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// These are Android Gravity values; combine them by OR, e.g. TOP | CENTER_HORIZONTAL = 49.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }
}
