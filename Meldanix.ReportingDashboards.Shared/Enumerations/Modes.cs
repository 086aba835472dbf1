/*
 * Normal is 0 and the default; Public is 1.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum Modes {
        Normal = 0,
        Public = 1,
    }
}
