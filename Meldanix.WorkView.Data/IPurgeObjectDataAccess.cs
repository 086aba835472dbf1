using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Purge operations. Most of them return a string-to-string dictionary of results.
    /// </summary>
    public interface IPurgeObjectDataAccess
    {
        /// <summary>
        /// Purges inactive objects, deleted objects, or both, as the flags select, measured against
        /// the purge date.
        /// </summary>
        Dictionary<string, string> PurgeAllInactiveDeletedObjects(ISession session, bool inactive, bool deleted, DateTime purgeDate);
        /// <summary>
        /// Purge IObjects created with a BatchID
        /// </summary>
        /// <param name="dataSourceName">The OnBase datasource name to delete batch IObjects from</param>
        /// <param name="batchID">The BatchID to delete rmobjects for</param>
        void PurgeBatchObjects(string dataSourceName, long batchID);
        Dictionary<string, string> PurgeClassObjects(ISession session, long classID);
        Dictionary<string, string> PurgeSpecificInactiveDeletedObjects(ISession session, bool inactive, bool deleted, List<long> objectIDs);
        /// <summary>
        /// Try pattern: the count is valid only when the call returns true.
        /// </summary>
        bool TryGetClassObjectCount(string dataSourceName, long classID, out long objectCount);
        /// <summary>
        /// Purges object history for one application and class, measured against the transaction
        /// date.
        /// </summary>
        Dictionary<string, string> PurgeObjectHistory(ISession session, long ApplicationID, long classID, DateTime transcationDate);
    }
}
