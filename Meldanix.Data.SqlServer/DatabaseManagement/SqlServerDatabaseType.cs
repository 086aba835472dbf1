/*
 * Lists SQL Server editions and Azure deployment kinds, each with a fixed long code as the member
 * names label them.
 */
namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal enum SqlServerDatabaseType : long
    {
        PersonalOrDesktop = 1L,
        Standard = 2L,
        Enterprise = 3L,
        Express = 4L,
        AzureSQLDatabase = 5L,
        AzureSynapseAnalytics = 6L,
        AzureSQLManagedInstance = 8L,
        AzureSQLEdge = 9L,
    }
}
