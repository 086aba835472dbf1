namespace Meldanix.Services.Client
{
    /// <summary>
    /// What a connection does when the server has lost its session.
    /// </summary>
    public enum SessionAction
    {
        /// <summary>
        /// Disconnect (the default when no handler is attached).
        /// </summary>
        Disconnect,
        /// <summary>
        /// Get a new session.
        /// </summary>
        Reconnect,
        /// <summary>
        /// Get a new session and send the request again.
        /// </summary>
        ReconnectAndResend,
        /// <summary>
        /// Stop what was being done.
        /// </summary>
        Abort,
        /// <summary>
        /// End the session for good.
        /// </summary>
        Terminate
    }
}
