namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Event visibility types.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Event visibility is hidden.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Event visibility is revealed.
        /// </summary>
        Revealed
    }
}
