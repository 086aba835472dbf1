namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals
{
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Workflow.Tasks;
    using Localization;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to write the configuration report of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.EscalateExpiredApprovals.TaskType"/>
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.EscalateExpiredApprovals.ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// Gets the list of output properties to display in the configuration report.
        /// </summary>
        /// <param name="args">The config report arguments.</param>
        /// <returns>Gets the list of output properties to display in the configuration report.</returns>
        /// <exception cref=“System.ArgumentNullException”> The args parameter cannot be null.</exception>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            /* {{Start Docgen}}
             *
             * Lifecycle - <i>Lifecycle's display name</i><br/>
             * Approval Queue - <i>The approval queue's display name</i><br/>
             * Escalate to - The user or role;
             * the task will resubmit the expired approval to in this list<br>
             * Approval user - <i>The approval user's display name</i><br/>#IF:{solution/TASKS/EscalateExpiredApprovalsTaskConfiguration.cs:GetExpanded(EscalateToType=EscalateToTypeEnum.ApprovalUser)}
             * Approval role - <i>The approval role's display name</i><br/>#IF:{solution/TASKS/EscalateExpiredApprovalsTaskConfiguration.cs:!GetExpanded(EscalateToType=EscalateToTypeEnum.ApprovalUser)}
             * #IF:{CONFIGURATION/TASKCONFIG/EVALSETPROP}Set property to the User that the Approvals are Escalated To - <i>The given Property</i><br/>
             * #IF:{CONFIGURATION/TASKCONFIG/EVALSETPROPUSRID}Set property to the User that the Approvals are Escalated To - <i>Set property to the User ID instead of the user name</i><br/>
             * {{End Docgen}}*/

            var configReportSettingItems = new List<ConfigReportSetting>();

            // The typed wrapper applies the registered defaults, so EscalateToType reads
            // ApprovalUser when nothing is stored.
            var config = new EscalateExpiredApprovalsTaskConfiguration(args.Configuration);

            // Lifecycle and queue rows are always written, even when unset, so the report layout
            // stays fixed.
            configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"), args.Repository, config.LifeCycleID));
            // ApprovalQueueID reads the stored "QueueID" key through its registered alias.
            configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_APPROVAL_QUEUE"), args.Repository, config.ApprovalQueueID));

            // Only the branch matching the escalation type adds its rows, so the report never
            // lists both a user and a role.
            switch (config.EscalateToType)
            {
                case EscalateExpiredApprovalsTaskConfiguration.EscalateToTypeEnum.ApprovalUser:
                    // The "Escalate to" row shows the chosen kind as text, and the following row
                    // resolves the actual target.
                    configReportSettingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_ESCALATE_TO"), Strings.GetString("STR_OS_APPROVAL_USER")));
                    // UserID is resolved through the repository to obtain a display name.
                    configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_USER"), args.Repository, config.UserID));
                    break;
                case EscalateExpiredApprovalsTaskConfiguration.EscalateToTypeEnum.ApprovalRole:
                    configReportSettingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_ESCALATE_TO"), Strings.GetString("STR_OS_APPROVAL_ROLE")));
                    // RoleID is resolved in the same way; an enum value outside the two cases adds
                    // no escalation rows.
                    configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_ROLE"), args.Repository, config.RoleID));
                    break;
            }

            // Both property rows appear only when the option is on, which matches the docgen
            // conditions above.
            if (config.SetPropToEscalatedUser)
            {
                // The property name is shown as stored, with no lookup.
                configReportSettingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_EVAL_SET_PROP_ESCA_USER"), config.EscalatedUserPropertyName));
                // This is a checkbox row, because the setting is a boolean.
                configReportSettingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_SET_PROP_TO_USRID_INSTEAD_NAME"), config.SetPropertyToUserID));
            }

            // The row order here is the order in which the report displays them.
            return configReportSettingItems;
        }
    }
}
