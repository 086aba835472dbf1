namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DataProviderColumnMode {
        RuntimeColumnNameParameter = 0,
        Display = 1,
        EXP_INPUT = 2,
        EXP_OUTPUT = 3,
    }
}
