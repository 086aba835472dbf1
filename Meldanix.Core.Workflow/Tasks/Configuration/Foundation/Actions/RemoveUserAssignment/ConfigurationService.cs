/*
 * Writes the default remove-user-assignment settings into a new task configuration; the validation
 * and report services read these keys back.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveUserAssignment
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Defaults target the current queue and remove only the current user's assignment, with no
        /// assignee selected.
        /// </summary>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Validation compares the queue with Service.CurrentQueueID and skips the repository
            // lookup when they match, so this default passes the queue check.
            args.Configuration.Set(TaskConfiguration.QueueIDConfigurationKey, Service.CurrentQueueID);
                args.Configuration.Set(TaskConfiguration.RemoveAllAssignmentsConfigurationKey, false);
            // Stored as long because validation and the report read AssignmentType into a long;
            // CurrentUser is neither Group nor User, so it needs no assignee and suspends no
            // tasks.
            args.Configuration.Set(TaskConfiguration.AssignmentTypeConfigurationKey, (long)AssignmentType.CurrentUser);
            // The assignee is only checked when AssignmentType is SelectedUser.
            args.Configuration.Set(TaskConfiguration.AssigneeIDConfigurationKey, Meldanix.Common.Core.Configuration.ItemID.None);
        }
    }
}
