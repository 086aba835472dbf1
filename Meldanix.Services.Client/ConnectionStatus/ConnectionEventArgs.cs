/*
 * Event data that carries one Connection, set once when the args are built and read-only
 * afterwards.
 */
using System;
namespace Meldanix.Services.Client.ConnectionStatus
{
    internal class ConnectionEventArgs : EventArgs
    {
        private Connection _connection;

        public Connection Connection => _connection;

        internal ConnectionEventArgs(Connection connection)
        {
            _connection = connection;
        }
    }
}
