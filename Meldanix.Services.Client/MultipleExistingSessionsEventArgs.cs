using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when more than one existing session could be joined; the handler picks one.
    /// </summary>
    public class MultipleExistingSessionsEventArgs : EventArgs
    {
        /// <summary>
        /// The session to join.
        /// </summary>
        public string SessionId { get; set; }
    }
}
