/*
 * Reports the only setting of the check-out document action, whether to check in after the task
 * runs, as one checkbox read from the DoCheckIn value.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CheckOutDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CheckOutDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Gets the configuration settings to include in the configuration report.
        /// </summary>
        /// <returns>A list of <see cref="ConfigReportSetting"/>s to include in the configuration report.</returns>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            var configuration = args.Configuration;

            bool doCheckIn;
            // The success flag is ignored, so the checkbox shows whatever TryGetValue leaves in
            // doCheckIn. The configuration service stores false as the default.
            configuration.TryGetValue("DoCheckIn", out doCheckIn);
            yield return new ConfigReportSettingCheckBox(
                Strings.GetString("STR_RC_CHECK_IN_AFTER_TASK_EXECUTION"),
                doCheckIn);
        }
    }
}
