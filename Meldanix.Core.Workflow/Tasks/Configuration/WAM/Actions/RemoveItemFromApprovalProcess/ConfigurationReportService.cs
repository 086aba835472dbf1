namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess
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
    /// A class to write the configuration report of the <see cref="Meldanix.Workflow.Tasks.WAM.Actions.RemoveItemFromApprovalProcess.TaskType"/>
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Instantiates a new <see cref="Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.RemoveItemFromApprovalProcess.ConfigurationReportService"/> class.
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
             * Name - <i>The Approval Process's display name</i><br/>*/

            var configReportSettingItems = new List<ConfigReportSetting>();

            // The result of TryGetValue is ignored; when ProcessID is absent, processID keeps its
            // default value and is still passed on to the report.
            args.Configuration.TryGetValue("ProcessID", out ItemID processID);

            // CreateAsync receives the repository so it can resolve the ID to a display name; what
            // it shows for a missing ID is left to that helper.
            configReportSettingItems.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processID));

            // The report always holds exactly one row, the approval process.
            return configReportSettingItems;
        }
    }
}
