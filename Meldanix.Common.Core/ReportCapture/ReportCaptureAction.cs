/*
 * Report capture actions with explicit values 0 to 7; Null, None and Unset are separate values.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureAction {
        Create = 0,
        Null = 1,
        ReportCaptureImport = 2,
        OutOfRange = 3,
        Process = 4,
        Cancel = 5,
        None = 6,
        Unset = 7,
    }
}
