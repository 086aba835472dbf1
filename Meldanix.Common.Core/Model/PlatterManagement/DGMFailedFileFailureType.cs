namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum DGMFailedFileFailureType {
        NoFail = 0,
    }
}
