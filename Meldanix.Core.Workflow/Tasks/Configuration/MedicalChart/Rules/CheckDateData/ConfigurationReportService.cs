/*
 * Builds the readable report lines for a date-check rule from its stored configuration.
 * GetSettingItems is an iterator, so nothing is read from args until the caller enumerates it. It
 * yields one line for the first date, one for the date it is compared with, and then the lines the
 * base helper produces for the relationship. That helper gets its comparison and its period from
 * GetDateTimeComparison and GetPeriodUnit, which each decode the same Operator bit field on their
 * own.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            long ruleFlags = 0;
            args.Configuration.TryGetValue("Flags", out ruleFlags);

            // With DateRetrieveValue set, the first date comes from a chart data item. Otherwise
            // the report names the queue entry value as the source.
            if (FlagUtility.IsFlagSet(ruleFlags, Meldanix.Workflow.DatabaseFlags.RuleTableFlags.DateRetrieveValue))
            {
                long chartDataItem;

                MedRecChartDataInfo chartDataInfo = null;
                if (args.Configuration.TryGetValue("ChartDataItem", out chartDataItem))
                {
                    // The stored key is a long, so each entry's Item is cast to long for the
                    // match. When the key is missing or no entry matches, chartDataInfo stays null
                    // and the value shown is an empty string.
                    chartDataInfo = MedRecChartDataInfo.AllChartDataInfo.FirstOrDefault(
                        (o) => (long)o.Item == chartDataItem);
                }

                yield return new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_WF_DATE_VALUE_D1"),
                    chartDataInfo != null ? chartDataInfo.Name : string.Empty);
            }
            else
            {
                yield return new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_WF_DATE_VALUE_D1"),
                    Strings.GetString("STR_RC_WF_QUEUE_ENTRY_VALUE"));
            }

            // The second date follows the same precedence as the write path: a constant date
            // first, then an against chart item under UseItemAge, and otherwise the current date.
            if (FlagUtility.IsFlagSet(ruleFlags, Meldanix.Workflow.DatabaseFlags.RuleTableFlags.UseConstant))
            {
                string constantDate;
                args.Configuration.TryGetValue("SpecificDate", out constantDate);
                // The stored text is passed with the repository to GetLocalizedDate, and the value
                // that call returns is the one the report shows.
                constantDate = GetLocalizedDate(args.Repository, constantDate);

                yield return new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                        constantDate);
            }
            else if (FlagUtility.IsFlagSet(ruleFlags, Meldanix.Workflow.DatabaseFlags.RuleTableFlags.UseItemAge))
            {
                long chartDataItemAgainst;

                MedRecChartDataInfo chartDataInfo = null;
                if (args.Configuration.TryGetValue("ChartDataItemAgainst", out chartDataItemAgainst))
                {
                    chartDataInfo = MedRecChartDataInfo.AllChartDataInfo.FirstOrDefault(
                        (o) => (long)o.Item == chartDataItemAgainst);
                }

                yield return new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                        chartDataInfo != null ? chartDataInfo.Name : string.Empty);
            }
            else
            {
                yield return new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                    Strings.GetString("STR_RC_WF_CURRENT_DATE_CAPD"));
            }

            long unitCount;
            args.Configuration.TryGetValue("UnitCount", out unitCount);
            // The unit count and the period unit are passed along for every comparison, including
            // ones that do not use them. GetConfigReportSettingForDateRelationship receives all
            // three values and produces the lines yielded here.
            foreach (ConfigReportSetting setting in GetConfigReportSettingForDateRelationship(GetDateTimeComparison(args), unitCount, GetPeriodUnit(args)))
            {
                yield return setting;
            }
        }

        /// <summary>
        /// Returns the first comparison whose flag is set, testing in a fixed order, so an Operator
        /// with several bits set resolves to the earliest one listed. The ordering flags map
        /// crosswise: GreaterThan gives EarlierThan, LessThan gives LaterThan, GreaterThanOrEqualTo
        /// gives EqualLessThan and LessThanOrEqualTo gives EqualLaterThan. For example, the default
        /// NotNull | Days value fails the four ordering tests and EqualTo, then lands on
        /// ValueExists.
        /// </summary>
        private DateComparisonType GetDateTimeComparison(ConfigurationArgs args)
        {
            long ruleOperator;
            args.Configuration.TryGetValue("Operator", out ruleOperator);

            // This is the result when the Operator has none of the tested flags, for example when
            // it is zero.
            DateComparisonType comparisonType = 
                DateComparisonType.NotEqualTo;

            if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.GreaterThan))
            {
                comparisonType = DateComparisonType.EarlierThan;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.LessThan))
            {
                comparisonType = DateComparisonType.LaterThan;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.GreaterThanOrEqualTo))
            {
                comparisonType = DateComparisonType.EqualLessThan;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.LessThanOrEqualTo))
            {
                comparisonType = DateComparisonType.EqualLaterThan;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.EqualTo))
            {
                comparisonType = DateComparisonType.EqualTo;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.NotNull))
            {
                comparisonType = DateComparisonType.ValueExists;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.NotEqualTo))
            {
                comparisonType = DateComparisonType.NotEqualTo;
            }

            return comparisonType;
        }

        /// <summary>
        /// Uses the same first-match scheme for the period bits, testing Days, Weeks, Months,
        /// Quarters, Years and then EqualExpirationDate. It falls back to Days when none of them is
        /// set.
        /// </summary>
        private PeriodUnit GetPeriodUnit(ConfigurationArgs args)
        {
            long ruleOperator;
            args.Configuration.TryGetValue("Operator", out ruleOperator);

            PeriodUnit period = PeriodUnit.Days;

            if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Days))
            {
                period = PeriodUnit.Days;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Weeks))
            {
                period = PeriodUnit.Weeks;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Months))
            {
                period = PeriodUnit.Months;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Quarters))
            {
                period = PeriodUnit.Quarters;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Years))
            {
                period = PeriodUnit.Years;
            }
            else if (FlagUtility.IsFlagSet(ruleOperator, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.EqualExpirationDate))
            {
                period = PeriodUnit.EqualExpirationDate;
            }

            return period;
        }
    }
}
