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
    /// Represents the meta object for the platter analysis task: it evaluates the analysis rules and
    /// runs the queued volume analysis jobs. Its settings (parallelism, flags) are kept on the task's
    /// analysistask row.
    /// </summary>
    public class AnalysisTaskMeta : PlatterManagementTaskMeta, ISchedulerTaskMeta2
    {
        /// <summary>
        /// The configuration is loaded once here, and the processor keeps that copy for its run.
        /// </summary>
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            AnalysisTaskConfiguration configuration = GetAnalysisDataAccess(session).GetAnalysisTask(taskId);
            return new QueueProcessorSchedulable(factory => factory.GetAnalysisProcessor(configuration));
        }

        /// <summary>
        /// A task with no stored row gets a new configuration (parallelism 0, which the analysis runs
        /// as 1).
        /// </summary>
        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return GetAnalysisDataAccess(session).GetAnalysisTask(taskId);
        }

        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return new AnalysisTaskConfiguration(element);
        }

        /// <summary>
        /// The cast throws InvalidCastException if a configuration of any other type is passed.
        /// </summary>
        public override void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            GetAnalysisDataAccess(session).UpdateAnalysisTask(taskId, (AnalysisTaskConfiguration)configuration);
        }

        public override void DeleteTaskConfiguration(Session session, long taskId)
        {
            GetAnalysisDataAccess(session).DeleteAnalysisTask(taskId);
        }

        public void DeleteTaskConfiguration(Session session, DatabaseContext ctx, long taskId)
        {
            new AnalysisDataAccess(ctx).DeleteAnalysisTask(taskId);
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_ANALYSIS_TASK_NAME");
        }

        public override void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            var taskConfig = (AnalysisTaskConfiguration)GetTaskConfiguration(session, taskId);
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_PM_PARALLELISM"), taskConfig.Parallelism.ToString()));
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_PM_FLAGS"), taskConfig.Flags.ToString()));
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_JOBS_PROCESSED"); }
        }

        private static AnalysisDataAccess GetAnalysisDataAccess(Session session)
        {
            return new AnalysisDataAccess(new DatabaseContext(session.DataSourceName));
        }
    }
}
