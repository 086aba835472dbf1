/*
 * Wraps static and newly constructed scan queue, process manager and reconciler calls in virtual
 * instance methods, so ScanProcessDataAccessAdapter can receive substitutes. Each method forwards
 * its arguments unchanged.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    public class ScanQueueCacheWrapper
    {
        public virtual ScanQueueList GetScanQueues(string dataSourceName) {
            return ScanQueue.GetScanQueues(dataSourceName);
        }
    }

    public class ScanProcessManagerWrapper
    {
        public virtual void CreateDefaultCustomProcess(long sqId, Session session) {
            // A new ScanProcessManager is built for the given session on every call.
            ScanProcessManager processer = new ScanProcessManager(session);
            processer.CreateDefaultCustomProcess(sqId);
        }
    }

    public class ScanProcessReconcilerWrapper
    {
        public virtual void Reconcile(Session session, ScanQueueProcess process, bool createDefaultImport) {
            ScanProcessReconciler.Reconcile(session, process, createDefaultImport);
        }
    }
}
