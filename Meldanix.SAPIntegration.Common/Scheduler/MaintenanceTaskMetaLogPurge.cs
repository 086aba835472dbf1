/*
 * Describes the two BIC maintenance task types to the scheduler. The base MaintenanceTaskMeta
 * makes the tasks available only when the BIConnector product is licensed for the session's data
 * source, and it reports no configuration. Each subclass overrides FindSchedulableTask to return a
 * MaintenanceTaskSchedulable bound to its own SchedulerTaskType, and supplies its own localized
 * name.
 */
using System;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Core.License;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.SAPIntegration.Common.Scheduler;

namespace Meldanix.SAPIntegration.Common.Scheduler
{
    public class MaintenanceTaskMetaLogPurge : MaintenanceTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // A new runner is built on every call, so no cancel flag or count carries over between
            // runs, and taskId plays no part in the choice.
            return new MaintenanceTaskSchedulable(SchedulerTaskType.BIConnectorLogPurge);
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_MC_SAP_BIC_LOG_PURGE");
        }
    }

    public class MaintenanceTaskMetaTransactionLogPurge : MaintenanceTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new MaintenanceTaskSchedulable(SchedulerTaskType.BIConnectorTransactionLogPurge);
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_MC_SAP_BIC_TRAN_LOG_PURGE");
        }
    }

    public class MaintenanceTaskMeta : ISchedulerTaskMeta
    {
        public bool IsAvailableToUser(Session session)
        {
            // The license manager is looked up on each call from the session's data source name,
            // so availability follows whichever data source the session is bound to.
            LicenseManager licenseMgr = LicenseManager.GetLicenseManager(session.DataSourceName);
            return licenseMgr.IsProductLicensed(ProductType.BIConnector);
        }

        public virtual ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // The base type has no task of its own, so calling this on a plain MaintenanceTaskMeta
            // throws. Only the two subclasses yield a runner.
            throw new Exception("Error: not implemented in derived class.");
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            // These tasks keep no settings. Null is returned for any id, and the set, delete and
            // report members below store nothing.
            return null;
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Meldanix.Core.Session session, Meldanix.Types.Element element)
        {
            return null;
        }

        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        public void DeleteTaskConfiguration(Session session, long taskId)
        {
        }

        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets the localized name of this service type.
        /// </summary>
        public virtual string GetLocalizedTaskTypeName()
        {
            // Both subclasses override this method, so this string is returned only for a plain
            // MaintenanceTaskMeta.
            return Strings.GetString("STR_PROD_PT_BUSINESS_INDEXING_CONNECTOR");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

        public string ProcessedCountLabel
        {
            get
            {
                return null;
            }
        }
    }
}
