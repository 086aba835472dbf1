/*
 * Scan queue access: list all queues, get one by ID or those for the session's user, and save AI,
 * ICAP and batch OCR settings per queue.
 */
namespace Meldanix.Core.Data
{
    public interface IBatchQueueDataAccess
    {
        Batch.ScanQueueList GetScanQueues();

        Batch.ScanQueue GetScanQueueByID(long scanQueueID);

        Batch.ScanQueueList GetScanQueuesForUser(Session session);

        bool SaveAIScanQueueSettings(long scanQueueId, bool aiScanQueue, bool autoAIQueue,
            bool skipFirstPageUnidentified);

        bool SaveICAPScanQueueSettings(long scanQueueId, bool icapScanQueue);

        bool SaveBatchOCRScanQueueSettings(long scanQueueId, bool ocrScanQueue, bool autoBatchOcr, bool ocrRespectLines);
    }
}
