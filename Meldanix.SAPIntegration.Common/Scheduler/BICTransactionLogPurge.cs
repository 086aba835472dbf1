/*
 * Backs the BIC transaction log purge task. PerformPurge wraps the given session in a DataAccess
 * and calls DeleteFromProcessedQueue, so the session decides which data source's records are
 * removed.
 */
using System.Xml.Serialization;
using Meldanix.Core;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Logging;

namespace Meldanix.SAPIntegration.Common.Scheduler
{
    public class BICTransactionLogPurge
    {
        private readonly string _dataSourceName;

        internal BICTransactionLogPurge(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        internal void PerformPurge(Meldanix.Core.Session session)
        {
            DataAccess da = new DataAccess(session);
            da.DeleteFromProcessedQueue();
        }
        
    }
}
