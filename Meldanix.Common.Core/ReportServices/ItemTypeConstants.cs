namespace Meldanix.Common.Core.ReportServices {
    /// <summary>The object type a reporting item row stores: 0 marks a dashboard, 1 a report.</summary>
    public static class ItemTypeConstants {
        public const long DashboardReport = 1L;
    }
}
