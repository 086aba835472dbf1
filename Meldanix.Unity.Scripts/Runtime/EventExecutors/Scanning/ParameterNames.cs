/*
 * Parameter key names for scan queue scripts: custom processing, post-scan, post-sweep, pre-scan
 * and input file list processing. Every group carries ScanQueueID. The first three add batch and
 * document IDs, and the last two add document fields with scan mode and format.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning
{
    public static class ParameterNames
    {
        /// <summary>
        /// Uses the plural DocumentIDs, where post-scan and post-sweep use a single DocumentID.
        /// </summary>
        public static class IScanQueueCustomProcessingScript
        {
            public const string ScanBatchID = "ScanBatchID";
            public const string ScanQueueID = "ScanQueueID";
            public const string DocumentIDs = "DocumentIDs";
        }

        public static class IScanQueuePostScanEventScript
        {
            public const string ScanBatchID = "ScanBatchID";
            public const string ScanQueueID = "ScanQueueID";
            public const string DocumentID = "DocumentID";
        }

        /// <summary>
        /// Holds the post-scan keys plus Files.
        /// </summary>
        public static class IScanQueuePostSweepEventScript
        {
            public const string ScanBatchID = "ScanBatchID";
            public const string ScanQueueID = "ScanQueueID";
            public const string DocumentID = "DocumentID";
            public const string Files = "Files";
        }

        /// <summary>
        /// Uses "ScanFormat", while the input file list group below uses "ScanFormatID". They are
        /// different keys.
        /// </summary>
        public static class IScanQueuePreScanEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string ScanQueueID = "ScanQueueID";
            public const string ScanMode = "ScanMode";
            public const string ScanFormat = "ScanFormat";
        }

        /// <summary>
        /// Has Files like post-sweep, together with pre-scan style document and scan mode keys.
        /// </summary>
        public static class IScanQueueProcessInputFileListEventScript
        {
            public const string DocumentTypeID = "DocumentTypeID";
            public const string DocumentDate = "DocumentDate";
            public const string KeywordRecords = "KeywordRecords";
            public const string ScanQueueID = "ScanQueueID";
            public const string ScanMode = "ScanMode";
            public const string ScanFormatID = "ScanFormatID";
            public const string Files = "Files";
        }
    }
}
