using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;

namespace Meldanix.Core.ReportServices
{
  public class ReportingDashboardsLoggingService : IReportingDashboardsLoggingService
  {
    public void LogDashboardConfigurationUpdated(ISession session, long dashboardID)
    {
      // The audit entry is written through a new database context for the session's data source.
      DashboardLogAuditEntry.Log( session, new DashboardConfigurationUpdatedArgs( dashboardID), new DatabaseContext( session.DataSourceName ) );
    }

    /// <summary>
    /// The database context is optional, and null is passed through to ExecutionLogEntry.Log
    /// unchanged.
    /// </summary>
    public long ExecutionLogEntryLog( ISession session, ExecutionLogArgs args, DatabaseContext da = null )
    {
      return ExecutionLogEntry.Log( session, args, da );
    }
  }
}
