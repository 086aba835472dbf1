using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// What the platter management task metas share: the task types are offered to users who may
    /// configure disk groups, and a task type that keeps no settings of its own answers the settings
    /// calls with nothing (the processors then run with no configuration).
    /// </summary>
    public abstract class PlatterManagementTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Checks if the user can access this task type in the Client interface.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <returns>True if the user holds the disk group configuration right.</returns>
        public virtual bool IsAvailableToUser(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return User.AccessPermissions(session, ConfigurationRight.Diskgroup);
        }

        public abstract ISchedulable FindSchedulableTask(Session session, long taskId);

        public virtual ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return null;
        }

        public virtual ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return null;
        }

        public virtual void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        public virtual void DeleteTaskConfiguration(Session session, long taskId)
        {
        }

        /// <summary>
        /// Nothing is cached here: each configuration is read from its table when asked for.
        /// </summary>
        public void OnCacheReset(string dataSourceName)
        {
        }

        public abstract string GetLocalizedTaskTypeName();

        public virtual void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

        /// <summary>
        /// Describes the count the task's processor returns from a run.
        /// </summary>
        public abstract string ProcessedCountLabel { get; }
    }
}
