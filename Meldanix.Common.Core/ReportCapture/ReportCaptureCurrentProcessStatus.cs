namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureCurrentProcessStatus {
        ErrorOccurred = 0,
        Completed = 1,
        Canceled = 2,
        Starting = 3,
    }
}
