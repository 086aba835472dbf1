/*
 * Builds the rows that describe a Remove User Assignment task's settings in a configuration
 * report. It reads the queue setting, the remove-all flag and, only when that flag is off, the
 * assignment type, and it turns repository items into display names through the base-class lookup
 * helpers. Rows are appended in a fixed order: the lifecycle and queue rows (or a queue row
 * alone), then the remove-all checkbox, then the assignment type and, for a selected user, the
 * assignee.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveUserAssignment
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();
            // When the QueueID key is missing, the queue row is still added, with an empty value,
            // so the report always carries a queue row.
            if (args.Configuration.TryGetValue("QueueID", out Meldanix.Common.Core.Configuration.ItemID queueID))
            {
                // A DatabaseID of -1 is the current-queue marker, the same value as
                // Service.CurrentQueueID, so no repository lookup is made and a fixed localized
                // label is shown instead.
                if (queueID.DatabaseID == -1)
                {
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), Strings.GetString("STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS")));
                }
                else
                {
                    // The lookup goes through the task configuration's key constant. A queue that
                    // no longer resolves comes back null and falls through to the empty queue row
                    // below.
                    var queue = await GetRepositoryItemFromConfigItemIDAsync<WFQueue>(args, Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment.TaskConfiguration.QueueIDConfigurationKey);

                    if (queue != null)
                    {
                        var lifecycle = await queue.GetLifeCycleAsync();
                        // The lifecycle row is added before the queue row. A queue without a
                        // lifecycle gets an empty lifecycle value rather than losing the row.
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LIFECYCLE"), lifecycle == null?string.Empty: await lifecycle.GetDisplayNameAsync()));
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), await queue.GetDisplayNameAsync()));
                    }
                    else
                    {
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), string.Empty));
                    }
                }
            }
            else
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), string.Empty));
            // The result of TryGetValue is ignored, so a missing key leaves the flag false. The
            // checkbox then shows unchecked and the assignment-type rows are reported.
            args.Configuration.TryGetValue("RemoveAllAssignments", out bool removeAllAssignments);
            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REMOVEALLUSERASSIGNMENTS"), removeAllAssignments));
            if (!removeAllAssignments)
            {
                // A missing key leaves val at 0, which is cast as it is. A value that matches none
                // of the three cases below adds no assignment-type row.
                args.Configuration.TryGetValue("AssignmentType", out long val);
                var assignmentType = (AssignmentType)val;
                switch (assignmentType)
                {
                    case AssignmentType.CurrentUser:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ASSIGNMENTTYPE"), Strings.GetString("STR_RC_CURRENTUSER")));
                        break;
                    case AssignmentType.PromptForUser:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ASSIGNMENTTYPE"), Strings.GetString("STR_RC_PROMPTFORUSERGROUPROLE")));
                        break;

                    case AssignmentType.SelectedUser:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ASSIGNMENTTYPE"), Strings.GetString("STR_RC_WF_SELECTED_USER_GROUP_OR_ROLE")));
                        // A null assignee, for example when the key is unset or the item cannot be
                        // resolved, gives an empty "assign to" value instead of an exception.
                        var assignee = await GetRepositoryItemFromConfigItemIDAsync(args, Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment.TaskConfiguration.AssigneeIDConfigurationKey );
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_ASSIGN_TO"),assignee == null?string.Empty: await assignee.GetDisplayNameAsync()));
                        break;

                }
            }
            return settingItems;
        }
    }
}
