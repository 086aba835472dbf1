using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Describes the event arguments that are generated when a <see cref="Session" /> is disconnected.
    /// </summary>
    /// 
    /// <see cref="Session.Disconnected" />
    public class SessionDisconnectedEventArgs : EventArgs
    {
        private Session _session;

        /// <summary>
        /// The session is held as given so handlers can tell which connection ended.
        /// </summary>
        internal SessionDisconnectedEventArgs(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Gets the <see cref="Session" /> that represents the disconnected OnBase Client.
        /// </summary>
        public Session Session
        {
            get { return _session; }
        }
    }
}
