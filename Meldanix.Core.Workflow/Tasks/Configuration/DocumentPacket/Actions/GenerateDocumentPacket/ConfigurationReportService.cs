/*
 * Builds the configuration report rows for the Generate Document Packet action from its stored
 * settings. Each setting is read by key from args.Configuration and reported only if present, so a
 * configuration that lacks a key yields fewer rows. The template, document type and keyword type
 * IDs are looked up in the repository so the report shows their names, not raw IDs. Rows come out
 * in a fixed order: template, the document type override and its details, the client config
 * display flag, then the document handle property.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// Provides the information to display in the ConfigReport for the "Generate Document Packet" action task type.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor(s)

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {

        }
        #endregion

        #region Public/Protected Methods

        /// <summary>
        /// Each ID lookup is awaited in turn, so a report with N keyword rows makes N keyword type
        /// lookups one after another.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            // The cast assumes the args carry this concrete Repository type; any other type throws
            // InvalidCastException.
            Repository repository = (Repository)args.Repository;

            ItemID templateID;
            if (args.Configuration.TryGetValue("Template", out templateID))
            {
                // The template is fetched even when the ID is ItemID.None, but its name is only
                // requested for a real ID; None shows as an empty value.
                DocumentPacketTemplate template = await DocumentPacketTemplate.FromIDAsync(repository, templateID, default);

                resultList.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_OS_PACKET_TEMPLATE"),
                        templateID == ItemID.None ? string.Empty : await template.GetNameAsync())
                );
            }

            bool isDocTypeOverridden;
            if (args.Configuration.TryGetValue("DocTypeOverride", out isDocTypeOverridden))
            {
                resultList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DOC_TYPE_OVERRIDE"), isDocTypeOverridden));

                // Document type and keyword rows are reported only when the override is on.
                if (isDocTypeOverridden)
                {
                    ItemID docTypeId;
                    if (args.Configuration.TryGetValue("DocTypeID", out docTypeId))
                    {
                        Meldanix.Configuration.Repository.Items.DocumentType docType = await Meldanix.Configuration.Repository.Items.DocumentType.FromIDAsync(repository, docTypeId, default);

                        resultList.Add(
                            new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_DOCUMENTTYPE"),
                                docTypeId == ItemID.None ? string.Empty : await docType.GetNameAsync())
                        );
                    }

                    // Two-column table of keyword type name and value; it is added to the report
                    // even when it ends up with no rows.
                    var keywords = new ConfigReportSettingTable(Strings.GetString("STR_RC_KEYWORDS"), new[] { Strings.GetString("STR_OS_KEYWORD_TYPE"), Strings.GetString("STR_RC_VALUE") });

                    ItemID[] keywordTypeIDs;
                    string[] keywordValues;

                    // Rows are paired by index, so both arrays must exist and have the same
                    // length; for example, 3 IDs and 2 values add no rows at all, not a partial
                    // table.
                    if (
                        args.Configuration.TryGetValue("KeywordTypeIDs", out keywordTypeIDs) &&
                        args.Configuration.TryGetValue("KeywordValues", out keywordValues) &&
                        keywordTypeIDs.Length == keywordValues.Length)
                    {
                        for (int i = 0; i < keywordTypeIDs.Length; i++)
                        {
                            KeywordType keywordType = await KeywordType.FromIDAsync(repository, keywordTypeIDs[i], default);

                            keywords.AddRow(await keywordType.GetNameAsync(), keywordValues[i]);
                        }
                    }

                    resultList.Add(keywords);
                }
            }

            bool displayClientConfig;
            if (args.Configuration.TryGetValue("DisplayClientConfig", out displayClientConfig))
            {
                resultList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DOCPACKET_DISPLAY_CLIENT_CONFIG"), displayClientConfig));
            }

            string docHandleProp;
            if (args.Configuration.TryGetValue("DocHandleProp", out docHandleProp))
            {
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_GENPACKET_DOC_HANDLE_PROP"), docHandleProp));
            }

            return resultList;
        }
        #endregion
    }
}
