using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when a connection needs a new session; the handler logs in again and gives the new
    /// session id (and, for domain-aware connections, the login information it used).
    /// </summary>
    public class ReconnectSessionEventArgs : EventArgs
    {
        public ReconnectSessionEventArgs(string sessionId)
        {
            SessionId = sessionId;
        }

        /// <summary>
        /// The session being replaced.
        /// </summary>
        public string SessionId { get; }

        /// <summary>
        /// The session the connection goes on with.
        /// </summary>
        public string NewSessionId { get; set; }

        /// <summary>
        /// The login information the new session was made with.
        /// </summary>
        public ServiceLoginInformation ServiceLoginInformation { get; set; }

        /// <summary>
        /// The results of the connect that made the new session.
        /// </summary>
        public ConnectProcessResults ConnectProcessResults { get; set; }
    }
}
