/*
 * Export outcomes; zero is Canceled, so an unset value reads as Canceled.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ExportReturnValue {
        Canceled = 0,
        Errors = 1,
        Warning = 2,
    }
}
