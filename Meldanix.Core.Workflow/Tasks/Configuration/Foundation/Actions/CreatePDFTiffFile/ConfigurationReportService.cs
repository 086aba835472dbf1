/*
 * Builds the rows of a configuration report for the create PDF/TIFF action by reading one packed
 * flag value and a few separate properties from args.Configuration. The flag bits decide which
 * rows appear and what they say, so that single long drives most of the report. Repository lookups
 * turn stored item IDs into display names for the document type and the keyword types. Rows appear
 * in the order they are added, and the new-document rows are only considered when the rendition
 * bit is clear.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePDFTiffFile
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using static Meldanix.Core.Workflow.Tasks.Configuration.TasksUtils;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    /// Constructed by the action's Service, which passes itself in as the task type service.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var listToReturn = new List<ConfigReportSetting>();

            // Every later branch tests bits of this one value.
            args.Configuration.TryGetValue(TaskConfiguration.FlagPropertyKey, out long flags);

            // PDF is tested first, so when both file-type bits are set the report says PDF; with
            // neither bit set no file type row is written.
            if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.CreatePdfFile))
            {
                listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILETYPE"), "PDF"));
            }
            else if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.CreateTiffFile))
            {
                listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILETYPE"), "TIFF"));
            }

            // The DPI row appears only when the property is stored, written as a plain decimal
            // number, so 300 becomes "300".
            if (args.Configuration.TryGetValue(TaskConfiguration.DPIPropertyKey, out long dpi))
            {
                listToReturn.Add(new ConfigReportSettingNameValuePair("DPI", System.Convert.ToString(dpi)));
            }

            // The keep color row is shown for anything that is not PDF, including when neither
            // file-type bit is set.
            if (!IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.CreatePdfFile))
            {
                listToReturn.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_KEEP_COLOR"),
                                          IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.Color)
                                          ));
            }

            args.Configuration.TryGetValue(TaskConfiguration.BreakProcessingOnFailurePropertyKey, out bool breakOnFailure);

            // Added on every call, whatever the flags hold.
            listToReturn.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"), breakOnFailure));

            // Rendition of the active document wins over new document when both bits are set; with
            // neither bit set, no create-as rows follow.
            if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.CreateTiffAsRenditionOfActiveDocument))
            {
                listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CREATE_AS"), Strings.GetString("STR_RENDITION_OF_ACTIVE_DOC")));
            }
            else if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.CreateTiffAsNewDocument))
            {
                listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CREATE_AS"), Strings.GetString("STR_NEW_DOCUMENT")));

                // Resolves the stored document type item ID; a null result is shown as an empty
                // name rather than failing.
                Meldanix.Configuration.Repository.Items.RepositoryItem specifiedDocumentType = await GetRepositoryItemFromConfigItemIDAsync(args, TaskConfiguration.DocumentTypePropertyKey);

                listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), specifiedDocumentType == null ? string.Empty : await specifiedDocumentType.GetNameAsync()));

                // Inherit all outranks inherit selected when both bits are set.
                if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.InheritAllKeywords))
                {
                    listToReturn.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"), Strings.GetString("STR_RC_ALL")));
                }
                else if (IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.InheritSelectedKeywords))
                {
                    Meldanix.Configuration.Repository.Items.RepositoryItem[] keywordTypes = await GetRepositoryItemsFromConfigItemIDAsync(args, TaskConfiguration.InheritSelectedKeywordTypesPropertyKey);

                    // If none of the selected keyword types resolve, no inherit keywords row is
                    // written at all.
                    if (keywordTypes.Length > 0)
                    {
                        // One name per resolved item, gathered asynchronously.
                        listToReturn.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"), await keywordTypes.SelectAsync(o => o.GetNameAsync())));
                    }
                }

                // The notes and initiate workflow checkboxes are reported only for new-document
                // output, and there they are always added, checked or not.
                bool inheritNotes = IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.InheritNotes);
                listToReturn.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INHERIT_NOTES"), inheritNotes));

                bool initiateWorkflow = IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.InitiateWorkflow);
                listToReturn.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INITIATEWORKFLOW"), initiateWorkflow));
            }

            return listToReturn;
        }
    }
}
