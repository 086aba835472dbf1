/*
 * Builds configuration-report rows for the action in a fixed order: application and class first,
 * then four checkboxes, then an attribute-value table when attribute settings exist, then a
 * display checkbox and the name of the property that receives the ID. Values come straight from
 * the stored configuration keys. The results of TryGetValue are not checked, so a missing key
 * shows whatever the out parameter holds. The attribute table comes from the XMLAttributeConfig
 * returned by the base class.
 */
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            var resultList = new List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>();

            // Show the Application and Class values at the top of the report
            resultList.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            bool autoRelateToCurrent;
            // The stored key is AutoRelatedToParent; its value is shown under the
            // STR_WV_AUTO_RELATE_TO_CURRENT label.
            args.Configuration.TryGetValue("AutoRelatedToParent", out autoRelateToCurrent);
            resultList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_WV_AUTO_RELATE_TO_CURRENT"), autoRelateToCurrent));

            bool copyCommonAttributeValues;
            args.Configuration.TryGetValue("CopyCommonAttributeValues", out copyCommonAttributeValues);
            resultList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_WV_COPY_COMMON_ATTRIBUTES"), copyCommonAttributeValues));

            bool copyAttachedDocuments;
            args.Configuration.TryGetValue("CopyAttachedDocuments", out copyAttachedDocuments);
            resultList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_WV_COPY_ATTACHED_DOCUMENTS"), copyAttachedDocuments));

            bool createInactiveObject;
            args.Configuration.TryGetValue("CreateAsInactiveObject", out createInactiveObject);
            resultList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_WV_CREATE_INACTIVE_OBJECT"), createInactiveObject));

            XMLAttributeConfig config = await GetWVXmlAttributeConfigAsync(args);
            // The table is added only when at least one attribute setting exists, so an empty
            // config adds neither a table nor its header row.
            if (config.Attributes.Any())
            {
                // Three column headers (name, type and value) line up with the three cells each
                // AddRow call below passes.
                var attributeTable = new ConfigReportSettingTable(Meldanix.Localization.Strings.GetString("STR_WV_ATTRIBUTE_VALUES"),
                    new[] { Meldanix.Localization.Strings.GetString("STR_RC_NAME"), Meldanix.Localization.Strings.GetString("STR_RC_TYPE"), Meldanix.Localization.Strings.GetString("STR_RC_VALUE") });
                foreach (AttributeInfo attributeSetting in config.Attributes)
                {
                    string type = string.Empty;
                    // The setter type is stored as a number and cast here. Property and Constant
                    // get localized labels; any other value leaves the type cell as an empty
                    // string.
                    switch ((SetterType)attributeSetting.SetterType)
                    {
                        case SetterType.Property:
                            type = Meldanix.Localization.Strings.GetString("STR_RC_PROPERTY");
                            break;
                        case SetterType.Constant:
                            type = Meldanix.Localization.Strings.GetString("STR_RC_CONSTANT_VALUE");
                            break;
                    }
                    // The value cell shows the stored value unchanged, whichever setter type the
                    // row has.
                    attributeTable.AddRow(attributeSetting.Name, type, attributeSetting.Value);
                }
                resultList.Add(attributeTable);
            }

            bool displayNewObject;
            args.Configuration.TryGetValue("DisplayNewObject", out displayNewObject);
            resultList.Add(new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_WV_DISPLAY_NEW_OBJECT"), displayNewObject));

            string saveIDToPropertyName;
            args.Configuration.TryGetValue("SaveIDToPropertyName", out saveIDToPropertyName);
            // This row is added even when no property name is stored.
            resultList.Add(new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_WV_SAVE_OBJECTID_IN_PROP"), saveIDToPropertyName));

            return resultList;
        }
    }
}
