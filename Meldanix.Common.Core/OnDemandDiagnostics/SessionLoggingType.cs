namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public enum SessionLoggingType {
        slNone = 0,
        slView = 1,
    }
}
