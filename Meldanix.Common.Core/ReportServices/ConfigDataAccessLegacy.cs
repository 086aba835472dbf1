namespace Meldanix.Common.Core.ReportServices {
    public enum ConfigDataAccessLegacy {
        ConfigurationMode = 0,
    }
}
