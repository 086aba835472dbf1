/*
 * Adds the split task's message data type and XPath to the configuration report as name and value
 * pairs. Each item is looked up by its configuration item ID key, and a pair is added only when
 * the lookup returns an item, so the list may hold zero, one or two entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems
{
    internal class ConfigurationReportService : ChildWorkItemsConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        protected override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsOverrideAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> list = new List<ConfigReportSetting>();
            // The repository keys here are eismsgitemtypenum and eismsgitemxpathnum; the labels
            // are localized, and the values are each item's display name, read asynchronously.
            EISMessageItemType eisMessageItemType = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, "eismsgitemtypenum");
            if (eisMessageItemType != null)
            {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"), await eisMessageItemType.GetDisplayNameAsync()));
            }
            EISMessageItemTypeXPath eisMessageItemTypeXPath = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemTypeXPath>(args, "eismsgitemxpathnum");
            if (eisMessageItemTypeXPath != null)
            {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_XPATH"), await eisMessageItemTypeXPath.GetDisplayNameAsync()));
            }
            return list;
        }
    }
}
