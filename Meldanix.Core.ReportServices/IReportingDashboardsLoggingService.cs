/*
 * Declares logging entry points for external database configuration changes, dashboard
 * configuration updates and execution log entries, each taking a session.
 */
namespace Meldanix.Core.ReportServices
{
    using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
    using Meldanix.Core.ReportServices.Audit;
    using Meldanix.Data;
    using Meldanix.Localization;
    using Meldanix.ReportingDashboards;
    using Meldanix.ReportingDashboards.Shared.Enumerations;

    public interface IReportingDashboardsLoggingService
    {
        /// <summary>
        /// The external database entries take the configuration ID, its name and the
        /// IConfigDataAccess to use; the updated entry also names the changed column.
        /// </summary>
        void LogExternalDatabaseAddedEntry(Meldanix.ISession session, long configID, string configName, IConfigDataAccess dataAccess);

        void LogExternalDatabaseUpdatedEntry(Meldanix.ISession session, long configID, string configName, string columnName, IConfigDataAccess dataAccess);

        void LogExternalDatabaseDeletedEntry(Meldanix.ISession session, long configID, string configName, IConfigDataAccess dataAccess);

        void LogDashboardConfigurationUpdated(Meldanix.ISession session, long dashboardID);

        long ExecutionLogEntryLog(Meldanix.ISession session, Audit.ExecutionLogArgs args, Meldanix.Data.DatabaseContext da = null);
    }
}
