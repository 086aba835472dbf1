/*
 * Builds the configuration report rows for the purge-cache action. It emits a row naming the
 * configured cache, then one row each for the high and low water marks. All three values come from
 * the task configuration keys that the companion ConfigurationService seeds with defaults.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PurgeCache
{
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Repository.ConfigReport;
	using Meldanix.Common.Core.Workflow.Tasks;
	using Meldanix.Configuration.Repository.ConfigReport;
	using Meldanix.Configuration.Repository.Items;
	using Meldanix.Localization;
	using Meldanix.Workflow.Tasks;

	//Only deprecated Task Types use this class, thus it should be [Excluded]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("PublicInternal", "PC1000:Reachable API classes (public/interface/protected) cannot have failing tests.", Justification = "Not used by non-deprecated Task Types.")]
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Returns exactly three rows in a fixed order: cache, high water mark, low water mark. The
		/// list is filled completely before it is returned, so every lookup has finished before the
		/// caller sees any row.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			// CacheID
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
			RepositoryItem repositoryItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "CacheID");
			// If the cache cannot be resolved, the row is still added with an empty value instead
			// of being skipped, so the row count stays at three.
			settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CACHE"), repositoryItem == null ? string.Empty : await repositoryItem.GetDisplayNameAsync()));

			// HighWaterMark
			args.Configuration.TryGetValue("HighWaterMark", out long highWaterMark);
			settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_HIGHWATERMARK"), highWaterMark.ToString()));

			// LowWaterMark
			args.Configuration.TryGetValue("LowWaterMark", out long lowWaterMark);
			settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LOWWATERMARK"), lowWaterMark.ToString()));

			return settingItems;
		}
	}
}
