namespace Meldanix.Common.Core.Scheduler.Healthcare.Models {
    public enum DocumentAttachmentJobStatus {
        Completed = 0,
        Failed = 1,
        InProgress = 2,
        Complete = 3,
        Uninitialized = 4,
        Processing = 5,
        Cancelled = 6,
        Invalid = 7,
        Pending = 8,
        Running = 9,
    }
}
