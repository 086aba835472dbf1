/*
 * Builds the report rows for the unity script action: a script row whose text depends on the
 * script source mode, followed by a refresh checkbox.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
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
			bool getScriptFromProperty;
			args.Configuration.TryGetValue("GetScriptFromProperty", out getScriptFromProperty);
			// In property mode there is no fixed script to name, so the row shows the localized
			// from-property text filled with the configured property name.
			if (getScriptFromProperty)
			{
				string scriptPropertyName;
				args.Configuration.TryGetValue("ScriptPropertyName", out scriptPropertyName);
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"), Strings.GetString("STR_FROM_PROPERTY_PARAM", scriptPropertyName)));
			}
			else
			{
				// Otherwise the script is looked up from the ScriptID item ID, and a missing item
				// yields an empty name.
				var scriptItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ScriptID");
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SCRIPT"), scriptItem != null ? await scriptItem.GetNameAsync() : string.Empty));
			}

			bool refresh;
			// An absent Refresh key reports the checkbox as cleared.
			args.Configuration.TryGetValue("Refresh", out refresh);
			result.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_REFRESH_ITEM_AFTER_SCRIPT_EXEC"), refresh));
			return result;
		}
	}
}
