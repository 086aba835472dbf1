/*
 * Task event kinds; creation is the only one declared.
 */
namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum SchedulerTaskEventType {
        Created = 0,
    }
}
