/*
 * Vertical is 0, so an unset orientation reads as Vertical; Horizontal is 1.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DashboardLayoutGroupOrientation {
        Vertical = 0,
        Horizontal = 1,
    }
}
