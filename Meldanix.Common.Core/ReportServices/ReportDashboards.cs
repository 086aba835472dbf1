namespace Meldanix.Common.Core.ReportServices {
    public enum ReportDashboards {
        DashboardUserType = 0,
        UsageType = 1,
    }
}
