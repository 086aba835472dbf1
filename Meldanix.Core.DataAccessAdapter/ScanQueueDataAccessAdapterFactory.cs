/*
 * Builds ScanQueueDataAccessAdapter instances. The short overloads create a context from the data
 * source name and new helper objects, then forward to the full overloads, which take those parts
 * as parameters. Only the Session overloads supply a ScanQueueCache.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Logging;

namespace Meldanix.Core.DataAccessAdapter
{
    public class ScanQueueDataAccessAdapterFactory : IScanQueueDataAccessFactory
    {
        public IScanQueueDataAccess Create(Session session) {
            return this.Create(session, ScanQueueContext.Create(session.DataSourceName), new ScanQueueCache(), new BatchDataUtilitiesWrapper());
        }

        public IScanQueueDataAccess Create(Session session, IScanQueueContext context, ScanQueueCache scanQueueCache, BatchDataUtilitiesWrapper batchUtil) {
            return new ScanQueueDataAccessAdapter(session, context, scanQueueCache, batchUtil);
        }

        /// <summary>
        /// Takes only a data source name, so the adapter gets no session and no queue cache.
        /// </summary>
        public IScanQueueDataAccess Create(string dataSourceName) {
            return this.Create(dataSourceName, ScanQueueContext.Create(dataSourceName), new BatchDataUtilitiesWrapper());
        }

        public IScanQueueDataAccess Create(string dataSourceName, IScanQueueContext context, BatchDataUtilitiesWrapper batchUtil) {
            return new ScanQueueDataAccessAdapter(dataSourceName, context, batchUtil);
        }
    }
}
