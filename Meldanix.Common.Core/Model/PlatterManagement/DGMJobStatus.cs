namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMJobStatus {
        Queued = 0,
        Deleted = 1,
    }
}
