namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Enumeration of the various data sources we can have.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from cache (if no network connection), otherwise, go to network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read from network only. Ignore cache.
        /// </summary>
        ReadNetworkOnly
    }
}
