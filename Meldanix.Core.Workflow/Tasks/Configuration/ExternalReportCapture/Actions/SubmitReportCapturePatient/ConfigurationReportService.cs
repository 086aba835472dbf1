/*
 * Builds the configuration report for the submit-patient action as an ordered list of labelled
 * rows. Each single-item setting is read as an ItemID, resolved against the repository by the base
 * class and shown by display name. It shows an empty string when it does not resolve. The selected
 * document types are resolved one by one and reported together as a list row, which always comes
 * last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Report order: admit type, batch, facility, printer, then the document type list.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			// The collection initializer awaits each field in turn, so admit type is resolved
			// before batch.
			var reportItems = new List<ConfigReportSetting>
			{
				await ReportFieldAsync("Inpatient Admit Type","STR_RC_INPATIENT_ADMIT_TYPE",args),
				await ReportFieldAsync("Batch ID","STR_RC_BATCH_ID_KEYWORD",args),
			};
			
			// Never null, so the facility row is always present and empty when the value is unset
			// or None.
			var printerNameConfig = await OptionalFieldAsync("Facility Name","STR_RC_FACILITYNAME_KEYWORD",args);
			if (printerNameConfig != null)
			{
				reportItems.Add(printerNameConfig);
			}

			// OptionalFieldAsync never returns null, so the printer row is always present as well.
			var printerFieldConfig = await OptionalFieldAsync("Printer Name","STR_RC_PRINTER_NAME", args);
			if (printerFieldConfig != null)
			{
				reportItems.Add(printerFieldConfig);
			}

			// Unresolved document type IDs are left out; a missing key gives an empty list.
			var selectedDocTypeNames = new List<string>();
			var repository = args.Repository;
			// The stored value is read as an ItemID array, and the names keep the stored order.
			if (args.Configuration.TryGetValue("SelectedDocumentTypes", out ItemID[] selectedDocumentTypes))
			{
				foreach (var selectedDocType in selectedDocumentTypes)
				{
					// Lookups run one after another, each awaited before the next ID is tried.
					var repoItem = await repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.DocumentType>(selectedDocType);
					if (repoItem != null)
					{
						selectedDocTypeNames.Add(await repoItem.GetDisplayNameAsync());
					}
				}
			}
			// The list row is added even when empty. For example, with three stored IDs of which
			// one no longer resolves, it holds two names.
			reportItems.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_REPORT_CAPTURE_SELECTED_DOCUMENT_LIST"), selectedDocTypeNames));

			return reportItems;
		}

		/// <summary>
		/// An item that does not resolve, such as ItemID.None, reports an empty string.
		/// </summary>
		private async Task<ConfigReportSetting> ReportFieldAsync(string key, string label, ConfigurationArgs args)
		{
			var item = await this.GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, key);
			return new ConfigReportSettingNameValuePair(Strings.GetString(label), item != null ? await item.GetDisplayNameAsync() : string.Empty);
		}

		/// <summary>
		/// Produces the same name-value pair as ReportFieldAsync, including an empty value when the
		/// item does not resolve.
		/// </summary>
		private async Task<ConfigReportSetting> OptionalFieldAsync(string key, string label, ConfigurationArgs args)
		{
			var item = await this.GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, key);
			return new ConfigReportSettingNameValuePair(Strings.GetString(label),item != null ? await item.GetDisplayNameAsync() : string.Empty);
		}
	}
}
