using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Handles events associated with a session and propagates
    /// event notifications to its subscribers.
    /// </summary>
    public class SessionEventDelegator: ISessionEventDelegator, IDisposable
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        public SessionEventDelegator(Session session)
        {
            _session = session;
            // Subscribing here keeps the session referring to this delegator until Dispose
            // unsubscribes, so Dispose must be called.
            _session.SessionDisconnected += OnSessionDisconnected;
        }

        /// <summary>
        /// Cleans up resources.
        /// </summary>
        public void Dispose()
        {
            _session.SessionDisconnected -= OnSessionDisconnected;
        }

        /// <summary>
        /// Fires whenever the session terminates.
        /// </summary>
        public event EventHandler<SessionDisconnectedEventArgs> SessionDisconnected;

        /// <summary>
        /// Called when the OnBase session is terminated.
        /// </summary>
        /// <param name="sender">The <see cref="Session"/>.</param>
        /// <param name="e">The event args.</param>
        private void OnSessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            // The original sender is passed through, so subscribers see the session as sender, not
            // this delegator.
            SessionDisconnected?.Invoke(sender, e);
        }

        /// <summary>
        /// The OnBase session.
        /// </summary>
        private readonly Session _session;
    }
}
