/*
 * Availability values 0 to 19, with Undefined as 0 and so the default; look-alike members such as
 * Canceled (5) and Cancelled (14), or Null, Unknown and None, are distinct numbers.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureAvailability {
        Undefined = 0,
        Available = 1,
        Unavailable = 2,
        PreviouslyMarkedUnavailable = 3,
        InProcessCancel = 4,
        Canceled = 5,
        OutOfRange = 6,
        Deleted = 7,
        Null = 8,
        Unknown = 9,
        Ready = 10,
        Working = 11,
        Paused = 12,
        Canceling = 13,
        Cancelled = 14,
        Ignored = 15,
        None = 16,
        Busy = 17,
        Batching = 18,
        Processed = 19,
    }
}
