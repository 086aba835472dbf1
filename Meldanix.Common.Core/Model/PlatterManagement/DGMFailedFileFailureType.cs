/*
 * Failure kinds for a file in disk group migration, numbered 0 to 7, with NoFail at 0.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMFailedFileFailureType {
        NoFail = 0,
        Unknown = 1,
        BatchNotCommitted = 2,
        CouldNotAcquireDocLock = 3,
        CouldNotCommitFile = 4,
        CouldNotCopyFileToDestinationDiskGroup = 5,
        CouldNotReadSourceFile = 6,
        CouldNotUpdateDatabase = 7
    }
}
