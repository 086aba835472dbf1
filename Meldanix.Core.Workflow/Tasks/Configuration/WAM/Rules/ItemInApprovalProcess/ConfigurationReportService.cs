/*
 * Builds the configuration report for the item-in-approval-process rule. It has a single row
 * naming the approval process held in ProcessID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.ItemInApprovalProcess
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configReportSettingList = new List<ConfigReportSetting>();

            // The TryGetValue result is ignored, so a missing ProcessID is passed to CreateAsync
            // as its default value.
            args.Configuration.TryGetValue("ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID);
            configReportSettingList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processID));

            return configReportSettingList;
        }
    }
}
