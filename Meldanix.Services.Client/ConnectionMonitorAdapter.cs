using System;
using Meldanix.Services.Client.ConnectionStatus;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Presents the connection-status monitor to the request manager. ServiceMonitor adds and
    /// removes its connections through Monitor while it holds a lock on this adapter.
    /// </summary>
    internal class ConnectionMonitorAdapter : IConnectionMonitor
    {
        private readonly ConnectionMonitor _monitor;
        private bool _wasConnected;

        public event EventHandler ConnectionStatusChanged;

        public ConnectionMonitorAdapter(ConnectionMonitor monitor)
        {
            _monitor = monitor;
            _wasConnected = monitor.IsConnected;
            monitor.Connections.Changed += OnConnectionsChanged;
        }

        internal ConnectionMonitor Monitor
        {
            get { return _monitor; }
        }

        public bool IsConnected
        {
            get { return _monitor.IsConnected; }
        }

        /// <summary>
        /// Raises ConnectionStatusChanged only when the monitor's connected state really changed.
        /// </summary>
        private void OnConnectionsChanged(object sender, EventArgs e)
        {
            bool isConnected = _monitor.IsConnected;
            if (isConnected != _wasConnected)
            {
                _wasConnected = isConnected;
                ConnectionStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
