/*
 * Lists the outcomes of creating an auto-deletion job. Zero means LockAcquisitionFailed, not
 * Success.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AutoDeletionJobCreationResult {
        LockAcquisitionFailed = 0,
        Duplicate = 1,
        Success = 2,
        Failure = 3,
        DoesNotQualify = 4,
    }
}
