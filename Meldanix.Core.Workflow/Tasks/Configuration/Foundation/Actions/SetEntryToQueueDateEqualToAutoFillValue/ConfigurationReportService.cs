/*
 * Builds the configuration report rows for this action from the stored task configuration: the
 * keyword set named by KeySetID, the first keyword type inside that set, an optional second
 * keyword type, and the keyword type whose value is set. Each item ID is resolved to a repository
 * item through the base-class helper, and a row gets an empty value when the item does not
 * resolve. The rows are returned in a fixed order, so a report always lists them the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateEqualToAutoFillValue
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// Produces three or four rows, depending on whether the keyword set resolves; awaiting
		/// each display name keeps the list order equal to the order of the Add calls.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var items = new List<ConfigReportSetting>();

			KeywordSet autofill = await GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(args, TaskConfigurationKeys.KeySetID);
			items.Add(new ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
				autofill is null ? string.Empty : await autofill.GetDisplayNameAsync()));
			// The first-keyword-type row exists only when the set resolves, so an unconfigured set
			// gives three rows instead of four.
			if (autofill is not null)
			{
				// Takes the first entry of the set's keyword types; an empty set gives null here
				// and therefore an empty value in the row.
				RepositoryItem firstKwt = autofill.KeywordTypes.FirstOrDefault();
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"),
					firstKwt is null ? string.Empty : await firstKwt.GetDisplayNameAsync()));
			}

			// The return value is ignored; if the key is missing, secondKwtID keeps the out
			// parameter's default and is passed on unchanged.
			args.Configuration.TryGetValue(TaskConfigurationKeys.SecondKeywordTypeID, out ItemID secondKwtID);
			// Unlike the other rows, this one is built by CreateAsync from the repository and the
			// raw ID rather than resolved here.
			ConfigReportSettingNameValuePair secondKwtSetting = await ConfigReportSettingNameValuePair.CreateAsync(
				Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"),
				args.Repository,
				secondKwtID);
			items.Add(secondKwtSetting);

			KeywordType keytypeToSet = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, TaskConfigurationKeys.KeywordTypeID);
			items.Add(new ConfigReportSettingNameValuePair(
				Strings.GetString("STR_RC_KEYWORD_TYPE_TO_SET_VALUE"),
				keytypeToSet is null ? string.Empty : await keytypeToSet.GetDisplayNameAsync()));

			return items;
		}

		#endregion /Public Methods
	}
}
