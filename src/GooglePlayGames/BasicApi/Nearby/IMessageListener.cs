namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Message listener interface.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when the remote endpoint is disconnected
        /// </summary>
        /// <param name="remoteEndpointId">
        /// Identifier for the endpoint that was disconnected
        /// </param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);

        /// <summary>
        /// Called when a message is received.
        /// </summary>
        /// <param name='remoteEndpointId'>
        /// Identifier for the endpoint which sent the message
        /// </param>
        /// <param name='data'>
        /// Byte array representing the message
        /// </param>
        /// <param name='isReliableMessage'>
        /// Flag indicating whether the message was sent via reliable mode
        /// </param>
        void OnMessageReceived(
            string remoteEndpointId, byte[] data, bool isReliableMessage);
    }
}
