/*
 * Builds the report rows for the copy-document action. The keyword selection comes first, then
 * checkboxes for filling document handle keywords, copying notes, initiating workflow and copying
 * the handle to a property. The property name follows only when that last option is on. Boolean
 * values are read without checking TryGetValue's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Types;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyDocument
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            /* Copy keywords */
            args.Configuration.TryGetValue("CopyAllKeywords", out Boolean copyAllKeywords);
            // With CopyAllKeywords set, the row is a name-value pair showing the localized "all"
            // text. Otherwise the selected keyword types are resolved and shown as a list of
            // names.
            if (copyAllKeywords)
            {
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDS"), Strings.GetString("STR_RC_ALL")));
            }
            else
            {
                // The plural helper is used because SelectedKeywordTypes holds an array of item
                // IDs, the same shape the validation service reads. When the helper returns an
                // empty array, no keyword row is emitted.
                var selectedKeywordTypes = await this.GetRepositoryItemsFromConfigItemIDAsync(args, "SelectedKeywordTypes");
                if (selectedKeywordTypes.Length > 0)
                {
                    settings.Add(new ConfigReportSettingList(
                        Strings.GetString("STR_RC_KEYWORDS"),
                        await selectedKeywordTypes.SelectAsync(o => o.GetNameAsync())));
                }
            }

            /* Fill document handle */
            args.Configuration.TryGetValue("FillDocumentHandle", out Boolean fillDocumentHandle);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"), fillDocumentHandle));

            /* Copy notes */
            args.Configuration.TryGetValue("CopyNotes", out Boolean copyNotes);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_COPY_NOTES"), copyNotes));

            /* Initiate Workflow */
            args.Configuration.TryGetValue("AddToWorkflow", out Boolean addToWorkflow);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INITIATEWORKFLOW"), addToWorkflow));

            /* Copy DocHandle to Property */
            args.Configuration.TryGetValue("CopyDocumentHandleToProperty", out Boolean copyDocHandle);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_COPY_DOC_HANDLE_TO_PROP"), copyDocHandle));
            // The property name row appears only when the copy option is on. It shows the stored
            // text as is, even if it is empty or whitespace, which the validation service reports
            // as a warning.
            if (copyDocHandle)
            {
                string propertyName = string.Empty;
                args.Configuration.TryGetValue("DocumentHandlePropertyName", out propertyName);
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyName));
            }

            return settings;
        }
    }
}
