/*
 * Exposes a Session as an IPlatformRuntimeServicesAuthContext. AsAuthContext wraps the session in
 * an adapter that reads the session's ID and data source name on each access and relays the
 * session's disconnect event. The adapter subscribes to the session event when the first handler
 * is added and unsubscribes when its last handler is removed.
 */
using System;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Core.PlatformRuntimeServicesExtensions
{
    public static class PlatformRuntimeServicesExtensions
    {
        public static IPlatformRuntimeServicesAuthContext AsAuthContext(this Session session)
        {
            return new SessionPlatformRuntimeServicesAuthContext(session);
        }
    }

    internal sealed class SessionPlatformRuntimeServicesAuthContext : IPlatformRuntimeServicesAuthContext
    {
        private readonly Session _session;
        private EventHandler _onContextDisconnected;

        public SessionPlatformRuntimeServicesAuthContext(Session session)
        {
            // A null session throws here, so the readonly field is never null when ID,
            // DatasourceName or the event accessors use it.
            _session = session ?? throw new ArgumentNullException("session");
        }

        public string ID => _session.ID;

        public string DatasourceName => _session.DataSourceName;

        public event EventHandler OnContextDisconnected
        {
            add
            {
                // The session handler is kept subscribed exactly once, however many subscribers
                // are added, so each subscriber is called once per disconnect.
                _session.SessionDisconnected -= OnSessionDisconnected;
                _session.SessionDisconnected += OnSessionDisconnected;
                _onContextDisconnected += value;
            }

            remove
            {
                // The session handler is unsubscribed once the last subscriber is removed.
                _onContextDisconnected -= value;
                if (_onContextDisconnected == null)
                {
                    _session.SessionDisconnected -= OnSessionDisconnected;
                }
            }
        }

        /// <summary>
        /// Raises the event with this adapter as sender and empty arguments, so subscribers see the
        /// auth context rather than the session and get none of the session's disconnect details.
        /// </summary>
        private void OnSessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            _onContextDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
