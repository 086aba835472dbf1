namespace Meldanix.Common.Core.Scheduler {
    public enum MirorioAppDefs {
        ExternalSystemType = 0,
    }
}
