/*
 * Builds the single report row for this action, naming the keyword type the task reads. The
 * IsKwtFromProp flag chooses whether that row shows a property name through the "from property"
 * format string or the display name of a keyword type resolved from its stored ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsKeyword
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{ }

		#endregion /Constructors

		#region Public Methods

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var items = new List<ConfigReportSetting>();

			// A missing flag reads as false, so a configuration without it falls through to the
			// keyword type ID path.
			args.Configuration.TryGetValue("IsKwtFromProp", out bool isKwtFromPropName);
			if (isKwtFromPropName)
			{
				// If the property name key is missing, kwtPropertyName is passed to the format
				// string as null.
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordTypePropertyName, out string kwtPropertyName);
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_KEYWORDTYPE"),
					Strings.GetString("STR_FROM_PROPERTY_PARAM", kwtPropertyName)));
			}
			else
			{
				// An ID that does not resolve to a keyword type gives an empty value rather than
				// an error.
				KeywordType keyType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, TaskConfiguration.TaskConfigurationConstants.KeywordTypeID);
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_KEYWORDTYPE"),
					keyType is null ? string.Empty : await keyType.GetDisplayNameAsync()));
			}

			return items;
		}

		#endregion /Public Methods
	}
}
