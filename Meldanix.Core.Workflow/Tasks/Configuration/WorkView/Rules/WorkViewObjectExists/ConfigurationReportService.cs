/*
 * Builds the configuration report for the WorkView-object-exists rule from the Studio form of the
 * settings. The report has a two-column table pairing each document type with its association
 * filter. If saving the object ID is turned on, a row naming the target property follows. Display
 * names are fetched from the repository one row at a time.
 */
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	internal class ConfigurationReportService
        : ConfigurationReportServiceBase
	{
		#region Construction

		public ConfigurationReportService(
            ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		#endregion Construction

		#region Overridden Methods

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
			ConfigurationArgs args)
		{
			var reportSettings = new List<ConfigReportSetting>();

			var dtaTable = new ConfigReportSettingTable(
				Strings.GetString("STR_RC_DOCUMENT_TYPE_ASSOCIATIONS"),
				new[]
				{
					Strings.GetString("STR_RC_DOCUMENTTYPE"),
					Strings.GetString("STR_RC_FILTER")
				});

			// docTypeList holds repository items whose display names are fetched per row, while
			// filterIDList holds raw item IDs that are looked up inside the loop.
			var docTypeList = await GetRepositoryItemsFromConfigItemIDAsync(args, "DocumentTypes");
			args.Configuration.TryGetValue("RMFilters", out ItemID[] filterIDList);
			filterIDList = filterIDList ?? Array.Empty<ItemID>();
			// The row count is the longer of the two lists; where the other one is shorter, its
			// cell in that row is left empty.
			var rowCount = Math.Max(docTypeList.Length, filterIDList.Length);

			for (var index = 0L; index < rowCount; index++)
			{
				var filterName = string.Empty;
				// A saved filter ID whose DatabaseID is 0 is shown with a fixed localized label
				// instead of being looked up. Any other filter is looked up, and one that is not
				// found leaves its cell empty.
				if (index < filterIDList.Length && filterIDList[index].IsSaved && filterIDList[index].DatabaseID == 0)
				{
					filterName = Strings.GetString("STR_RC_WF_ALL_OBJS_WITH_DOC");
				}
				else if (index < filterIDList.Length)
				{
					var filter = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(filterIDList[index]);
					if (filter != null)
					{
						filterName = await filter.GetDisplayNameAsync();
					}
				}

				dtaTable.AddRow(
						index < docTypeList.Length ? await docTypeList[index].GetDisplayNameAsync() : string.Empty,
						filterName);
			}

			reportSettings.Add(dtaTable);

			var saveObjectIdToProperty = false;
			args.Configuration.TryGetValue(nameof(Configuration.SaveObjectIDToProperty), out saveObjectIdToProperty);

			// The property row appears only when the stored flag is true, and the stored name is
			// shown as read, even if blank.
			if (saveObjectIdToProperty)
			{
				var objectIDProperty = string.Empty;
				args.Configuration.TryGetValue(nameof(Configuration.ObjectIDPropertyName), out objectIDProperty);

				reportSettings.Add(
					new ConfigReportSettingNameValuePair(
						Strings.GetString("STR_SAVE_OBJECTIDS_TO_PROPERTY"), objectIDProperty));
			}

			return reportSettings;
		}

		#endregion
	}
}
