/*
 * Enumeration with three parent kinds, numbered 0 to 2.
 */
namespace Meldanix.Common.Core.Scheduler {
    public enum SPTimerParentType {
        SPTimerStep = 0,
        ScanProcess = 1,
        StatusStep = 2,
    }
}
