/*
 * Static is 0 and Sql is 1; SQL is another name for Sql.
 */
namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum SelectListSource {
        Static = 0,
        Sql = 1,
        SQL = Sql,
    }
}
