/*
 * Builds the configuration report rows for the set-autofill-value-from-keyword action in a fixed
 * order: the autofill keyword set, the first keyword type of that set, the optional second keyword
 * type, and the keyword type whose value is set. Each row pairs a localized label with a display
 * name. An item that does not resolve gives an empty value rather than a missing row. The
 * exception is the first-keyword row, which appears only when the keyword set resolves.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutoFillValueFromKeyword
{
using System;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValueFromKeyword;

/// <summary>
/// The config report service for the task.
/// </summary>
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
	public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}

	public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
	{
		var items = new List<ConfigReportSetting>();

		var autofill = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(args, "KeySetID");
		items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AUTOFILL_KEY_SET"), autofill is null ? string.Empty : await autofill.GetDisplayNameAsync()));
		if (autofill is not null)
		{
			// FirstOrDefault yields null when the keyword set has no keyword types, and the row is
			// then added with an empty value.
			var firstKeyword = autofill.KeywordTypes.FirstOrDefault();
			items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"), firstKeyword is null ? string.Empty : await firstKeyword.GetDisplayNameAsync()));
		}

		// The success flag of TryGetValue is ignored, so the second-keyword row is added whether
		// or not the key is present.
		args.Configuration.TryGetValue("SecondKeywordTypeID", out ItemID? secondKeyword);
		items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"), args.Repository, secondKeyword!));

		var setKeywordType = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
		items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_TYPE_TO_SET_VALUE"), setKeywordType is null ? string.Empty : await setKeywordType.GetDisplayNameAsync()));

		return items;
	}
}
}
