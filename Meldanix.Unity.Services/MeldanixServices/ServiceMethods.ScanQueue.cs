/*
 * Four strings, each "ScanQueue\" plus the field name; GetScanQueues and GetScanQueuesByIdsOrNames
 * follow the unfiltered and filtered pairing used in Core.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class ScanQueue
        {
            public const string GetBatchesByScanQueue = "ScanQueue\\GetBatchesByScanQueue";
            public const string GetScanQueuesByIdsOrNames = "ScanQueue\\GetScanQueuesByIdsOrNames";
            public const string GetScanQueueDocumentTypes = "ScanQueue\\GetScanQueueDocumentTypes";
            public const string GetScanQueues = "ScanQueue\\GetScanQueues";
        }
    }
}
