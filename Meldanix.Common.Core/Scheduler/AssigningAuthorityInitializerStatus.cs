namespace Meldanix.Common.Core.Scheduler {
    public enum AssigningAuthorityInitializerStatus {
        Started = 0,
        Canceled = 1,
        Completed = 2,
        Complete = 3,
        Cancelled = 4,
    }
}
