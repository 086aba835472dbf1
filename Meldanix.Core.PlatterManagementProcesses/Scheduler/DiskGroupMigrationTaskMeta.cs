using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the disk group migration task: it runs the queued disk group migration jobs.
    /// The task type keeps no settings of its own.
    /// </summary>
    public class DiskGroupMigrationTaskMeta : PlatterManagementTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new QueueProcessorSchedulable(factory => factory.GetDiskGroupMigrationProcessor());
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_DG_MIGRATION_TASK_NAME");
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_JOBS_PROCESSED"); }
        }
    }
}
