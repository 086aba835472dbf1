namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum JobStatus {
    }
}
