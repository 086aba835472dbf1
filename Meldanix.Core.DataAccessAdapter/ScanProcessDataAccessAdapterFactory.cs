/*
 * Scan process adapters are created along two paths, one keyed by a session and one by a data
 * source name alone. Each short overload builds a fresh context and fresh wrappers, then passes
 * everything to the matching long overload, which only calls the adapter constructor. Tests can
 * call the long overloads directly with their own parts. Adapters built on the name path have no
 * queue cache for GetAllScanQueueProcesses to read.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter {
    /// <summary>
    /// Builds scan process adapters, wiring status-step and scan queue data access from their
    /// registries for the same data source.
    /// </summary>
    public class ScanProcessDataAccessAdapterFactory : IScanProcessDataAccessFactory {
        public IScanProcessDataAccess Create(Session session) {
            // Every collaborator is created on each call, so two adapters from this overload share
            // no cache or wrapper state.
            return Create(session, ScanProcessContext.Create(session.DataSourceName), StatusStepDataAccessRegistry.Instance.GetService().Create(session.DataSourceName), ScanQueueDataAccessRegistry.Instance.GetService().Create(session.DataSourceName), new ScanQueueCacheWrapper(), new ScanProcessManagerWrapper(), new ScanProcessReconcilerWrapper());
        }

        public IScanProcessDataAccess Create(Session session, IScanProcessContext context, IStatusStepDataAccess statStepData, IScanQueueDataAccess scanQueueData, ScanQueueCacheWrapper scanQueueCacheWrapper, ScanProcessManagerWrapper scanProcessManagerWrapper, ScanProcessReconcilerWrapper scanProcessReconcilerWrapper) {
            // The adapter reads the data source name from the session, so the session must not be
            // null.
            return new ScanProcessDataAccessAdapter(session, context, statStepData, scanQueueData, scanQueueCacheWrapper, scanProcessManagerWrapper, scanProcessReconcilerWrapper);
        }

        /// <summary>
        /// The data-source-name path passes no ScanQueueCacheWrapper, unlike the session path.
        /// </summary>
        public IScanProcessDataAccess Create(string dataSourceName) {
            // Status-step and scan queue data access come from the same registries as on the
            // session path, created by name rather than by session.
            return Create(dataSourceName, ScanProcessContext.Create(dataSourceName), StatusStepDataAccessRegistry.Instance.GetService().Create(dataSourceName), ScanQueueDataAccessRegistry.Instance.GetService().Create(dataSourceName), new ScanProcessManagerWrapper(), new ScanProcessReconcilerWrapper());
        }

        public IScanProcessDataAccess Create(string dataSourceName, IScanProcessContext context, IStatusStepDataAccess statStepData, IScanQueueDataAccess scanQueueData, ScanProcessManagerWrapper scanProcessManagerWrapper, ScanProcessReconcilerWrapper scanProcessReconcilerWrapper) {
            return new ScanProcessDataAccessAdapter(dataSourceName, context, statStepData, scanQueueData, scanProcessManagerWrapper, scanProcessReconcilerWrapper);
        }
    }
}
