/*
 * Everyone is 0 and the default; User is 1.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DashboardXUserType {
        Everyone = 0,
        User = 1,
    }
}
