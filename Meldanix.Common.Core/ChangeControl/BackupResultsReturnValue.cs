/*
 * Zero is InternalError, so an unset value of this type reads as an error.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum BackupResultsReturnValue {
        InternalError = 0,
        Successful = 1,
    }
}
