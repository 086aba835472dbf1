/*
 * A scheduler task's status: Enabled (zero, the default) or Idle.
 */
namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum SchedulerTaskStatus {
        Enabled = 0,
        Idle = 1,
    }
}
