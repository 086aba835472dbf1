/*
 * Event data that carries one connected-or-not flag from a Connection to its listeners, fixed at
 * construction.
 */
using System;
namespace Meldanix.Services.Client.ConnectionStatus
{
    internal class ConnectionStateChangedEventArgs : EventArgs
    {
        private bool isConnected;

        public bool IsConnected => isConnected;

        public ConnectionStateChangedEventArgs(bool isConnected)
        {
            this.isConnected = isConnected;
        }
    }
}
