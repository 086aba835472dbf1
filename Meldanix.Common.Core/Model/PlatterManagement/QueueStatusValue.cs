/*
 * Two queue states: InProgress is 0 and NotInProgress is 1.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum QueueStatusValue {
        InProgress = 0,
        NotInProgress = 1,
    }
}
