/*
 * Builds the report rows for the keyword-value check rule in a fixed order. The rows are the
 * keyword type name, then the currency format when the keyword type is a currency locator, then
 * the comparison operator. A wildcard checkbox follows for alphanumeric keyword types, and last
 * comes the list of compare-to values. The keyword type is resolved first, because the rows after
 * it depend on its data type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckKeywordValue
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var list = new List<ConfigReportSetting>();
			args.Configuration.TryGetValue("Flags", out long flags);
			KeywordType keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
			string name;
			List<ConfigReportSetting> nameValueList = list;
			string text = Strings.GetString("STR_RC_KEYWORDTYPE");
			// An unresolved keyword type still produces a keyword type row with an empty name, and
			// it also suppresses the currency and wildcard rows below.
			if (keywordType != null)
			{
				name = await (keywordType as RepositoryItem).GetNameAsync();
			}
			else
			{
				name = string.Empty;
			}
			nameValueList.Add(new ConfigReportSettingNameValuePair(text, name));
			// currencyFormat stays null unless the keyword type is a currency locator, and the
			// value localization at the end receives it either way.
			CurrencyFormat currencyFormat = null;
			if (keywordType != null && keywordType.DataType == global::Meldanix.Common.Core.Repository.KeywordDataType.CurrencyLocator)
			{
				// The currency format is looked up only when needed. An ID that does not resolve
				// gives a row with an empty name, as for the keyword type.
				currencyFormat = await GetRepositoryItemFromConfigItemIDAsync<CurrencyFormat>(args, "CurrencyFormat");
				List<ConfigReportSetting> nameValueList2 = list;
				text = Strings.GetString("STR_RC_CURRENCY_FORMAT");
				if (currencyFormat != null)
				{
					name = await (currencyFormat as RepositoryItem).GetNameAsync();
				}
				else
				{
					name = string.Empty;
				}
				nameValueList2.Add(new ConfigReportSettingNameValuePair(text, name));
			}
			// The operator row is added whether or not the keyword type resolved.
			list.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));
			if (keywordType != null && keywordType.IsAlphanumeric)
			{
				// A missing AllowWildCards key reads as false, so the checkbox shows unchecked.
				args.Configuration.TryGetValue("AllowWildCards", out bool allowWildCards);
				list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ALLOW_WILDCARDS"), allowWildCards));
			}
			// The values row appears only when KeywordValues is stored. GetLocalizedKeywordValue
			// formats the values with the resolved keyword type and currency format, either of
			// which may be null at this point.
			if (args.Configuration.TryGetValue("KeywordValues", out string[] values))
			{
				values = GetLocalizedKeywordValue(keywordType, currencyFormat, values);
				list.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_COMPARE_TO"), values));
			}
			return list;
		}
	}
}
