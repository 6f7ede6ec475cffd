using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Result of an attempt to initialize the Nearby Connections API.
    /// </summary>
    public enum InitializationStatus {
       /// <summary>
       /// Success is pinned to 0, and the next members follow as 1 and 2. Reordering them changes
       /// values that code compares against.
       /// </summary>
       Success = 0,
       VersionUpdateRequired,
       /// <summary>
       /// InternalError is last, so new statuses appended after it keep the existing numbers.
       /// </summary>
       InternalError
    }

    /// <summary>
    /// Listener for message-related events. All events will be raised from the Unity main thread.
    /// </summary>
    public interface IMessageListener
    {

        /// <summary>
        /// Called when a message is received from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">The endpoint that sent the message.</param>
        /// <param name="data">Data the remote endpoint sent.</param>
        /// <param name="isReliableMessage">True if message was sent reliably, false if unreliably.  Most clients don't need
        /// to care about this distinction.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint has disconnected from this application, or when an existing
        /// connection has been lost for an unknown reason (e.g. timeout after being backgrounded).
        /// </summary>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

   /// <summary>
   /// Listener for incoming discovery events.  All events will be raised from the Unity main thread.
   /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when a connectable endpoint has been discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">Endpoint that was discovered.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a remote endpoint disconnects or becomes unreachable. As with
        /// IMessageListener.OnRemoteEndpointDisconnected, this endpoint should no longer be connected
        /// to, but it can still be discovered by calling StartAdvertising if it becomes reachable later.
        /// </summary>
        /// <param name="lostEndpointId">ID of endpoint that is no longer reachable.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
