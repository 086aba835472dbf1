/*
 * Two kinds of scheduled task: SystemID (0) and RepTask (1).
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ScheduledTaskType {
        SystemID = 0,
        RepTask = 1,
    }
}
