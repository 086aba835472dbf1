/*
 * Produces the configuration report rows for the chart data check rule as a single list, returned
 * through an already completed task. Rows are added in this order: the chart data item's display
 * name, the comparison operator, a wildcard checkbox for string-typed items, and the list of
 * values to compare to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// Implements the <see cref="ConfigurationReportServiceBase" />
    /// </summary>
    /// <seealso cref="ConfigurationReportServiceBase" />
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService" /> class.
        /// </summary>
        /// <param name="module">The ConfigurationModule to use.</param>
        /// <param name="taskTypeService">The task type service implementation.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        { }

        /// <summary>
        /// Gets the setting items for this task (passed as arg).
        /// </summary>
        /// <param name="args">The ConfigurationArgs for the operation.</param>
        /// <returns>Task for the operation.</returns>
        public override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            long chartDataItem;
            var items = new List<ConfigReportSetting>();

            // Flags is read first because the wildcard row is derived from one of its bits.
            var longFlags = 0L;
            args.Configuration.TryGetValue("Flags", out longFlags);

            MedRecChartDataInfo chartArg = null;
            // The stored number is matched against MedRecChartDataInfo.AllChartDataInfo; when the
            // key is absent or no entry matches, chartArg stays null.
            if (args.Configuration.TryGetValue("ChartDataItem", out chartDataItem))
            {
                chartArg = Common.MedRecChartDataInfo.AllChartDataInfo.FirstOrDefault(o => (long)o.Item == chartDataItem);
            }

            // The chart data row is always present and shows an empty name when nothing matched.
            // Example: an unknown ChartDataItem gives an empty name and, because chartArg is null,
            // no wildcard row.
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CHART_DATA"), chartArg != null ? chartArg.Name : string.Empty));
            items.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));

            // The wildcard row appears only for items whose IsStringData is true, and it shows
            // whether UseWildcards is set in Flags.
            if (chartArg != null && chartArg.IsStringData)
            {
                items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_ALLOW_WILDCARDS"), FlagUtility.IsFlagSet(longFlags, Meldanix.Workflow.DatabaseFlags.RuleTableFlags.UseWildcards)));
            }

            var chartValues = null as string[];
            // The compare-to list is added only when ChartValues exists.
            if (args.Configuration.TryGetValue("ChartValues", out chartValues))
            {
                items.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_COMPARE_TO"), chartValues));
            }

            return Task.FromResult<IEnumerable<ConfigReportSetting>>(items);
        }
    }
}
