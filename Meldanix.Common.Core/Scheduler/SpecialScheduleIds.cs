/*
 * Schedule IDs with a fixed meaning; the one member is 0.
 */
namespace Meldanix.Common.Core.Scheduler {
    public enum SpecialScheduleIds {
        ForceRunSchedule = 0,
    }
}
