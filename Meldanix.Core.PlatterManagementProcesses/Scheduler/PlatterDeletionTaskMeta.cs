using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the platter deletion task: it turns the auto deletion rules and
    /// the delete queue into jobs and runs the approved volume deletion jobs. Its settings
    /// (parallelism, flags) are kept on the task's autodeltask row.
    /// </summary>
    public class PlatterDeletionTaskMeta : PlatterManagementTaskMeta, ISchedulerTaskMeta2
    {
        /// <summary>
        /// The configuration is loaded once here, and the processor keeps that copy for its run.
        /// </summary>
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            AutoDeletionTaskConfiguration configuration = GetConfiguration(session, taskId);
            return new QueueProcessorSchedulable(factory => factory.GetPlatterDeletionProcessor(configuration));
        }

        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return GetConfiguration(session, taskId);
        }

        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return new AutoDeletionTaskConfiguration(element);
        }

        /// <summary>
        /// The data access casts the configuration, so one of any other type throws there.
        /// </summary>
        public override void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            GetAutoDeletionDataAccess(session).SetAutoDeletionTaskConfiguration(taskId, configuration);
        }

        public override void DeleteTaskConfiguration(Session session, long taskId)
        {
            GetAutoDeletionDataAccess(session).DeleteAutoDeletionTaskConfiguration(taskId);
        }

        public void DeleteTaskConfiguration(Session session, DatabaseContext ctx, long taskId)
        {
            new AutoDeletionDataAccess(ctx).DeleteAutoDeletionTaskConfiguration(taskId);
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_PLATTER_DELETION_TASK_NAME");
        }

        public override void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            var taskConfig = (AutoDeletionTaskConfiguration)GetTaskConfiguration(session, taskId);
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_PM_PARALLELISM"), taskConfig.Parallelism.ToString()));
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_PM_FLAGS"), taskConfig.Flags.ToString()));
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_JOBS_PROCESSED"); }
        }

        /// <summary>
        /// A task with no stored row gets a new configuration (parallelism 0, which the deletion
        /// runs as 1).
        /// </summary>
        private static AutoDeletionTaskConfiguration GetConfiguration(Session session, long taskId)
        {
            return GetAutoDeletionDataAccess(session).GetAutoDeletionTaskConfiguration(taskId)
                ?? new AutoDeletionTaskConfiguration(new FenteLor.autodeltask { schedtasknum = taskId });
        }

        private static AutoDeletionDataAccess GetAutoDeletionDataAccess(Session session)
        {
            return new AutoDeletionDataAccess(new DatabaseContext(session.DataSourceName));
        }
    }
}
