/*
 * File queue states 0 to 4; the first two members take their numbers implicitly.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMFailedFileStatus {
        NotQueued,
        Queued,
        Processing = 2,
        RetryPending = 3,
        Failed = 4
    }
}
