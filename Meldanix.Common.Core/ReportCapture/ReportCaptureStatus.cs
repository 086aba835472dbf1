/*
 * Report capture outcomes and states, each numbered explicitly so stored values stay fixed; Error
 * is 0, so a status left at its default reads as Error.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureStatus {
        Error = 0,
        Fail = 1,
        Success = 2,
        Cancel = 3,
        None = 4,
        Warning = 5,
        OutOfRange = 6,
        Unknown = 7,
        NoError = 8,
        Good = 9,
        Normal = 10,
        OK = 11,
        Busy = 12,
        New = 13,
        Waiting = 14,
    }
}
