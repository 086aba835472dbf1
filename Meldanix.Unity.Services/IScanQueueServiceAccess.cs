/*
 * Lists scan queues, all of them or by IDs or names. For a given queue ID, it returns that queue's
 * scan batches or its document types.
 */
namespace Meldanix.Unity.Services
{
    internal interface IScanQueueServiceAccess
    {
        ScanBatchList GetScanBatchesByScanQueue(long scanQueueID);
        ScanQueueList GetScanQueuesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        DocumentTypeList GetScanQueueDocumentTypes(long scanQueueID);
        ScanQueueList GetScanQueues();
    }
}
