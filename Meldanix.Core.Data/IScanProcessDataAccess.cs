/*
 * Declares storage and lookup for scan processes tied to scan queues: saving and removing custom
 * processes, activating one for a queue, and resolving between process IDs and queue IDs. The
 * factory builds an accessor from a session or from a data source name.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IScanProcessDataAccess
    {
        long SaveCustomScanProcess(Meldanix.Core.Batch.ScanQueueProcess process);
        /// <summary>
        /// Takes both the process-to-queue link ID and the queue ID, and reports the outcome only
        /// as a bool that callers must check.
        /// </summary>
        bool ActivateScanProcess(long scanProcessXScanQueueNum, long scanQueueID);
        void RemoveCustomScanProcess(string processName);
        bool DeleteCustomScanProcess(long scanProcessXScanQueueID);
        Meldanix.Core.Batch.QueuePropertiesList GetScanProcess();
        Meldanix.Core.Batch.QueuePropertiesList GetScanProcessFromStatusIDList(long[] statusIDList);
        Meldanix.Core.Batch.ScanQueueProcess GetActiveScanProcessByQueue(long scanQueueID);
        long GetScanQueueIDFromScanProcessID(long scanProcessID);
        Meldanix.Core.Batch.ScanQueueProcess GetActiveScanProcessByID(long scanProcessID);
        Meldanix.Core.Batch.ScanQueueProcess GetScanProcessByID(long scanProcessID);
        Dictionary<long, long> GetScanProessIDsAndQueueIDs();
        Meldanix.Core.Batch.ScanQueueProcessList GetAllScanQueueProcesses(Session session);
        IEnumerable<long> GetOrderedStatusIDList();
    }

    public interface IScanProcessDataAccessFactory
    {
        IScanProcessDataAccess Create(Session session);
        IScanProcessDataAccess Create(string dataSourceName);
    }
}
