/*
 * Builds the report rows for a lifecycle rule. The first row always shows the lifecycle's display
 * name, looked up from the item ID stored under "LifeCycleID". A checkbox row for using related
 * items for tasks follows only when the configuration has a related configuration.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInLifeCycle
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
                ConfigurationModule module,
                ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var list = new List<ConfigReportSetting>();
            var item = await GetRepositoryItemFromConfigItemIDAsync(args, "LifeCycleID");
            // If the lookup returns null, the row is still added, with an empty value.
            list.Add(new ConfigReportSettingNameValuePair(Localization.Strings.GetString("STR_RC_LIFECYCLE"), item != null ? await item.GetDisplayNameAsync() : string.Empty));
            if (args.Configuration.RelatedConfiguration != null)
            {
                bool useRelatedItemsForTasks;
                // The return value of TryGetValue is ignored, so a missing key leaves the flag
                // false and the checkbox shows unchecked.
                args.Configuration.TryGetValue("UseRelDocsForTasks", out useRelatedItemsForTasks);
                list.Add(new ConfigReportSettingCheckBox(Localization.Strings.GetString("STR_RC_WF_USER_REL_ITEM_FOR_TASK"), useRelatedItemsForTasks));
            }
            return list;
        }
    }
}
