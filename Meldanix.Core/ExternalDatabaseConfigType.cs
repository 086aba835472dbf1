/*
 * Kinds of external database configuration, with None at zero so a default-initialized value reads
 * None.
 */
namespace Meldanix.Core
{
    public enum ExternalDatabaseConfigType
    {
        None = 0,
        ExternalSystem = 1,
        ReportingDashboard = 2,
        ReportingDashboardViewerAccount = 3,
        Custom = 4,
        Dashboard = 5,
        Reporting = 6,
        User = 7,
    }
}
