/*
 * Validates a date comparison rule's configuration, running each check only when the setting it
 * depends on is switched on. Bits in Flags decide which of the first chart data item, the second
 * chart data item and the specified date must be valid, and Operator decides whether a positive
 * UnitCount is required. The checks are independent, so one configuration can collect several
 * issues. Example: Flags 0x2200 runs only the first chart data check and the specified date check.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Passes the module to ValidationServiceBase; the class keeps no state of its own.
        /// </summary>
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        /// <inheritdoc />
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            // ChartDataItem
            var longFlags = 0L;
            args.Configuration.TryGetValue("Flags", out longFlags);
            // When bit 0x2000 of Flags is set, ChartDataItem must name an entry in
            // MedRecChartDataInfo.AllChartDataInfo whose DataType is 4 or 9. Example: an item
            // missing from the list, or one with DataType 1, adds the issue.
            if ((longFlags & 0x2000L) != 0)
            {
                var chartItemValue = 0L;
                args.Configuration.TryGetValue("ChartDataItem", out chartItemValue);

                var chartData = MedRecChartDataInfo.AllChartDataInfo.Where(item => (long)item.Item == chartItemValue).FirstOrDefault();
                if (chartData == null || !(chartData.DataType == 4 || chartData.DataType == 9))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_CHART_DATA_VALUE_D1_IS_NOT_CONFIGURED"),
                        0,
                        "ChartDataItem");
                }
            }

            // ChartDataItemAgainst
            if ((longFlags & 0x40000L) != 0)
            {
                // Runs only when bit 0x40000 of Flags is set, and applies the same DataType 4 or 9
                // rule to ChartDataItemAgainst, reporting under that key.
                var chartItemValue = 0L;
                args.Configuration.TryGetValue("ChartDataItemAgainst", out chartItemValue);

                var chartData = MedRecChartDataInfo.AllChartDataInfo.Where(item => (long)item.Item == chartItemValue).FirstOrDefault();
                if (chartData == null || !(chartData.DataType == 4 || chartData.DataType == 9))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_CHART_DATA_VALUE_D2_IS_NOT_CONFIGURED"),
                        0,
                        "ChartDataItemAgainst");
                }
            }

            // SpecifiedDate
            if ((longFlags & 0x200L) != 0)
            {
                // Runs only when bit 0x200 of Flags is set. SpecificDate is stored as text and
                // must parse with DateTime.TryParse, which uses the current culture; text such as
                // "not a date" adds the issue.
                var specificDate = string.Empty;
                args.Configuration.TryGetValue("SpecificDate", out specificDate);

                DateTime dateTime;
                if (!DateTime.TryParse(specificDate, out dateTime))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_SPECIFIED_VALUE_D2_IS_NOT_CONFIGURED"),
                        0,
                        "SpecificDate");
                }
            }

            //UnitCount
            var keyOperator = 0L;
            // Operator holds flag bits, and any one of the four period comparisons makes UnitCount
            // mandatory.
            args.Configuration.TryGetValue("Operator", out keyOperator);

            if (((FlagUtility.IsFlagSet(keyOperator, ComparisonOperatorFlag.AtLeastPeriod)) ||
                (FlagUtility.IsFlagSet(keyOperator, ComparisonOperatorFlag.AtMostPeriod)) ||
                (FlagUtility.IsFlagSet(keyOperator, ComparisonOperatorFlag.LessThanPeriod)) ||
                (FlagUtility.IsFlagSet(keyOperator, ComparisonOperatorFlag.GreaterThanPeriod))))
            {
                var unitCount = 0L;
                // UnitCount must exist and be above zero, so a count of 0 or a negative count
                // fails.
                if (!(args.Configuration.TryGetValue("UnitCount", out unitCount) && unitCount > 0))
                {
                    // Unlike the other checks here, this issue carries
                    // ValidationIssueSeverity.Warning instead of 0.
                    result.AddIssue(
                         ValidationCategories.TaskConfigurationIssue,
                         Strings.GetString("STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED"),
                         ValidationIssueSeverity.Warning,
                         "UnitCount");
                }
            }

            // All issues collected above are returned together in one completed task.
            return Task.FromResult(result);
        }
    }
}
