namespace Meldanix.PlatterManagement.Core.Processors
{
    /// <summary>
    /// Static prefixes to use when logging messages from tasks.
    /// </summary>
    /// <remarks>
    /// LogRecords are created first in job processors and then written after the
    /// platter processing is complete by the task worker. To ensure we're not logging
    /// duplicated messages AND to ensure we generate a sufficient amount of data about a task,
    /// ALL LogRecords are created in the JobProcessor.  These LogRecords are saved along with
    /// various Job/Platter/File information and written after processing.  As a result, we must
    /// generate the complete ExecutionResultMessage (including the "Title: " and "Message: " portions)
    /// into the LogRecord.Message field so it can be written later (it won't have access to the
    /// LogRecord anymore).
    /// </remarks>
    internal static class PMLoggerMessagePrefix
    {
        /// <summary>
        /// Each prefix ends in " - " so it can be written directly before the message text in a
        /// LogRecord.
        /// </summary>
        public const string Analysis = "Analysis - ";
        public const string S3DGAnalysis = "S3 DG Analysis - ";
        public const string AnalysisRuleProcessing = "Analysis Rule Processing - ";
        /// <summary>
        /// Deletion and its rule processing use separate prefixes so their log records can be told
        /// apart.
        /// </summary>
        public const string PlatterDeletion = "Platter Deletion - ";
        public const string PlatterDeletionRuleProcessing = "Platter Deletion Rule Processing - ";
        public const string IncompleteCommit = "Incomplete Commit - ";
        public const string IncompleteDelete = "Incomplete Delete - ";
        /// <summary>
        /// Keep these values distinct; the prefix is the only part of the stored message that names
        /// the task that produced it.
        /// </summary>
        public const string S3UploadCache = "S3 Upload Cache - ";
        public const string DiskGroupMigration = "Disk Group Migration - ";
    }
}
