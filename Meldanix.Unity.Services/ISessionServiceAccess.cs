namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract for the session: the current user, system properties, password expiry, ping and
    /// disconnecting.
    /// </summary>
    internal interface ISessionServiceAccess
    {
        /// <summary>
        /// Ends the session, so no other call on this interface should follow it.
        /// </summary>
        void Disconnect();
        User GetCurrentUser();
        /// <summary>
        /// Retrieves the static cache key for the connection
        /// </summary>
        /// <returns>the cache key</returns>
        string GetStaticCacheKey();

        /// <summary>
        /// Retrieves the system properties
        /// </summary>
        /// <returns>the system properties</returns>
        SystemProperties GetSystemProperties();

        /// <summary>
        /// Lets the caller find out whether the current user must change their password.
        /// </summary>
        bool HasPasswordExpired();

        /// <summary>
        /// Sends a ping to the server.  Should raise an exception if a problem sending the ping occurs.
        /// </summary>
        /// <returns>true if ping was received, throws an exception if ping was not sent</returns>
        bool Ping();
    }
}
