/*
 * Lists why an auto-deletion job stopped. Zero is Canceled, and PlatterIsLastRemainingCopy is 6.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AutoDeletionJobAbortReason {
        Canceled = 0,
        CoreAnalysisLockBusy = 1,
        FailedToAnalyze = 2,
        FailedToGetPlatterInfroFormDB = 3,
        FailedToMount = 4,
        FailedToRemoveFromIDFile = 5,
        PlatterIsLastRemainingCopy = 6
    }
}
