namespace Meldanix.Common.Core.ReportServices.Enumerations {
    // The object type of a dashboard item row, compared and switched on as a long.
    public static class ObjectTypeConstants {
        public const long REPORT = 0;
        public const long DASHBOARD = 1;
    }
}
