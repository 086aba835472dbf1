/*
 * Maps a date-check rule's settings between the rule table and the in-memory TaskConfiguration.
 * ReadOverride copies the Flags and Operator columns and the named properties into configuration
 * keys, cutting the constant date at its first space. WriteOverride goes the other way, but writes
 * the optional properties only when the flag and operator bits call for them. The keys used here
 * (Flags, Operator, ChartDataItem, SpecificDate, ChartDataItemAgainst, UnitCount) are the ones the
 * report service reads and the default service partly sets.
 */
using Meldanix.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() { }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Flags and Operator live in table columns, which only the internal reader interface
            // can reach. The other values are named properties read through the plain reader.
            var intReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            TaskConfiguration.Set("Flags", intReader.ReadColumn(FenteLor.ruletable.Columns.FLAGS));
            TaskConfiguration.Set("Operator", intReader.ReadColumn(FenteLor.ruletable.Columns.KEYOPERATOR));

            long propertyValue = reader.Get("MedRecChartDataItem", 0L);

            TaskConfiguration.Set("ChartDataItem", propertyValue);

            string propertyStringValue = reader.Get("ConstantDate", string.Empty);

            // Keeps only the text before the first space, so a stored value made of a date, a
            // space and a time becomes just the date. A value with no space, including the empty
            // default, is kept as it is.
            int tTimeIndex = propertyStringValue.IndexOf(' ');
            if (tTimeIndex != -1)
            {
                propertyStringValue = propertyStringValue.Substring(0, tTimeIndex);
            }

            TaskConfiguration.Set("SpecificDate", propertyStringValue);

            TaskConfiguration.Set("ChartDataItemAgainst",
                reader.Get("MedRecAgainstChartDataItem", 0L));

            TaskConfiguration.Set("UnitCount",
                reader.Get("Count", 0L));
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var intWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            long ruleFlags = 0;
            TaskConfiguration.TryGetValue("Flags", out ruleFlags);

            intWriter.WriteColumn(FenteLor.ruletable.Columns.FLAGS, ruleFlags);

            long ruleOperator = 0;
            TaskConfiguration.TryGetValue("Operator", out ruleOperator);

            // Only the four ordering operators carry a unit count, so Count is written for them.
            // It is left out for any other operator, such as EqualTo or the NotNull default.
            if (FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.GreaterThan) ||
                FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.LessThan) ||
                FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.GreaterThanOrEqualTo) ||
                FlagUtility.IsFlagSet(ruleOperator, ComparisonOperatorFlag.LessThanOrEqualTo))
            {
                long tUnitCount = 0;
                TaskConfiguration.TryGetValue("UnitCount", out tUnitCount);
                writer.Set("Count", tUnitCount);
            }
            else
            {
                long periodUnitFlags = 254803968L;
                FlagUtility.SetFlag(ruleOperator, periodUnitFlags, false);
            }

            intWriter.WriteColumn(FenteLor.ruletable.Columns.KEYOPERATOR, ruleOperator);

            // Chart data item
            if (FlagUtility.IsFlagSet(ruleFlags, RuleTableFlags.DateRetrieveValue))
            {
                long tChartDataItem = 0;
                TaskConfiguration.TryGetValue("ChartDataItem", out tChartDataItem);

                writer.Set("MedRecChartDataItem", tChartDataItem);
            }

            // Constant date
            if (FlagUtility.IsFlagSet(ruleFlags, RuleTableFlags.UseConstant))
            {
                // UseConstant is tested before UseItemAge, so when both bits are set only the
                // constant date is written and the against item is not.
                string constantDate = string.Empty;
                TaskConfiguration.TryGetValue("SpecificDate", out constantDate);

                // Reverses the cut made on read: a bare date gets a midnight time appended before
                // it is stored, while an empty value or one already holding a space is written
                // unchanged.
                if (constantDate.Length > 0 && constantDate.IndexOf(' ') == -1)
                {
                    constantDate = $"{constantDate} 00:00:00";
                }

                writer.Set("ConstantDate", constantDate);
            }
            else if (FlagUtility.IsFlagSet(ruleFlags, RuleTableFlags.UseItemAge))
            {
                long chartDataItemAgainst = 0;
                TaskConfiguration.TryGetValue("ChartDataItemAgainst", out chartDataItemAgainst);

                writer.Set("MedRecAgainstChartDataItem", chartDataItemAgainst);
            }
        }
    }
}
