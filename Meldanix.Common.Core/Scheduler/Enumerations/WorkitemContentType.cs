/*
 * What a work item holds; Queue, zero, is the only value.
 */
namespace Meldanix.Common.Core.Scheduler.Enumerations {
    public enum WorkitemContentType {
        Queue = 0,
    }
}
