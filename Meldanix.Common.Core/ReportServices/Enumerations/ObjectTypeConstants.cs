namespace Meldanix.Common.Core.ReportServices.Enumerations {
    // The object type of a dashboard item row, compared and switched on as a long: dashboards are
    // 0 (or null, in rows older than the column), reports 1.
    public static class ObjectTypeConstants {
        public const long REPORT = 1;
        public const long DASHBOARD = 0;
    }
}
