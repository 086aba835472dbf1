/*
 * Report capture origins, numbered explicitly: Undefined through Null take 0 to 4, and the named
 * origins take 5 to 7.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureSource {
        Undefined = 0,
        Unset = 1,
        None = 2,
        Unknown = 3,
        Null = 4,
        MedicalRecordsRequest = 5,
        ReportMonitor = 6,
        Workflow = 7,
    }
}
