namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// A class representing a listener for endpoint discovery events
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint matching the current advertisingId is
        /// found.
        /// </summary>
        /// <param name="discoveredEndpoint">
        /// The endpoint that was discovered
        /// </param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when an endpoint that was previously found is no longer
        /// being advertised.
        /// </summary>
        /// <param name="lostEndpointId">
        /// The endpoint that is being lost
        /// </param>
        void OnEndpointLost(string lostEndpointId);
    }
}
