/*
 * Schedule event kinds; creation is the only one declared.
 */
namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum SchedulerScheduleEventType {
        Created = 0,
    }
}
