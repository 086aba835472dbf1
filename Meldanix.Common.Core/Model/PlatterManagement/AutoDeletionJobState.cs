/*
 * Names seven auto-deletion job states, numbered 0 to 6 in the order they are declared.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AutoDeletionJobState {
        Accepted = 0,
        Held = 1,
        Pending = 2,
        Denied = 3,
        Waiting = 4,
        Any = 5,
        Approved = 6
    }
}
