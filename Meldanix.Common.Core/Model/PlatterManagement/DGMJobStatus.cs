/*
 * Job states numbered 0 to 7, from Queued through Failed.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMJobStatus {
        Queued = 0,
        Deleted = 1,
        Inactive = 2,
        Active = 3,
        Paused = 4,
        Completed = 5,
        EncounteredErrors = 6,
        Failed = 7
    }
}
