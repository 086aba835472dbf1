/*
 * Base for a kind of connection with a type name and a non-negative price. Subclasses supply
 * IsConnected and a detail string, and raise StateChanged through RaiseStateChanged when their
 * link changes. ServiceMonitor subscribes to that event to drive its own state.
 */
using System;
namespace Meldanix.Services.Client.ConnectionStatus
{
    internal abstract class Connection
    {
        private string connectionTypeName;

        private int price;

        public event EventHandler<ConnectionStateChangedEventArgs> StateChanged;

        public string ConnectionTypeName => connectionTypeName;

        public int Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
            }
        }

        public abstract bool IsConnected { get; }

        protected Connection(string connectionTypeName, int price)
        {
            // A negative price throws here, before any field is set, so no half-built instance
            // exists.
            if (price < 0)
            {
                throw new ArgumentOutOfRangeException("price");
            }
            this.connectionTypeName = connectionTypeName;
            this.price = price;
        }

        public void UpdateStatus()
        {
            // This raises StateChanged with true only while IsConnected holds; when it is false,
            // nothing is raised at all.
            if (IsConnected)
            {
                ConnectionStateChangedEventArgs e = new ConnectionStateChangedEventArgs(isConnected: true);
                RaiseStateChanged(e);
            }
        }

        protected void RaiseStateChanged(ConnectionStateChangedEventArgs arg)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, arg);
            }
        }

        public abstract string GetDetailedInfoString();
    }
}
