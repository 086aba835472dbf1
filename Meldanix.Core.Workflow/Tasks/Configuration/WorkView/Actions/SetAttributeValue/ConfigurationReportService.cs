/*
 * Builds the report rows for a set-attribute-value action. A base-class helper supplies the
 * WorkView application and class settings first. The attribute XML configuration is then loaded,
 * and when it holds attributes, a single table is appended after them. Each attribute gives one
 * row with its name, a localized label for its setter type, and its value.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    /// <summary>
    /// Report for the set-attribute-value action: the application and class, plus one row per
    /// attribute when any exist.
    /// </summary>
    internal class ConfigurationReportService 
        : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Items come back in a fixed order: the application and class settings first, then the
        /// attribute table if there is one.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();

            settingItems.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            XMLAttributeConfig config = await GetWVXmlAttributeConfigAsync(args);
            // With no attributes the table is left out entirely, so the report never shows a table
            // that has only headers.
            if (config.Attributes.Any())
            {
                // The first string is the table title and the next three are column headers. Each
                // AddRow below passes three values in the same order.
                ConfigReportSettingTable attributeValueTable = new ConfigReportSettingTable(Strings.GetString("STR_WV_ATTRIBUTE_VALUES"),
                    // Column Names
                    Strings.GetString("STR_RC_NAME"),
                    Strings.GetString("STR_RC_TYPE"),
                    Strings.GetString("STR_RC_VALUE"));

                foreach (var attributeInfo in config.Attributes)
                {
                    string settingType = string.Empty;

                    // Setter types other than Constant or Property show a blank type cell.
                    switch (attributeInfo.SetterType)
                    {
                        case SetterType.Constant:
                            settingType = Strings.GetString("STR_RC_CONSTANT_VALUE");
                            break;
                        case SetterType.Property:
                            settingType = Strings.GetString("STR_RC_PROPERTY");
                            break;
                        default:
                            break;
                    }

                    // Column order is Name, Type, Value, which differs from the filter report's
                    // constraint table.
                    attributeValueTable.AddRow(attributeInfo.Name,
                        settingType, attributeInfo.Value);
                }

                // Added once, after every attribute has its row, so the table appears a single
                // time and comes last.
                settingItems.Add(attributeValueTable);
            }

            return settingItems;
        }
    }
}
