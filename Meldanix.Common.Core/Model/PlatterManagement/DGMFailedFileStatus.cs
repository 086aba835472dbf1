namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMFailedFileStatus {
        NotQueued,
        Queued,
    }
}
