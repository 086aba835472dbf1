namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DataProviderCachingOption {
        UseCaching = 0,
        None = 1,
        Value = 2,
        Enabled = 3,
        Executable = 4,
        Procedure = 5,
        RefreshOnTimer = 6,
        RefreshAlways = 7,
        Global = 8,
        Default = 9,
        InputDriven = 10,
        NO_CACHING = 11,
        Disabled = 12,
        ServerSession = 13,
        Aggressive = 14,
        AvoidCaching = 15,
        AlwaysCache = 16,
        NoCaching = NO_CACHING,
        Automatic = 17,
    }
}
