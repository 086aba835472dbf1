using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when the server no longer knows the session; the handler sets <see cref="Action"/>.
    /// </summary>
    public class SessionLostEventArgs : EventArgs
    {
        public SessionLostEventArgs(string sessionId)
        {
            SessionId = sessionId;
            Action = SessionAction.Disconnect;
        }

        /// <summary>
        /// The session that was lost.
        /// </summary>
        public string SessionId { get; }

        /// <summary>
        /// What the connection does next; Disconnect unless the handler says otherwise.
        /// </summary>
        public SessionAction Action { get; set; }
    }
}
