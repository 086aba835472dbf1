/*
 * Produces the single-row report for the push-document-into-cache action. The row names the cache
 * referenced by the CacheID configuration key.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PushDocumentIntoCache
{
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using Meldanix.Common.Core.Repository.ConfigReport;
	using Meldanix.Common.Core.Workflow;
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
		/// Unlike the purge-cache report, this one labels the cache with GetNameAsync rather than
		/// GetDisplayNameAsync. If the cache cannot be resolved, the row is still added with an
		/// empty value, so the result always holds exactly one row.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
			RepositoryItem repositoryItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "CacheID");
			settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CACHE"), repositoryItem == null ? string.Empty : await repositoryItem.GetNameAsync()));
			return settingItems;
		}
	}
}
