using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the platter incomplete commit task: it retries the commits left on the incomplete commit queue, volume by volume.
    /// The task type keeps no settings of its own.
    /// </summary>
    public class IncompleteCommitTaskMeta : PlatterManagementTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new QueueProcessorSchedulable(factory => factory.GetIncompleteCommitProcessor());
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_INCOMPLETE_COMMIT_TASK_NAME");
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_ITEMS_PROCESSED"); }
        }
    }
}
