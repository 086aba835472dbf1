namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AutoDeletionJobAbortReason {
    }
}
