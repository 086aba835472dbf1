/*
 * External database log actions take 0 to 3, and the Dashboard-named actions continue the same
 * numbering at 4 to 6.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations.Logging {
    public enum ExternalDatabaseLogActions {
        EXTERNALDATABASE_CREATED = 0,
        EXTERNALDATABASE_DELETED = 1,
        EXTERNALDATABASE_UPDATED = 2,
        EXTERNALDATABASE_VALIDATED = 3,
        DashboardCreated = 4,
        DashboardDeleted = 5,
        DashboardUpdated = 6,
    }
}
