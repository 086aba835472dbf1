/*
 * Kinds of scheduler events: a task or a schedule created.
 */
namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum SchedulerEventType {
        TaskCreated = 0,
        ScheduleCreated = 1,
    }
}
