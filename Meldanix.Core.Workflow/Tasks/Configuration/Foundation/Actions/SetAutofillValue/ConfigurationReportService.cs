/*
 * Builds the report rows for the set-autofill-value action in this order: autofill keyword set,
 * first keyword type of that set, optional second keyword type, keyword type to set, and the
 * keyword value. The first-keyword row is added only when the keyword set resolves, and other
 * unresolved items show an empty value. The value row shows the stored SpecificKeywordValue, or
 * the target keyword type's localized form of it when that type exists and the conversion
 * succeeds.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetAutofillValue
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
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValue;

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
			var firstValue = autofill.KeywordTypes.FirstOrDefault();
			items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"), firstValue is null ? string.Empty : await firstValue.GetDisplayNameAsync()));
		}

		args.Configuration.TryGetValue("SecondKeywordTypeID", out ItemID? secondKeyword);
		items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"), args.Repository, secondKeyword));

		var setKeywordType = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
		items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_TYPE_TO_SET_VALUE"), setKeywordType is null ? string.Empty : await setKeywordType.GetDisplayNameAsync()));

		args.Configuration.TryGetValue("SpecificKeywordValue", out string? setKeywordValue);
		// The conversion runs only when the target keyword type resolved, and it is given a null
		// first argument. If TryGetLocalizedString returns false, the configured string is shown
		// exactly as stored.
		if (setKeywordType is not null && setKeywordType.TryGetLocalizedString(null, setKeywordValue, out var formattedValue))
		{
			setKeywordValue = formattedValue;
		}

		items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), setKeywordValue));

		return items;
	}
}
}
