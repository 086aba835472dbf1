namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Workflow.Tasks;
    using Localization;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// A class to write the configuration report of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.CustomApprovalLogEntry.TaskType"/>
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.CustomApprovalLogEntry.ConfigurationReportService"/> class.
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
             * Name - <i>The Approval Process's display name</i><br/>
             * Log Text - The Text to Put into the Log<br/>*/

            var configReportSettingItems = new List<ConfigReportSetting>();

            // The return value is ignored; an absent ProcessID leaves the default ItemID, which is
            // still reported.
            args.Configuration.TryGetValue("ProcessID", out ItemID processID);

            // The ID is resolved through the repository to obtain the process display name.
            configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processID));

            // When CustomLogText is absent, logtext stays null and is passed on as it is.
            args.Configuration.TryGetValue("CustomLogText", out string logtext);

            // The text is shown as stored, with no lookup.
            configReportSettingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LOG_TEXT"), logtext));

            // The process row always comes before the log text row.
            return configReportSettingItems;
        }
    }
}
