/*
 * Rule kinds are numbered 0 to 3, and the two threshold names are aliases for the values 0 and 1.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AutoDeletionRuleType {
        ClosedVolumes = 0,
        ClosedDuration = 1,
        Invalid = 2,
        ClosedVolumeThreshold = ClosedVolumes,
        ClosedDayThreshold = ClosedDuration,
        None = 3
    }
}
