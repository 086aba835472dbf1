/*
 * Builds the configuration report rows for the action that sets a keyword value from an autofill
 * keyword set. Rows are added in a fixed order: the autofill keyword set, its first keyword type
 * (only when the set resolves), an optional second keyword type, and the keyword type whose value
 * is set. Items are resolved from IDs stored in the task configuration, and any item that does not
 * resolve is shown with an empty name instead of failing the report.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordValueFromAutoFillValue
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public async override global::System.Threading.Tasks.Task<global::System.Collections.Generic.IEnumerable<global::Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(global::Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
			// A missing or unresolvable KeySetID gives null here, which produces an empty name and
			// also suppresses the first-keyword-type row below.
			KeywordSet autofill = await GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(args, "KeySetID");
			string autofillLabel = Strings.GetString("STR_RC_AUTOFILL_KEY_SET", new object[0]);
			string autofillName;
			if (autofill == null)
			{
				autofillName = string.Empty;
			}
			else
			{
				autofillName = await ((RepositoryItem)autofill).GetDisplayNameAsync();
			}
			settingItems.Add(new ConfigReportSettingNameValuePair(autofillLabel, autofillName));
			// Because this row depends on the set resolving, the report has three rows without a
			// set and four with one.
			if (autofill != null)
			{
				// Only the first entry of the set's keyword types is reported; a set with no
				// keyword types yields null and an empty name.
				RepositoryItem firstKeywordType = autofill.KeywordTypes.FirstOrDefault();
				string firstKeywordTypeLabel = Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH", new object[0]);
				string firstKeywordTypeName;
				if (firstKeywordType == null)
				{
					firstKeywordTypeName = string.Empty;
				}
				else
				{
					firstKeywordTypeName = await firstKeywordType.GetDisplayNameAsync();
				}
				settingItems.Add(new ConfigReportSettingNameValuePair(firstKeywordTypeLabel, firstKeywordTypeName));
			}
			ItemID secondKeywordTypeID;
			// The boolean result is ignored, so a missing key is not treated as an error here; the
			// row is still built from whatever ID comes back.
			TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "SecondKeywordTypeID", out secondKeywordTypeID);
			// CreateAsync resolves the ID against the repository and builds the whole name/value
			// row, unlike the other rows, which are resolved by hand.
			ConfigReportSettingNameValuePair secondKeywordTypeSetting = await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL", new object[0]), (IRepository)(Repository)(object)args.Repository, secondKeywordTypeID);
			settingItems.Add(secondKeywordTypeSetting);
			// This keyword type is resolved independently of the autofill set, so its row appears
			// even when KeySetID is missing.
			KeywordType keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
			string keywordTypeLabel = Strings.GetString("STR_RC_KEYWORD_TYPE_TO_SET_VALUE", new object[0]);
			string keywordTypeName;
			if (keywordType == null)
			{
				keywordTypeName = string.Empty;
			}
			else
			{
				keywordTypeName = await ((RepositoryItem)keywordType).GetDisplayNameAsync();
			}
			settingItems.Add(new ConfigReportSettingNameValuePair(keywordTypeLabel, keywordTypeName));
			return settingItems;
		}
	}
}
