/*
 * Turns a filter action's saved settings into an ordered list of report entries, using helpers
 * inherited from ConfigurationReportServiceBase to fetch the application and class rows and the
 * parsed filter XML. GetSettingItemsAsync awaits those helpers one after another and appends as it
 * goes, so the output order is fixed: application and class rows, then constraints, then sorts.
 * Every caption, column header and enum label is looked up through Strings.GetString rather than
 * written inline.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Meldanix.Core.Workflow.Tasks.Configuration.WorkView.SortInfo;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    /// <summary>
    /// Builds report rows for the filter action: the application and class, then a constraints
    /// table and a sorts table, each added only if it has rows.
    /// </summary>
    internal class ConfigurationReportService 
        : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Builds the list step by step. An action with no constraints and no sorts yields only the
        /// application and class rows.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();

            // Added first so these rows head the report, ahead of either table.
            settingItems.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            // The constraint and sort lists both come from this one parsed config object.
            XMLFilterOptionsConfig config = await GetWVXmlFilterOptionsConfigAsync(args);
            if (config.Constraints.Any())
            {
                // The table has four columns, so each AddRow call below must pass four values in
                // the order name, operator, value, type.
                ConfigReportSettingTable constraintTable = new ConfigReportSettingTable(Strings.GetString("STR_WV_ADDITIONAL_CONSTRAINTS"),
                    // Column Names
                    Strings.GetString("STR_RC_NAME"),
                    Strings.GetString("STR_RC_OPERATOR"),
                    Strings.GetString("STR_RC_VALUE"),
                    Strings.GetString("STR_RC_TYPE"));

                foreach (var constraintInfo in config.Constraints)
                {
                    string settingType = string.Empty;

                    // Setter types other than Constant or Property show a blank type cell.
                    switch (constraintInfo.SetterType)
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

                    // The operator is shown through the base class's display helper, while the
                    // value is shown as stored. A constant constraint on "Status" then gives the
                    // row Status, operator text, the stored value, and the constant-value label.
                    constraintTable.AddRow(constraintInfo.Name,
                        GetWVOperatorDisplayString(constraintInfo.Operator),
                        constraintInfo.Value,
                        settingType);
                }

                // The table is added only after every row is filled, and only when there is at
                // least one constraint.
                settingItems.Add(constraintTable);
            }

            if (config.Sorts.Any())
            {
                // The sort table has two columns only, so its rows pass a name and a direction.
                ConfigReportSettingTable sortTable = new ConfigReportSettingTable(Strings.GetString("STR_WV_ADDITIONAL_SORT_COLUMNS"),
                    // Column Names
                    Strings.GetString("STR_RC_NAME"),
                    Strings.GetString("STR_RC_TYPE"));

                foreach (var sortInfo in config.Sorts)
                {
                    string sortDirection = string.Empty;

                    // Sort types other than Ascending or Descending show a blank direction.
                    switch (sortInfo.SortType)
                    {
                        case SortTypeOptions.Ascending:
                            sortDirection = Strings.GetString("STR_RC_WVC_ASCENDING");
                            break;
                        case SortTypeOptions.Descending:
                            sortDirection = Strings.GetString("STR_RC_WVC_DESCENDING");
                            break;
                        default:
                            break;
                    }

                    // A sort on "Priority" with Descending gives the row Priority plus the
                    // localized descending label.
                    sortTable.AddRow(sortInfo.Name, sortDirection);
                }

                settingItems.Add(sortTable);
            }


            // The rows keep the order in which they were appended.
            return settingItems;
        }
    }
}
