namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureCurrentProcessStatus {
        ErrorOccurred = 0,
        Completed = 1,
        Canceled = 2,
        Starting = 3,
        // The names the workflow's report capture rule uses.
        InProcess = Starting,
        ProcessingFailed = ErrorOccurred,
        Complete = Completed,
    }
}
