/*
 * Builds the configuration report rows for the run-script action: one name/value row for the
 * script and one checkbox row for the refresh setting, both read from the task's configuration
 * arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunScript
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var result = new List<ConfigReportSetting>();

			// The script is resolved from the item ID stored under ScriptID. When no item is
			// found, the row shows an empty name instead of failing.
			var scriptItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ScriptID");
			result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"), scriptItem != null ? await scriptItem.GetNameAsync() : string.Empty));

			bool refresh;
			args.Configuration.TryGetValue("Refresh", out refresh);
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REFRESH_DOC_AFTER_SCRIPT_HAS_EXECUTED"), refresh));
			return result;
		}
	}
}
