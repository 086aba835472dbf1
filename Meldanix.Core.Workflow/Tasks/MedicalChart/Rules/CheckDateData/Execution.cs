/*
 * Workflow rule that compares a list of D1 dates with a list of D2 dates through RuleDateComparer.
 * The operator, unit count and period unit come from the nested Configuration class, which decodes
 * the task's Flags, Operator and other values. D1 comes either from a chart data item (of a chart
 * work item, or of each chart a document names in its chart ID keywords) or from the item's entry
 * date in the queue's life cycle. D2 comes from a fixed configured date, another chart data item,
 * or the data source's current time, and the life cycle provider also supplies the business
 * calendar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.MedRec.ChartData;
using Meldanix.Core.Workflow.MedRec.ChartData;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using PeriodUnitFlag = Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag;
using TraceLevel = Meldanix.Workflow.WorkflowTraceLevel;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.CheckDateData
{
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData.Configuration, IWorkItem>
    {
        /// <summary>
        /// Keyword type ID, cast to SystemKeywordTypes, under which documents carry their chart
        /// IDs. Execute checks that a non-chart item has this keyword type before both
        /// date-gathering methods read chart IDs from it.
        /// </summary>
        private const long ChartIdKeywordTypeID = 78;

        /// <summary>
        /// Used twice per run with the same life cycle ID: once for the item's entry date when D1
        /// is not from chart data, and once for the business calendar.
        /// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;

        public Execution(ILifeCycleProvider lifeCycleProvider)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            _lifeCycleProvider = lifeCycleProvider;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;

            ExecutionResult result = ExecutionResult.False;

            var config = new Execution.Configuration(configuration.TaskConfiguration);

            // A null queue yields life cycle ID 0, which is still passed to the provider for the
            // entry date and the calendar lookup.
            long lifeCycleID = queue != null ? queue.LifeCycleID : 0;

            // Any non-chart item is cast to IWorkItemWithKeywords without a type check, so other
            // item kinds throw InvalidCastException here. A document that lacks the chart ID
            // keyword type stops with a configuration exception before any dates are read.
            if (!(item is ChartWorkItem) && ((KeywordType)((IWorkItemWithKeywords)item).KeywordTypes.Find(ChartIdKeywordTypeID) == null))
            {
                throw new TaskTypeConfigurationException("Chart ID system keyword type(#78) does not exist on the document(#{0})", item.ID);
            }

            PeriodUnit periodUnit = config.PeriodUnit;

            bool bForceFullDates = false;

            // Month and year units compare whole days. This flag makes every gathered value,
            // including fixed dates and the current time, drop to midnight of its day, so 14:37:52
            // becomes 00:00:00. For the other units each value goes through
            // ExecutionUtils.StripSecondFromDateTime instead.
            if ((periodUnit == PeriodUnit.Months) || (periodUnit == PeriodUnit.Years))
            {
                bForceFullDates = true;
            }

            // Either list can come back empty, for example when there is no recorded entry date,
            // the fixed date will not parse, or a document has no chart ID keywords; how empty
            // lists are judged is up to RuleDateComparer.
            List<DateTime> dateValues1 = this.GetCompareFromValues(session, item, bForceFullDates, config, lifeCycleID);
            List<DateTime> dateValues2 = this.GetCompareToValues(session, item, bForceFullDates, config);

            Meldanix.Core.BusinessCalendars.BusinessCalendar businessCalendar = null;

            // Only the business-days unit gets a calendar, taken from the life cycle for the
            // item's institution; when the life cycle is not found the comparer receives null.
            if (periodUnit == PeriodUnit.BusinessDays)
            {
                ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
                if (lifeCycle != null)
                {
                    businessCalendar = (BusinessCalendar)lifeCycle.GetCalendar(session, item.Institution);
                }
            }

            long count = 0;

            DateComparisonType operatorType = config.ComparisonType;

            // Equality and the two emptiness tests ignore the configured count, so it stays 0 for
            // them; the other operators use UnitCount, which is itself 0 when the key is missing.
            if (operatorType != DateComparisonType.AreEqual && operatorType != DateComparisonType.IsEmpty && operatorType != DateComparisonType.IsNotEmpty)
            {
                count = config.UnitCount;
            }

            // The trace lines are built only when the workflow's trace level is at or above
            // RulesEngine; the same operator test then chooses the detailed or the short
            // relationship line.
            if (TraceLevel.RulesEngine <= ServiceProvider.GetRequiredService<IWorkflowService>().GetWorkflowProperties(session).TraceLevel)
            {
                var workflowTrace = WorkflowTrace.GetWorkflowTrace(session);

                workflowTrace.Write("D1 values: {0}", this.GetStringValueForDates(dateValues1));

                if (operatorType != DateComparisonType.AreEqual && operatorType != DateComparisonType.IsEmpty && operatorType != DateComparisonType.IsNotEmpty)
                {
                    workflowTrace.Write("Relationship: Count[{0}], Unit[{1}] and Operator[{2}]", count, Enum.GetName(typeof(PeriodUnit), periodUnit), Enum.GetName(typeof(DateComparisonType), operatorType));
                }
                else
                {
                    workflowTrace.Write("Relationship: Operator[{0}]", Enum.GetName(typeof(DateComparisonType), operatorType));
                }

                workflowTrace.Write("D2 values: {0}", this.GetStringValueForDates(dateValues2));
            }

            // The comparer gets both lists together with the operator, count, unit and a possibly
            // null calendar, and its answer alone decides between True and the default False.
            var ruleDateComparer = new RuleDateComparer(session, operatorType, count, periodUnit, businessCalendar);

            if (ruleDateComparer.CompareDates(dateValues1, dateValues2))
            {
                result = ExecutionResult.True;
            }

            return result;
        }

        /// <summary>
        /// Builds D1. With the compare-from-chart-data flag it reads the configured chart data item
        /// for the chart work item's ID, or for each chart ID keyword on a document, giving one
        /// value per chart. Without that flag it yields at most one value, the item's entry date
        /// from the life cycle.
        /// </summary>
        private List<DateTime> GetCompareFromValues(Session session, IWorkItem content, bool bDateOnly, Configuration config, long lifeCycleID)
        {
            List<DateTime> dateValues = new List<DateTime>();

            // Check if this is from chart data or calculated from the life cycle
            if (config.IsDateFromChartData)
            {
                //Get D1: The first date from the config object
                ChartDataItem dataItem = config.ChartDataItem;

                if (content is ChartWorkItem)
                {
                    ChartDataProvider dataProvider1 = new ChartDataProvider(session, ((ChartWorkItem)content).ID, dataItem);

                    // The chart data value is unboxed straight to DateTime, so the configured item
                    // must hold a date; a null value throws NullReferenceException and any other
                    // type throws InvalidCastException.
                    DateTime value = (DateTime)dataProvider1.GetChartDataValue();
                    if (bDateOnly)
                    {
                        DateTime workTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                        dateValues.Add(workTime);
                    }
                    else
                    {
                        dateValues.Add(ExecutionUtils.StripSecondFromDateTime(value));
                    }
                }
                else
                {
                    KeywordType chartKeywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, (SystemKeywordTypes)ChartIdKeywordTypeID);

                    foreach (Keyword currKeyword in ((IWorkItemWithKeywords)content).GetKeywordsOfType(chartKeywordType))
                    {
                        // Each keyword's value is read as a decimal chart ID, so a document naming
                        // three charts gives three D1 values.
                        ChartDataProvider dataProvider1 = new ChartDataProvider(session, currKeyword.GetValue<decimal>(), dataItem);
                        DateTime value = (DateTime)dataProvider1.GetChartDataValue();
                        if (bDateOnly)
                        {
                            DateTime workTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                            dateValues.Add(workTime);
                        }
                        else
                        {
                            dateValues.Add(ExecutionUtils.StripSecondFromDateTime(value));
                        }
                    }
                }
            }
            else
            {
                ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);

                // With no life cycle, or no entry date for the item, the list stays empty.
                if (lifeCycle != null && lifeCycle.TryGetEntryDateForWorkItem(session.DataSourceName, content, out DateTime value))
                {
                    if (bDateOnly)
                    {
                        DateTime workTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);

                        dateValues.Add(workTime);
                    }
                    else
                    {
                        dateValues.Add(ExecutionUtils.StripSecondFromDateTime(value));
                    }
                }
            }

            return dateValues;
        }

        /// <summary>
        /// Builds D2 from the first source that applies: the fixed date when its flag is set, else
        /// chart data when that flag is set, else the data source's current time. Only the chart
        /// data path on a document can give more than one value.
        /// </summary>
        private List<DateTime> GetCompareToValues(Session session, IWorkItem content, bool bDateOnly, Configuration config)
        {
            List<DateTime> dateValues = new List<DateTime>();

            if (config.IsAgainstSpecificDate)
            {
                DateTime specificTime;
                // The fixed date is parsed with the invariant culture; a missing or unparsable
                // value leaves D2 empty instead of raising an error.
                if (DateTime.TryParse(config.SpecificDateValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out specificTime))
                {
                    //If the config was to compare against a fixed time then strip off the time checking that as well
                    if (bDateOnly)
                    {
                        specificTime = new DateTime(specificTime.Year, specificTime.Month, specificTime.Day, 0, 0, 0);
                    }
                    else
                    {
                        //Ignore the seconds
                        specificTime = ExecutionUtils.StripSecondFromDateTime(specificTime);
                    }

                    dateValues.Add(specificTime);
                }
            }
            else if (config.IsAgainstChartData)
            {
                ChartDataItem dataItem = config.AgainstChartDataItem;

                if (content is ChartWorkItem)
                {
                    //Get the data fromm the chart data table.
                    ChartDataProvider dataProvider1 = new ChartDataProvider(session, ((ChartWorkItem)content).ID, dataItem);
                    // Same precondition as for D1: the against item must hold a DateTime value.
                    DateTime value = (DateTime)dataProvider1.GetChartDataValue();
                    if (bDateOnly)
                    {
                        DateTime workTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                        dateValues.Add(workTime);
                    }
                    else
                    {
                        dateValues.Add(ExecutionUtils.StripSecondFromDateTime(value));
                    }
                }
                else
                {
                    KeywordType chartKeywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, (SystemKeywordTypes)ChartIdKeywordTypeID);

                    foreach (Keyword currKeyword in ((IWorkItemWithKeywords)content).GetKeywordsOfType(chartKeywordType))
                    {
                        ChartDataProvider dataProvider1 = new ChartDataProvider(session, currKeyword.GetValue<decimal>(), dataItem);
                        DateTime value = (DateTime)dataProvider1.GetChartDataValue();
                        if (bDateOnly)
                        {
                            DateTime workTime = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
                            dateValues.Add(workTime);
                        }
                        else
                        {
                            dateValues.Add(ExecutionUtils.StripSecondFromDateTime(value));
                        }
                    }
                }
            }
            else
            {
                //Then its pointing to "current time"
                DateTime workTime = DataSource.GetDataSourceTime(session.DataSourceName);

                if (bDateOnly)
                {
                    workTime = new DateTime(workTime.Year, workTime.Month, workTime.Day, 0, 0, 0);
                }
                else
                {
                    //Ignore the seconds
                    workTime = ExecutionUtils.StripSecondFromDateTime(workTime);
                }

                dateValues.Add(workTime);
            }

            return dateValues;
        }

        /// <summary>
        /// Formats dates for the trace only, writing each in the current culture's default DateTime
        /// format followed by "; ". An empty list gives an empty string, and the 12 characters per
        /// date only set the builder's starting capacity.
        /// </summary>
        private string GetStringValueForDates(List<DateTime> dateValues)
        {
            StringBuilder dateStr = new StringBuilder(dateValues.Count * 12);

            for (int nIndex = 0; nIndex < dateValues.Count; nIndex++)
            {
                dateStr.Append(dateValues[nIndex].ToString());
                dateStr.Append("; ");
            }
            return dateStr.ToString();
        }

        #region CheckDateData Configuration

        /// <summary>
        /// Decodes the task configuration for this rule. Flags and Operator are read once in the
        /// constructor and stay 0 when missing. UnitCount, both chart data items and the specific
        /// date are looked up in the wrapped configuration on every access.
        /// </summary>
        private class Configuration
        {
            public Configuration(ITaskConfiguration config)
            {
                _config = config;

                config.TryGetValue("Flags", out _flags);
                config.TryGetValue("Operator", out _operator);
            }

            private readonly ITaskConfiguration _config;

            // rule configuration values that are directly pulled from underlying config object
            private readonly long _flags = 0;
            private readonly long _operator = 0;

            // the following values are intentionally public to help with maintainability
            public long Flags => _flags;
            public long Operator => _operator;

            //
            // helper methods to convert api config setting to whats used in the core executuion of the rule
            //

            public DateComparisonType ComparisonType
            {
                get
                {
                    // Operator is one bit field that holds both the comparison and the period
                    // unit. The checks run in this fixed order, so when several comparison bits
                    // are set the first match wins, for example Before over After. With no
                    // comparison bit set, or only Greater, the result is AreEqual.
                    DateComparisonType comparisonType = DateComparisonType.AreEqual;

                    if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.Before))
                    {
                        comparisonType = DateComparisonType.IsBefore;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.More))
                    {
                        comparisonType = DateComparisonType.IsMoreThan;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.Within))
                    {
                        comparisonType = DateComparisonType.IsWithin;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.After))
                    {
                        comparisonType = DateComparisonType.IsAfter;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.Empty))
                    {
                        comparisonType = DateComparisonType.IsEmpty;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.Not))
                    {
                        comparisonType = DateComparisonType.IsNotEmpty;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, ComparisonOperatorFlag.Greater))
                    {
                        comparisonType = DateComparisonType.AreEqual;
                    }

                    return comparisonType;
                }
            }

            public PeriodUnit PeriodUnit
            {
                get
                {
                    // Days is both the default and the first check, so it wins over any other unit
                    // bit; a later bit such as Months applies only when the Days bit is clear.
                    PeriodUnit periodUnit = PeriodUnit.Days;

                    if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.Days))
                    {
                        periodUnit = PeriodUnit.Days;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.BusinessDays))
                    {
                        periodUnit = PeriodUnit.BusinessDays;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.Months))
                    {
                        periodUnit = PeriodUnit.Months;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.Years))
                    {
                        periodUnit = PeriodUnit.Years;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.Hours))
                    {
                        periodUnit = PeriodUnit.Hours;
                    }
                    else if (FlagUtility.IsFlagSet(_operator, PeriodUnitFlag.Minutes))
                    {
                        periodUnit = PeriodUnit.Minutes;
                    }

                    return periodUnit;
                }
            }

            public long UnitCount
            {
                get
                {
                    _config.TryGetValue("UnitCount", out long unitCount);
                    return unitCount;
                }
            }

            /// <summary>
            /// This flag picks D1's source. Of the two D2 flags below, the specific-date one takes
            /// precedence when both are set, because GetCompareToValues checks it first.
            /// </summary>
            public bool IsDateFromChartData => FlagUtility.IsFlagSet(_flags, RuleTableFlags.IsCompareFromChartData);

            public ChartDataItem ChartDataItem
            {
                get
                {
                    // A missing key gives 0 cast to ChartDataItem.
                    _config.TryGetValue("ChartDataItem", out long chartDataItem);
                    return (ChartDataItem)chartDataItem;
                }
            }

            public bool IsAgainstSpecificDate => FlagUtility.IsFlagSet(_flags, RuleTableFlags.IsCompareAgainstSpecificDate);

            public string SpecificDateValue
            {
                get
                {
                    _config.TryGetValue("SpecificDate", out string specificDateValue);
                    return specificDateValue;
                }
            }

            public bool IsAgainstChartData => FlagUtility.IsFlagSet(_flags, RuleTableFlags.IsCompareAgainstChartData);

            public ChartDataItem AgainstChartDataItem
            {
                get
                {
                    _config.TryGetValue("ChartDataItemAgainst", out long chartDataItemAgainst);
                    return (ChartDataItem)chartDataItemAgainst;
                }
            }
        }

        #endregion CheckDateData Configuration
    }
}
