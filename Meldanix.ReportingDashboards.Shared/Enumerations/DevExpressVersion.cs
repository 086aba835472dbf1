/*
 * Eleven distinct values from 0 to 10, with no aliases; v21_1 is 0 and the default, and Latest is
 * 10.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DevExpressVersion {
        v21_1 = 0,
        V172 = 1,
        DevExpress18_1 = 2,
        DataSource = 3,
        ObjectDataSource = 4,
        ExtractFileDataSource = 5,
        ExtractDataSource = 6,
        DevEx13 = 7,
        DevEx15 = 8,
        Version172 = 9,
        Latest = 10,
    }
}
