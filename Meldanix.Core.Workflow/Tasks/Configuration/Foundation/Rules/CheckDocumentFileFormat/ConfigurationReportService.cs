/*
 * Builds the report rows for the document file-format rule: the file format, plus checkboxes for
 * latest-revision-only and default-rendition-only. The stored FileType ID selects one of three
 * displays. That choice also controls the checkboxes, which are shown unchecked in the
 * multiple-format case whatever their stored values.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentFileFormat;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentFileFormat
{
	/// <summary>
	/// Check Document File Format Configuration Report Service.
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		/// <param name="taskTypeService">The ITaskTypeService.</param>
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ConfigurationReportServiceBase.GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs)"/> for documentation.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var settings = new List<ConfigReportSetting>();

			var fileTypeName = string.Empty;
			var bIsMultiple = false;
			//config data could be string not int so use ItemID to get fileTypeId
			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.FileType, out ItemID fileType);
			// A null ID or DatabaseID 0 gives the multiple label. Because the default
			// configuration stores DatabaseID 0, a new rule reports the multiple label with both
			// boxes unchecked.
			if (fileType == null || fileType.DatabaseID == 0)
			{
				fileTypeName = Strings.GetString("STR_MULTIPLE_WITH_ANGLE");
				bIsMultiple = true;
			}
			else if (fileType.DatabaseID == -1)
			{
				// DatabaseID -1 shows the default-file-format label without a repository lookup.
				fileTypeName = Strings.GetString("STR_DEF_FILE_FORMAT_WITH_ANGLE");
			}
			else
			{
				// Other IDs are resolved to a display name; if the item is not found, the name
				// stays empty but the row is still added.
				var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.TaskConfigurationConstants.FileType);
				if (repositoryItem != null)
				{
					fileTypeName = await repositoryItem.GetDisplayNameAsync();
				}
			}
			settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILEFORMAT"), fileTypeName));

			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.LatestRevisionOnly, out bool bConsiderLatestRevisionOnly);
			// Example: LatestRevisionOnly stored as true with FileType DatabaseID 0 is shown
			// unchecked, because bIsMultiple masks the stored flag.
			settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_CHK_LATEST_REVISION_ONLY"), !bIsMultiple && bConsiderLatestRevisionOnly));

			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DefRenditionOnly, out bool bConsiderDefRenditionOnly);
			// The rendition checkbox follows the same masking rule as the revision checkbox above.
			settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_CHK_DEF_REND_ONLY"), !bIsMultiple && bConsiderDefRenditionOnly));

			return settings;
		}

		#endregion Public Methods
	}
}
