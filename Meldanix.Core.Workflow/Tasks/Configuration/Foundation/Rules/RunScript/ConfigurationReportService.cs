/*
 * Reports a run-script rule's configuration as a single name/value entry that names the selected
 * script. The script name is looked up in the repository from the stored ScriptID.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunScript
{
    internal class ConfigurationReportService
        : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // When the stored ID resolves to no repository item, the entry is still added with an
            // empty string as its value. The returned list therefore always holds exactly one
            // entry.
            RepositoryItem? scriptItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ScriptID");
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"),
                                                           scriptItem is not null ? await scriptItem.GetNameAsync() : string.Empty));

            return items;
        }
    }
}
