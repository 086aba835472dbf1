/*
 * Dashboard modes; System, the only member, is 0 and so also the default.
 */
namespace Meldanix.Common.Core.ReportServices {
    public enum DashboardModes {
        System = 0,
    }
}
