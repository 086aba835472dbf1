using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Services.Client.ConnectionStatus
{
    /// <summary>
    /// The connections a connection monitor watches; the service monitors add and remove theirs.
    /// Changed is raised when a connection is added or removed, or when one of them reports a new
    /// state.
    /// </summary>
    internal class ConnectionCollection : Collection<Connection>
    {
        public event EventHandler Changed;

        /// <summary>
        /// The connections that are connected now.
        /// </summary>
        public IList<Connection> ActiveConnections
        {
            get { return this.Where(c => c.IsConnected).ToList(); }
        }

        protected override void InsertItem(int index, Connection item)
        {
            base.InsertItem(index, item);
            item.StateChanged += OnStateChanged;
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].StateChanged -= OnStateChanged;
            base.RemoveItem(index);
            OnChanged();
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
