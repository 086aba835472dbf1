/*
 * Builds the configuration report for the cancel-batch action. The one setting is read by its
 * configuration key and resolved to a repository item through the base class. It is then shown
 * under a localized label with the item's display name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Batch ID is the only setting this action reports.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			// "Batch ID" must match the key the validation service checks. The second argument is
			// a string resource key, not display text.
			var reportItems = new List<ConfigReportSetting>
			{
				await ReportFieldAsync("Batch ID","STR_RC_BATCH_ID",args)
			};
			return reportItems;
		}

		/// <summary>
		/// An unresolved batch reports an empty value.
		/// </summary>
		private async Task<ConfigReportSetting> ReportFieldAsync(string key, string label, ConfigurationArgs args)
		{
			var item = await this.GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, key);
			// The display name is awaited only when the item resolved.
			return new ConfigReportSettingNameValuePair(Strings.GetString(label), item != null ? await item.GetDisplayNameAsync() : string.Empty);
		}
	}
}
