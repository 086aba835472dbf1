/*
 * How an import ended: unknown, partly successful, failed or successful.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ImportReturnValue {
        ImportResultUnknown = 0,
        ImportResultPartiallySuccessful = 1,
        ImportResultFail = 2,
        ImportResultSuccess = 3,
    }
}
