using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.ERS.Data
{
    /// <summary>
    /// Contract for data access of one listener kind: fetching pending changes, cleaning up
    /// delivered rows, and listing the endpoints.
    /// </summary>
    public abstract class ERSDataAccessBase : DataAccessBase
    {
        /// <summary>
        /// The type of message these events are known to be. ERS Events can also be in other formats,
        /// so do not always assume this is accurate.
        /// </summary>
        public abstract ERSEventType MessageType { get; }

        /// <summary>
        /// Queries for unprocessed changes. Changes are in the exact format returned by the 
        /// external events database.
        /// </summary>
        /// <returns>List of URL/Event combinations that haven't been processed yet.</returns>
        public abstract IEnumerable<ERSData> QueryChanges(bool isFirstPoll);

        /// <summary>
        /// Performs cleanup management to ensure unused database rows are removed.
        /// </summary>
        public abstract void Cleanup();

        /// <summary>
        /// Returns one entry per configured endpoint, giving its ID and target address.
        /// </summary>
        public abstract IEnumerable<ERSServerInfo> GetConfigInfo();

        protected ERSDataAccessBase(string datasource) : base(datasource)
        {

        }
    }
}
