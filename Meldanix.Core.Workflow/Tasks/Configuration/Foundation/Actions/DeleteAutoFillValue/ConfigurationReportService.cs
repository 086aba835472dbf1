/*
 * Builds the configuration report rows for the delete-autofill-value action. It resolves the
 * configured keyword set, reports its name and the first keyword type in it, then reports the
 * value to delete according to the stored value source. The first keyword type is kept across
 * steps because the specific-value branch uses it to localize the literal value. Rows are
 * collected in a list and returned together once every lookup has been awaited.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAutoFillValue
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService) 
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var result = new List<ConfigReportSetting>();


			// The keyword set row is always added, with an empty value when the configured ID does
			// not resolve to a KeywordSet.
			KeywordSet? autofill = await GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(
				args, TaskConfiguration.ConfigKeySetID);

			result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_AUTOFILL_KEY_SET"), autofill != null ? await autofill.GetDisplayNameAsync() : string.Empty));

			KeywordType? searchKWT = null;
			if (autofill != null)
			{
				 // Only the first keyword type of the set is used. An empty set leaves searchKWT
				 // null, so this row shows an empty value and no localization is attempted later.
				 searchKWT = autofill.KeywordTypes.FirstOrDefault();

				result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_KEYWORD_TYPE_TO_SEARCH"), searchKWT != null ? await searchKWT.GetDisplayNameAsync() : string.Empty));
			}


			args.Configuration.TryGetValue(TaskConfiguration.ConfigValueFrom, out long valueFromValue);
			// The stored long is cast to the value-source enum. Any value outside the three
			// handled members falls to the default case and produces a value row with an empty
			// string.
			switch ((Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType) valueFromValue)
			{
				case Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.DeleteSpecificValue:
				{
					args.Configuration.TryGetValue(TaskConfiguration.ConfigSpecificValue, out string? value);
					// The raw stored string is shown unless the keyword type can turn it into a
					// localized display form; with no keyword set, the raw string is always shown.
					if(searchKWT != null && searchKWT.TryGetLocalizedString(null, value, out var localized))
					{
						value = localized;
					}
					result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_VALUE"), value));
				}
				break;

				case Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.DeleteValueFromProperty:
				{
					args.Configuration.TryGetValue(TaskConfiguration.ConfigPropertyName, out string? propertyName);
					result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_VALUE"), Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName!)));
				}
				break;

				case Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.DeleteValueFromKeyword:
				{
					// The untyped lookup is used here, so any repository item kind can supply the
					// display name that fills the from-keyword text.
					RepositoryItem? kwType = await GetRepositoryItemFromConfigItemIDAsync(
												args, TaskConfiguration.ConfigKeywordTypeID);
					result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_VALUE"), Meldanix.Localization.Strings.GetString("STR_FROM_KEYWORD_PARAM", kwType != null ? await kwType.GetDisplayNameAsync() : string.Empty)));
				}
				break;

				default:
				{
					result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_VALUE"), string.Empty));
				} 
				break;
			}

			return result;
		}
	}
}
