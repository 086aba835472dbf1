/*
 * Builds report rows for the delete-keyword action. It adds the keyword type and, for
 * specific-currency keyword types, the currency format, followed by one keyword value row. The
 * use-property-name flag decides whether that value row names a property or shows the stored
 * literal value. The currency format found earlier is reused when the literal value is localized.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteKeyword;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword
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
			// This is declared outside the lookup block so the literal-value branch can pass it to
			// localization. It stays null unless the keyword type is a specific-currency type and
			// the configured format resolves.
			Meldanix.Configuration.Repository.Items.RepositoryItem? currencyFormat = null;

			Meldanix.Configuration.Repository.Items.KeywordType? keywordType =
				await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.KeywordType>(
					args, TaskConfiguration.ConfigKeywordTypeID);
			// When the keyword type does not resolve, neither the type row nor the currency row is
			// added, and the literal value is later shown unlocalized.
			if (keywordType != null)
			{
				result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Meldanix.Localization.Strings.GetString("STR_RC_KEYWORDTYPE"),
					await keywordType.GetDisplayNameAsync()));

				if (keywordType.DataType == Meldanix.Common.Core.Repository.KeywordDataType.SpecificCurrency)
				{
					currencyFormat = await GetRepositoryItemFromConfigItemIDAsync(
						args, TaskConfiguration.ConfigCurrencyFormatID);
					if (currencyFormat != null)
					{
						result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
							Meldanix.Localization.Strings.GetString("STR_RC_CURRENCY_FORMAT"),
							await currencyFormat.GetDisplayNameAsync()));
					}
				}
			}

			args.Configuration.TryGetValue(TaskConfiguration.ConfigUsePropertyName, out bool usePropertyName);
			if (usePropertyName)
			{
				args.Configuration.TryGetValue(TaskConfiguration.ConfigPropertyName, out string? propertyName);
				result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Meldanix.Localization.Strings.GetString("STR_RC_KEYWORD_VALUE"),
					Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName!)));
			}
			else
			{
				args.Configuration.TryGetValue(TaskConfiguration.ConfigKeywordValue, out string? keywordValue);
				// For example, a stored value on a specific-currency keyword type is rendered with
				// the configured currency format. If localization does not succeed, the raw stored
				// string is shown instead.
				if (keywordType != null && keywordType.TryGetLocalizedString(currencyFormat, keywordValue, out string localizedKeywordValue))
				{
					keywordValue = localizedKeywordValue;
				}
				result.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
					Meldanix.Localization.Strings.GetString("STR_RC_KEYWORD_VALUE"),
					keywordValue));

			}
			return result;
		}
	}
}
