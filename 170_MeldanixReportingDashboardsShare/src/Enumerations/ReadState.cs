namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum ReadState {
        Interactive = 0,
    }
}
