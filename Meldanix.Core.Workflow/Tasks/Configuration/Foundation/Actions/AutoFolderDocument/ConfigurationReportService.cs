/*
 * Builds the configuration-report rows for the auto-folder action. It adds a single folder-type
 * row. Its value is the localized all text when AutoFolderTypeID equals ItemID.All. Otherwise it
 * is the name of the repository item that ID resolves to.
 */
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
using Meldanix.Workflow.Tasks.Actions.AutoFolderDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutoFolderDocument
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
			Meldanix.Common.Core.Configuration.ItemID selFolderItem;
			// The boolean result is not consulted, so a missing key reaches the comparison below
			// with whatever out value TryGetValue leaves.
			args.Configuration.TryGetValue("AutoFolderTypeID", out selFolderItem);

            if (selFolderItem == Meldanix.Common.Core.Configuration.ItemID.All)
			{
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDERTYPE"), Strings.GetString("STR_RC_WVC_ALL")));
			}
			else
			{
				// Resolves the item through the base helper using the same AutoFolderTypeID key.
				// An unresolved item yields an empty string as the row value.
				RepositoryItem selItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "AutoFolderTypeID");
				settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDERTYPE"), selItem == null ? string.Empty : await selItem.GetNameAsync()));
			}
			return settings;
		}
	}
}
