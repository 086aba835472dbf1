using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Services.Client.ConnectionStatus
{
    /// <summary>
    /// The connections a connection monitor watches; the service monitors add and remove theirs.
    /// </summary>
    internal class ConnectionCollection : Collection<Connection>
    {
        /// <summary>
        /// The connections that are connected now.
        /// </summary>
        public IList<Connection> ActiveConnections
        {
            get { return this.Where(c => c.IsConnected).ToList(); }
        }
    }
}
