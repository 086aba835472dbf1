namespace Meldanix.Common.Core.ReportServices {
    public enum ItemTypeConstants {
        DashboardReport = 0,
    }
}
