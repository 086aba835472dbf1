using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the S3 disk group analysis task: it runs the S3 disk group analysis rules, jobs and clean-up.
    /// The task type keeps no settings of its own.
    /// </summary>
    public class S3DGAnalysisTaskMeta : PlatterManagementTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new QueueProcessorSchedulable(factory => factory.GetS3DGAnalysisProcessor());
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_S3_DG_ANALYSIS_TASK_NAME");
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_ITEMS_PROCESSED"); }
        }
    }
}
