using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the platter incomplete delete task: it retries the file deletions left on the incomplete delete queue.
    /// The task type keeps no settings of its own.
    /// </summary>
    public class IncompleteDeleteTaskMeta : PlatterManagementTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new QueueProcessorSchedulable(factory => factory.GetIncompleteDeleteProcessor());
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_INCOMPLETE_DELETE_TASK_NAME");
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_ITEMS_PROCESSED"); }
        }
    }
}
