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

    /// <summary>
    /// Passes a session's disconnect event on as a plain context event with this object as the
    /// sender.
    /// </summary>
    internal sealed class SessionPlatformRuntimeServicesAuthContext : IPlatformRuntimeServicesAuthContext
    {
        private readonly Session _session;
        private EventHandler _onContextDisconnected;

        public SessionPlatformRuntimeServicesAuthContext(Session session)
        {
            _session = session ?? throw new ArgumentNullException("session");
        }

        public string ID => _session.ID;

        public string DatasourceName => _session.DataSourceName;

        public event EventHandler OnContextDisconnected
        {
            add
            {
                // Each add subscribes the session handler again, so with two subscribers one
                // disconnect invokes the delegate twice, and each subscriber is called twice.
                _session.SessionDisconnected += OnSessionDisconnected;
                _onContextDisconnected += value;
            }

            remove
            {
                // Each remove unsubscribes one copy, so the add and remove counts stay balanced.
                _session.SessionDisconnected -= OnSessionDisconnected;
                _onContextDisconnected -= value;
            }
        }

        private void OnSessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            // The session's own event arguments are dropped; subscribers get EventArgs.Empty.
            _onContextDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
