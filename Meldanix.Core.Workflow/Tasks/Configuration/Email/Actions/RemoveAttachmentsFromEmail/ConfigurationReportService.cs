/*
 * Builds the configuration report rows for the remove-attachments task from its property-bag
 * values. The stored SaveType chooses the rows. Active document and revision each produce a single
 * "create as" row. New adds the document type name, keyword inheritance, note inheritance and
 * document-handle rows. Every supported save type ends with the include-embedded check box, and
 * any other value throws.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> list = new List<ConfigReportSetting>();

            // The return value is ignored. The cast accepts any long, so a value that matches none
            // of the three branches below reaches the final else and throws.
            args.Configuration.TryGetValue(nameof(SaveType), out long saveTypeValue);
            SaveType saveType = (SaveType)saveTypeValue;

            if (saveType == SaveType.ActiveDocument)
            {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CREATE_AS"),
                    Strings.GetString("STR_EML_ACTIVE_DOCUMENT")));
            }
            else if (saveType == SaveType.Revision)
            {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CREATE_AS"),
                    Strings.GetString("STR_RC_DOCUMENTREVISION")));
            }
            else if (saveType == SaveType.New)
            {
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CREATE_AS"),
                    Strings.GetString("STR_NEW_DOCUMENT")));

                // When no document type resolves, the row is still shown, with an empty name
                // rather than being omitted.
                RepositoryItem dt = await GetRepositoryItemFromConfigItemIDAsync(args, "DocTypeID");
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"),
                    dt == null ? string.Empty : await dt.GetNameAsync()));

                args.Configuration.TryGetValue("InheritKeywords", out bool inheritKeywords);

                // Keyword rows appear only when inheritance is on. "All" gives one name/value row,
                // and a specific selection gives a list of names. The list row is left out
                // entirely when no keyword types resolve.
                if (inheritKeywords)
                {
                    args.Configuration.TryGetValue("InheritAllKeywords", out bool inheritAllKeywords);
                    if (inheritAllKeywords)
                    {
                        list.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
                            Strings.GetString("STR_RC_ALL")));
                    }
                    else
                    {
                        var keywords = await GetRepositoryItemsFromConfigItemIDAsync(args, "SelectedKeywordTypes");
                        if (keywords.Length > 0)
                        {
                            list.Add(new ConfigReportSettingList(
                                Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS"),
                                await keywords.SelectAsync((o) => o.GetNameAsync())));
                        }
                    }
                }

                // Both check boxes are always added for New save type, including when their value
                // is false.
                args.Configuration.TryGetValue("InheritNotes", out bool inheritNotes);
                list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INHERIT_NOTES"), inheritNotes));

                args.Configuration.TryGetValue("FillDocumentHandle", out bool fillDocHandle);
                list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"), fillDocHandle));
            }
            else
            {
                throw new System.InvalidOperationException("Save type not supported by this configuration report service.");
            }

            // Shared by all three save types and placed after their type-specific rows.
            args.Configuration.TryGetValue("IncludeEmbedded", out bool value);
            list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_EML_INCLUDE_EMBEDDED_ATT"), value));

            return list;
        }
    }
}
