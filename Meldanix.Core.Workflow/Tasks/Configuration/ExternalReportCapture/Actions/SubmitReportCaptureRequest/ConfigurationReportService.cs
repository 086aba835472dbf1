/*
 * Builds the configuration report rows for the submit report-capture request action. Account
 * number, medical record number and batch ID become name/value rows, followed by a facility row
 * and then a list of resolved document type display names. Every repository lookup is awaited in
 * turn, one after another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Each field is awaited in order. A field that does not resolve still gets a row, with
            // its label and an empty value.
            var reportItems = new List<ConfigReportSetting>
            {
                await ReportFieldAsync("Account Number","STR_RC_ACCOUNT_NUMBER", args),
                await ReportFieldAsync("Medical Record Number","STR_RC_MEDICAL_RECORD_NUMBER", args),
                await ReportFieldAsync("Batch ID","STR_RC_BATCH_ID", args)
            };
            
            var printerNameConfig = await OptionalFieldAsync("Facility Name","STR_RC_MR_FACILITYNAME", args);
            // OptionalFieldAsync always builds a new pair, so this check always passes and the
            // facility row is always added, left empty when the field is unresolved.
            if (printerNameConfig != null)
            {
                reportItems.Add(printerNameConfig);
            }

            var selectedDocTypeNames = new List<string>();
            var repository = args.Repository;
            // If the key is absent, the list below is still added but stays empty. IDs that no
            // longer resolve to a document type are skipped, so three selected IDs with two
            // resolving give two names.
            if(args.Configuration.TryGetValue("SelectedDocumentTypes", out ItemID[] selectedDocumentTypes))
            {
                foreach(var selectedDocType in selectedDocumentTypes)
                {
                    var repoItem = await repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.DocumentType>(selectedDocType);
                    if (repoItem != null)
                    {
                        selectedDocTypeNames.Add(await repoItem.GetDisplayNameAsync());
                    }
                }
            }
            reportItems.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_REPORT_CAPTURE_SELECTED_DOCUMENT_LIST"), selectedDocTypeNames));

            return reportItems;
        }

        /// <summary>
        /// Resolves the repository item that the configured ID points to, and pairs the localized
        /// label with that item's display name, or with an empty string when nothing resolves.
        /// </summary>
        private async Task<ConfigReportSetting> ReportFieldAsync(string key, string label, ConfigurationArgs args)
        {
            var item = await GetRepositoryItemFromConfigItemIDAsync(args, key);
            return new ConfigReportSettingNameValuePair(Strings.GetString(label), item != null ? await item.GetDisplayNameAsync() : string.Empty);
        }

        private async Task<ConfigReportSetting> OptionalFieldAsync(string key, string label, ConfigurationArgs args)
        {
            var item = await GetRepositoryItemFromConfigItemIDAsync(args, key);
            return new ConfigReportSettingNameValuePair(Strings.GetString(label), item != null ? await item.GetDisplayNameAsync() : string.Empty);
        }
    }
}
