namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum ObjectTypeConstants {
        REPORT = 0,
        DASHBOARD = 1,
    }
}
