/*
 * Builds the report rows for the set-folder-and-template action: folder type, template and the
 * suppress-screen-refresh checkbox, in that order. An explicit ItemID.None shows the localized
 * none label instead of a repository lookup. The FromKeyword flag decides whether the template row
 * names a keyword type or a stored folder template. Items are shown by name rather than display
 * name, and an unresolved item gives an empty value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetFolderAndTemplate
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
		/// Always returns three rows; only the text of the folder type and template rows varies
		/// with the configuration.
		/// </summary>
		public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var items = new List<ConfigReportSetting>();

			args.Configuration.TryGetValue(TaskConfigurationKeys.FolderTypeID, out ItemID folderTypeID);
			// The defaults from ConfigurationService store ItemID.None here, so a new task shows
			// the none label without querying the repository.
			if (folderTypeID == ItemID.None)
			{
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_FOLDERTYPE"),
					Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
			}
			else
			{
				RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfigurationKeys.FolderTypeID);
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_RC_FOLDERTYPE"),
					item is null ? string.Empty : await item.GetNameAsync()));
			}

			// A missing FromKeyword flag reads as false, so the template row is taken from
			// FolderTemplateID.
			args.Configuration.TryGetValue(TaskConfigurationKeys.FromKeyword, out bool fromKeyword);
			if (fromKeyword)
			{
				// In keyword mode the stored FolderTemplateID is not consulted, even if one is
				// set.
				RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfigurationKeys.KeywordTypeID);
				items.Add(new ConfigReportSettingNameValuePair(
					Strings.GetString("STR_TEMPLATE"),
					Strings.GetString("STR_FROM_KEYWORD_PARAM", item is null ? string.Empty : await item.GetNameAsync())));
			}
			else
			{
				args.Configuration.TryGetValue(TaskConfigurationKeys.FolderTemplateID, out ItemID folderTemplate);
				// Same None handling as the folder type row, so the default configuration shows
				// the none label here too.
				if (folderTemplate == ItemID.None)
				{
					items.Add(new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_TEMPLATE"),
						Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
				}
				else
				{
					RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfigurationKeys.FolderTemplateID);
					items.Add(new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_TEMPLATE"),
						item is null ? string.Empty : await item.GetNameAsync()));
				}
			}

			// A missing flag reads as false and is shown as an unchecked box.
			args.Configuration.TryGetValue(TaskConfigurationKeys.SuppressRefresh, out bool suppressScreenRefresh);
			items.Add(new ConfigReportSettingCheckBox(
				Strings.GetString("STR_RC_WF_SUPPRESS_SCREEN_REFRESH"),
				suppressScreenRefresh));

			return items;
		}

		#endregion /Public Methods
	}
}
