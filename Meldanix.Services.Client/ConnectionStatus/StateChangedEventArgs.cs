/*
 * Event data for a ServiceMonitor state change. WasConnectedWhenEventFired is a snapshot taken
 * when the args are built, while IsConnected and State read the monitor live, so they can differ
 * if the state changes again before a handler reads them.
 */
using System;
namespace Meldanix.Services.Client.ConnectionStatus
{
    public class StateChangedEventArgs : EventArgs
    {
        private ServiceMonitor monitor;

        private readonly bool _wasConnected;

        public bool WasConnectedWhenEventFired => _wasConnected;

        public bool IsConnected => monitor.IsConnected;

        public ConnectionState State => monitor.State;

        internal StateChangedEventArgs(ServiceMonitor monitor)
        {
            _wasConnected = monitor.IsConnected;
            this.monitor = monitor;
        }
    }
}
