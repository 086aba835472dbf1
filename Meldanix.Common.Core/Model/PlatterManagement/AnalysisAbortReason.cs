/*
 * Lists the reasons a platter analysis stopped. Zero is UnsupportedPlatter, while None is 3.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisAbortReason {
        UnsupportedPlatter = 0,
        MountFailure = 1,
        OperationCanceled = 2,
        None = 3,
        DatabaseFailure = 4,
        AnalysisSettingUnknown = 5,
        Unknown = 6
    }
}
