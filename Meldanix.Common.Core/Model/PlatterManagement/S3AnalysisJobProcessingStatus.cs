/*
 * Ten processing states numbered 0 to 9, with Unknown at 0 and PendingCleanup at 9.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum S3AnalysisJobProcessingStatus {
        Unknown = 0,
        Queued = 1,
        Prepared = 2,
        InProgress = 3,
        Done = 4,
        Pending = 5,
        Complete = 6,
        PendingStart = 7,
        Processing = 8,
        PendingCleanup = 9
    }
}
