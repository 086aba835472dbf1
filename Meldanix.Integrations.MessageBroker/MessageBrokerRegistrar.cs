/*
 * Makes sure the three scheduled tasks for the send queue monitor, message archiving and cleanup
 * exist for a data source. InitializeRegistrar reads the existing tasks and checks for each of the
 * three task types. It creates only the ones not found, using localized task names, schedule names
 * and descriptions. Tasks that already exist are left untouched, so calling it again does not
 * create a second copy of a task it found.
 */
using System.Linq;
using Meldanix.Core.Registration;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;
using Meldanix.Localization;
using Meldanix.Core;

namespace Meldanix.Integrations.MessageBroker
{
    //================================================================
    /// <summary>
    /// Handles Message Broker Registration through IIntegrationRegistrar interface.
    /// </summary>
    public class MessageBrokerRegistrar : IIntegrationRegistrar
    {
        //-------------------------------------------
        public virtual void InitializeRegistrar(string dataSourceName)
        {
            createMessageBrokerTasks(dataSourceName);
        }

        //-------------------------------------------
        private void createMessageBrokerTasks(string dataSourceName)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);

            // A null or empty result leaves all three flags false, so all three tasks are created.
            var messageBrokerTasks = dataAccess.GetMessageBrokerTasks();

            bool monitorSendQueueOn = false;
            bool archiveMessagesOn = false;
            bool cleanUpOn = false;

            if (messageBrokerTasks != null && messageBrokerTasks.Any())
            {
                // A task counts as present when its schedtasktype equals the enum value cast to
                // int, and one match is enough.
                if (messageBrokerTasks.FirstOrDefault(taskinfo => taskinfo.schedtasktype == (int)SchedulerTaskType.MessageBrokerSendQueueMonitor) != null)
                {
                    monitorSendQueueOn = true;
                }

                if (messageBrokerTasks.FirstOrDefault(taskinfo => taskinfo.schedtasktype == (int)SchedulerTaskType.MessageBrokerArchiveMessages) != null)
                {
                    archiveMessagesOn = true;
                }

                if (messageBrokerTasks.FirstOrDefault(taskinfo => taskinfo.schedtasktype == (int)SchedulerTaskType.MessageBrokerCleanup) != null)
                {
                    cleanUpOn = true;
                }
            }

            if( !monitorSendQueueOn)
            {
                // The last argument is 30 for this task and 60 for the archive and cleanup tasks.
                // Creation happens only when no task of this type was found.
                dataAccess.CreateMessageBrokerTask(Strings.GetString("STR_RC_MB_SENDQUEUEMONITOR_TASKNAME"),
                                                   Strings.GetString("STR_RC_MB_SENDQUEUEMONITOR_TASK_DESCRIPTION"),
                                                   SchedulerTaskType.MessageBrokerSendQueueMonitor,
                                                   Strings.GetString("STR_RC_MB_SENDQUEUEMONITOR_SCHEDULENAME"), 
                                                   Strings.GetString("STR_RC_MB_SENDQUEUEMONITOR_SCHEDULE_DESCRIPTION"), 30);
            }

            if (!archiveMessagesOn)
            {
                dataAccess.CreateMessageBrokerTask(Strings.GetString("STR_RC_MB_ARCHIVEMESSAGES_TASKNAME"),
                                                   Strings.GetString("STR_RC_MB_ARCHIVEMESSAGES_TASK_DESCRIPTION"),
                                                   SchedulerTaskType.MessageBrokerArchiveMessages, 
                                                   Strings.GetString("STR_RC_MB_ARCHIVEMESSAGES_SCHEDULENAME"),
                                                   Strings.GetString("STR_RC_MB_ARCHIVEMESSAGES_SCHEDULE_DESCRIPTION"), 60);
            }

            if (!cleanUpOn)
            {
                dataAccess.CreateMessageBrokerTask(Strings.GetString("STR_RC_MB_CLEANUP_TASKNAME"),
                                                   Strings.GetString("STR_RC_MB_CLEANUP_TASK_DESCRIPTION"),
                                                   SchedulerTaskType.MessageBrokerCleanup, 
                                                   Strings.GetString("STR_RC_MB_CLEANUP_SCHEDULENAME"),
                                                   Strings.GetString("STR_RC_MB_CLEANUP_SCHEDULE_DESCRIPTION"), 60);
            }
        }
    }
}
