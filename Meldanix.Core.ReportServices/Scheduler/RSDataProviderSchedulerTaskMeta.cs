using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using FenteLor;
using ConfigDataAccess = Meldanix.Core.ReportServices.Data.ConfigDataAccess;

namespace Meldanix.Core.ReportServices.Scheduler
{
    /// <summary>
    /// Represents the meta object for the reporting services' scheduled data provider run: the
    /// task's data providers (rptschedulerxprovider) are run with the task's stored input values
    /// and laid out with its stored display columns (rptschedulerxcols), one worksheet each, into
    /// the workbook at the task's file path (rptschedulertask).
    /// </summary>
    public class RSDataProviderSchedulerTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Offered as the reporting services' service methods are: the system must be licensed for
        /// reporting dashboards, the user must have administrator or product access, and a
        /// reporting data source must be set.
        /// </summary>
        public bool IsAvailableToUser(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.ReportingDashboards)
                && Module.HasAdminPrivilegeOrProductAccess(session)
                && Module.IsReportingDataSourceSet(session);
        }

        /// <summary>
        /// The task's rows are read when it runs, so the run uses the settings stored at that time.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new RSDataProviderSchedulable(taskId);
        }

        /// <summary>
        /// The task's settings are kept in the rptscheduler* tables, which no configuration class
        /// carries to clients, so there is none to give.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return null;
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return null;
        }

        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        /// <summary>
        /// Removes the task's rows from every table that keeps its settings.
        /// </summary>
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            var dataAccess = new ConfigDataAccess(session.DataSourceName);
            var where = new WhereClause();
            where.Add(rptschedulertask.Columns.SCHEDTASKNUM, taskId);
            dataAccess.Delete<rptschedulerxcols>(where);
            dataAccess.Delete<rptschedulerxitemdata>(where);
            dataAccess.Delete<rptschedulerxprovider>(where);
            dataAccess.Delete<rptschedulertask>(where);
        }

        /// <summary>
        /// Nothing is cached here: the task's rows are read when it runs.
        /// </summary>
        public void OnCacheReset(string dataSourceName)
        {
        }

        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_RS_DATAPROVIDER");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

        /// <summary>
        /// The run reports its progress per worksheet row, not a processed count.
        /// </summary>
        public string ProcessedCountLabel
        {
            get { return null; }
        }
    }
}
