/*
 * Writes audit and execution log entries for reporting dashboards by wrapping the given IDs, names
 * and column names in typed argument objects and passing them to the matching log entry type.
 */
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;

namespace Meldanix.Core.ReportServices
{
  public class ReportingDashboardsLoggingService : IReportingDashboardsLoggingService
  {
    // IConfigDataAccess offers no database context to join, so each external database entry is
    // saved on its own.
    public void LogExternalDatabaseAddedEntry(ISession session, long configID, string configName, Meldanix.ReportingDashboards.IConfigDataAccess dataAccess)
    {
      ExternalDatabaseLogEntry.Log( session, new ExternalDatabaseCreatedArgs( configID, configName ) );
    }

    public void LogExternalDatabaseUpdatedEntry(ISession session, long configID, string configName, string columnName, Meldanix.ReportingDashboards.IConfigDataAccess dataAccess)
    {
      ExternalDatabaseLogEntry.Log( session, new ExternalDatabaseUpdatedArgs( configID, configName, columnName ) );
    }

    public void LogExternalDatabaseDeletedEntry(ISession session, long configID, string configName, Meldanix.ReportingDashboards.IConfigDataAccess dataAccess)
    {
      ExternalDatabaseLogEntry.Log( session, new ExternalDatabaseDeletedArgs( configID, configName ) );
    }

    public void LogDashboardConfigurationUpdated(ISession session, long dashboardID)
    {
      // Unlike the external database entries, the dashboard audit entry is saved within a
      // DatabaseContext built from the session's data source name.
      DashboardLogAuditEntry.Log( session, new DashboardConfigurationUpdatedArgs( dashboardID), new DatabaseContext( session.DataSourceName ) );
    }

    public long ExecutionLogEntryLog( ISession session, ExecutionLogArgs args, DatabaseContext da = null )
    {
      // Forwards the caller's context unchanged, null included, and returns the ID produced by
      // ExecutionLogEntry.Log.
      return ExecutionLogEntry.Log( session, args, da );
    }
  }
}
