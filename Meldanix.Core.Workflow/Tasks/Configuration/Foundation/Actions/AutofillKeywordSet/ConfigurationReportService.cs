/*
 * Builds configuration-report rows for the autofill-keyword-set action. The raw studio
 * configuration is converted into a typed TaskConfiguration so that SecondaryKey,
 * AddNewSecondaryValues and PromptUser can be read as properties. The items themselves are
 * resolved from config item IDs through the base helper. Rows come in a fixed order: keyword set,
 * optional secondary key, one of two secondary-value checkboxes, then the prompt-user checkbox.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.AutofillKeywordSet;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutofillKeywordSet
{
	class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> settings = new List<ConfigReportSetting>();
			TaskConfiguration config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

			RepositoryItem selItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "KeySetID");
			// An unresolved keyword set shows an empty string rather than omitting the row.
			settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AUTOFILL_SET"), selItem == null ? string.Empty : await selItem.GetDisplayNameAsync()));
			// The secondary-key row appears only for a nonzero SecondaryKey. An item that then
			// fails to resolve shows the localized none text.
			if (config.SecondaryKey != 0)
			{
				selItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "SecondaryKey");
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"), selItem == null ? Strings.GetString("STR_RC_NONE") : await selItem.GetDisplayNameAsync()));
			}
			// Exactly one of these two checkboxes is added, and it is always ticked. The flag
			// chooses which label appears, not the checked state.
			if (config.AddNewSecondaryValues)
			{
				settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_KEEP_EXISTING_VALUES"), true));
			}
			else
			{
				settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_REPLACE_SECONDARY_VALUES_WHEN_ONLY_ONE_INST_EXISTS"), true));
			}
			// Unlike the rows above, this checkbox's state mirrors the configured PromptUser
			// value.
			settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_PROMPT_USER_MULTIPLE_EXIST"), config.PromptUser));

			return settings;
		}
	}
}
