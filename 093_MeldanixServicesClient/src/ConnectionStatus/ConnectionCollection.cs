using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Services.Client.ConnectionStatus
{
    /// <summary>
    /// The connections a ConnectionMonitor watches. Changed is raised when a connection is added
    /// or removed, or when one of them reports a new state.
    /// </summary>
    internal class ConnectionCollection
    {
        private readonly List<Connection> _connections = new List<Connection>();

        public event EventHandler Changed;

        /// <summary>Gets the connections that are connected now.</summary>
        public IList<Connection> ActiveConnections
        {
            get
            {
                lock (_connections)
                {
                    return _connections.Where(c => c.IsConnected).ToList();
                }
            }
        }

        public void Add(Connection connection)
        {
            lock (_connections)
            {
                _connections.Add(connection);
            }
            connection.StateChanged += OnStateChanged;
            OnChanged();
        }

        public bool Remove(Connection connection)
        {
            bool removed;
            lock (_connections)
            {
                removed = _connections.Remove(connection);
            }
            if (removed)
            {
                connection.StateChanged -= OnStateChanged;
                OnChanged();
            }
            return removed;
        }

        private void OnStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            OnChanged();
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
