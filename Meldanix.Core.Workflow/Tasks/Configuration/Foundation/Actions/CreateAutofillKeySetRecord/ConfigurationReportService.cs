/*
 * Builds the configuration report for the create-autofill-record action as a single name/value row
 * that shows the configured key set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateAutofillKeySetRecord
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
			var settingList = new List<ConfigReportSetting>();
			
			// Resolves the item whose ID is stored under KeySetID. When that gives null, the row
			// is still added with an empty value, so the report always holds exactly one row.
			RepositoryItem? keyset = await GetRepositoryItemFromConfigItemIDAsync(args, "KeySetID");
            settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
									keyset != null ? await keyset.GetDisplayNameAsync() : string.Empty));
            return settingList;
        }
    }
}
