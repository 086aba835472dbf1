/*
 * On initialization, reads the message item scheduled tasks already stored for the data source and
 * creates an archive task and a cleanup task for whichever type is absent. One data access object,
 * bound to the data source name, serves both the lookup and the creation, and task names and
 * descriptions come from localized strings.
 */
using System.Linq;
using Meldanix.Core.Registration;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Makes sure the archive and cleanup scheduled tasks exist for a data source.
    /// </summary>
    public class MessageItemRegistrar : IIntegrationRegistrar
    {
        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an
        /// IIntegrationRegistrar reference; it hands all its work to createMessageItemTasks.
        /// </summary>
        void IIntegrationRegistrar.InitializeRegistrar(string dataSourceName)
        {
            createMessageItemTasks(dataSourceName);
        }

        private void createMessageItemTasks(string dataSourceName)
        {
            var dataAccess = new EISMessageItemDataAccess(dataSourceName);
            var taskInfoList = dataAccess.GetMessageItemTasks();
            bool foundExpectedArchiveScheduledTasks = false;
            bool foundExpectedCleanupScheduledTasks = false;

            // A null or empty task list creates both tasks.
            if (taskInfoList != null && taskInfoList.Any())
            {
                // A task matches when its schedtasktype equals the enum value cast to long; only
                // presence is checked, so several archive tasks still count as one found.
                if (taskInfoList.FirstOrDefault(taskinfo => taskinfo.schedtasktype == (long)Common.Core.Scheduler.Enumerations.SchedulerTaskType.EISMessageItemArchiveTask) != null)
                {
                    foundExpectedArchiveScheduledTasks = true;
                }
                if (taskInfoList.FirstOrDefault(taskinfo => taskinfo.schedtasktype == (long)Common.Core.Scheduler.Enumerations.SchedulerTaskType.EISMessageItemCleanUpTask) != null)
                {
                    foundExpectedCleanupScheduledTasks = true;
                }
            }

            // Each task is created only when no task of its type exists, so running this again
            // adds no duplicates.
            if (!foundExpectedArchiveScheduledTasks)
            {
                dataAccess.CreateMessageItemTask(Strings.GetString("STR_RC_MI_ARCHIVEMESSAGES_TASKNAME"), Strings.GetString("STR_RC_MI_ARCHIVEMESSAGES_TASK_DESCRIPTION"), Common.Core.Scheduler.Enumerations.SchedulerTaskType.EISMessageItemArchiveTask, Strings.GetString("STR_RC_MB_ARCHIVEMESSAGES_SCHEDULENAME"), Strings.GetString("STR_RC_MI_ARCHIVEMESSAGES_SCHEDULE_DESCRIPTION"), interval: 60);
            }
            // The two checks are independent, so an existing archive task does not stop a missing
            // cleanup task from being created, and both use interval 60.
            if (!foundExpectedCleanupScheduledTasks)
            {
                dataAccess.CreateMessageItemTask(Strings.GetString("STR_RC_MI_CLEANUP_TASKNAME"), Strings.GetString("STR_RC_MI_CLEANUP_TASK_DESCRIPTION"), Common.Core.Scheduler.Enumerations.SchedulerTaskType.EISMessageItemCleanUpTask, Strings.GetString("STR_RC_MB_CLEANUP_SCHEDULENAME"), Strings.GetString("STR_RC_MI_CLEANUP_SCHEDULE_DESCRIPTION"), 60);
            }
        }
    }
}
