/*
 * Builds the configuration report entries for the create-object action from its studio
 * configuration. These are a table of target document type associations, a checkbox for whether
 * the object is displayed, and the name of the property that receives the object ID. That property
 * row appears only when saving the ID is enabled. Missing keys fall back to default values, so an
 * unset flag reads as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var list = new List<ConfigReportSetting>();

            // Document Type and Document Type Associations settings
            var dtaTable = new ConfigReportSettingTable(Strings.GetString("STR_RC_DOCUMENT_TYPE_ASSOCIATIONS"),
                new[] { Strings.GetString("STR_RC_DOCUMENTTYPE"), "DTA" });
            var dtas = await GetRepositoryItemsFromConfigItemIDAsync(args, "RMDocTypeAssocs");
            if (dtas.Length > 0)
            {
                // Items that are not WorkView document type associations are skipped; an
                // association with no document type gets an empty name in the first column.
                foreach (var dta in dtas.OfType<WVDocTypeAssociation>())
                {
                    var docTypeName = dta.DocumentType == null
                        ? string.Empty
                        : await dta.DocumentType.GetNameAsync();
                    dtaTable.AddRow(docTypeName,
                        await dta.GetNameAsync());
                }
            }
            // The table is added even when it has no rows.
            list.Add(dtaTable);

            // Display WorkView settings
            args.Configuration.TryGetValue("IsWVObjectDisplayed", out bool isWvoDisplayed);
            list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_WV_DISPLAY_OBJECT"),
                isWvoDisplayed));

            // Save WorkView object ID to property name setting
            args.Configuration.TryGetValue("SaveObjectIDToProperty", out bool saveObjectIDPropNameOption);
            // When the option is off, no property row appears at all.
            if (saveObjectIDPropNameOption)
            {
                args.Configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName);
                list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SAVE_OBJECTID_TO_PROPERTY"), objectIDPropertyName));
            }

            return list;
        }
    }
}
