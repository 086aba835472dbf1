/*
 * Holds the connections that ServiceMonitor instances add and remove, and reports connected while
 * the ActiveConnections count is above zero; the parameterless constructor starts from an empty
 * collection.
 */
namespace Meldanix.Services.Client.ConnectionStatus
{
    internal class ConnectionMonitor
    {
        private ConnectionCollection connections;

        internal ConnectionCollection Connections => connections;

        public bool IsConnected => connections.ActiveConnections.Count > 0;

        public ConnectionMonitor() : this(new ConnectionCollection())
        {
        }

        internal ConnectionMonitor(ConnectionCollection connections)
        {
            this.connections = connections;
        }
    }
}
