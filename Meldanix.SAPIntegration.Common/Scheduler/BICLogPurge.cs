/*
 * Backs the BIC log purge task. PerformPurge wraps the given session in a DataAccess and calls
 * DeleteTransactionHistory, so the session decides which data source is affected.
 */
using System.Xml.Serialization;
using Meldanix.Core;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Logging;

namespace Meldanix.SAPIntegration.Common.Scheduler
{
    public class BICLogPurge
    {
        private readonly string _dataSourceName;

        internal BICLogPurge(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }
        
        internal void PerformPurge(Meldanix.Core.Session session)
        {
            DataAccess da = new DataAccess(session);
            da.DeleteTransactionHistory();
        }
    }
}
