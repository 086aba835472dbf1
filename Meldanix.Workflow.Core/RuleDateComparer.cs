/*
 * Decides whether a rule's date condition holds by comparing every date in a first list against
 * every date in a second, stopping at the first pair that matches. The constructor fixes the
 * comparison type, the period length, the period unit and an optional business calendar, and gets
 * the workflow trace from the session. CompareDates writes a trace line for each pair and then
 * hands it to one private check, chosen by the comparison type. The period checks shift date 1 by
 * the period in the chosen unit and compare the shifted date with date 2. For business days the
 * shift also adds the calendar's count of non-working days. A static variant compares with an
 * operator and a day count, needs no instance and writes no trace.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Compares two lists of dates using a fixed span or a count of business days taken from a
    /// calendar. Each pair compared is written to the workflow trace.
    /// </summary>
    public class RuleDateComparer
    {
        private readonly Session _session;
        /// <summary>
        /// Fetched once in the constructor and reused, so every pair CompareDates visits is written
        /// to the trace of the session the object was built with.
        /// </summary>
        private IWorkflowTrace _trace;
        /// <summary>
        /// Fixed for the object's life. CompareDates and the trace message both switch on it, so
        /// one instance answers only one kind of date question.
        /// </summary>
        private DateComparisonType _compareType;
        /// <summary>
        /// The period length in the unit held by _periodUnit. The plain before, equal and after
        /// comparisons ignore it.
        /// </summary>
        private long _period;
        private PeriodUnit _periodUnit;
        private BusinessCalendar _calendar;

        public RuleDateComparer(ISession session, DateComparisonType compareType, long period, PeriodUnit periodUnit, IBusinessCalendar calendar)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(period);
            Guard.DoNotVerify(calendar);

            // Both casts need the concrete Session and BusinessCalendar types. A null calendar
            // passes the cast, and business days then count no non-working days.
            _session = (Session)session;
            _compareType = compareType;
            _period = period;
            _periodUnit = periodUnit;

            _calendar = (BusinessCalendar)calendar;

            _trace = WorkflowTrace.GetWorkflowTrace(session);
        }

        /// <summary>
        /// The result is true as soon as any pair of dates satisfies the comparison. If either list
        /// is empty, the result is false.
        /// </summary>
        public bool CompareDates(List<DateTime> dateTimeList1, List<DateTime> dateTimeList2)
        {
            Guard.DoNotVerify(dateTimeList1);
            Guard.DoNotVerify(dateTimeList2);

            // Starts false and becomes true only through a check that matches. A true value ends
            // both loops, so it never needs resetting.
            bool isSatisfiedCondition = false;

            // Pairs are visited row by row. With list 1 = [A, B] and list 2 = [C, D], the order is
            // A-C, A-D, B-C, B-D. Pairs after the first match are neither evaluated nor traced.
            foreach (DateTime dateTimeValue1 in dateTimeList1)
            {
                foreach (DateTime dateTimeValue2 in dateTimeList2)
                {
                    // The trace line is written before the check runs, so the matching pair is
                    // logged too.
                    _trace.Write(GenerateCompareDatesTraceMessage(dateTimeValue1, dateTimeValue2));

                    // An unknown comparison type leaves the previous value unchanged, and that
                    // value is always false at this point.
                    switch (_compareType)
                    {
                        // The Fewer enum values map to the Fewer methods, and the Greater enum
                        // values map to the MoreThan methods.
                        case DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2:
                            isSatisfiedCondition = Date1IsFewerThanTimePeriodsBeforeDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2:
                            isSatisfiedCondition = Date1IsFewerThanTimePeriodsAfterDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2:
                            isSatisfiedCondition = Date1IsMoreThanTimePeriodsBeforeDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2:
                            isSatisfiedCondition = Date1IsMoreThanTimePeriodsAfterDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsBeforeDate2:
                            isSatisfiedCondition = Date1IsBeforeDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsEqualToDate2:
                            isSatisfiedCondition = Date1IsEqualToDate2(dateTimeValue1, dateTimeValue2);
                            break;
                        case DateComparisonType.Date1IsAfterDate2:
                            isSatisfiedCondition = Date1IsAfterDate2(dateTimeValue1, dateTimeValue2);
                            break;
                    }

                    if (isSatisfiedCondition)
                        break;
                }

                // Breaking the inner loop alone would let the outer loop continue, so this second
                // test ends the outer loop as well.
                if (isSatisfiedCondition)
                    break;
            }

            // For example, with Date1IsBeforeDate2, list 1 = [5th] and list 2 = [3rd, 6th], the
            // pair 5th-3rd gives false and the pair 5th-6th gives true.
            return isSatisfiedCondition;
        }

        /// <summary>
        /// Relative operators shift date 2 by the given number of days before comparing. For
        /// example, RelativeLessThan with 3 days asks whether date 1 falls before date 2 minus 3
        /// days.
        /// </summary>
        public static bool CompareDateValues_Old(List<DateTime> dateTimeList1, List<DateTime> dateTimeList2, OperatorType operatorType, long days)
        {
            Guard.DoNotVerify(dateTimeList1);
            Guard.DoNotVerify(dateTimeList2);
            Guard.DoNotVerify(days);

            bool isSatisfiedCondition = false;

            foreach (DateTime dateTimeValue1 in dateTimeList1)
            {
                for (int dateTimeNum2 = 0; dateTimeNum2 < dateTimeList2.Count; dateTimeNum2++)
                {
                    DateTime dateTimeValue2 = dateTimeList2[dateTimeNum2];

                    // This first switch only shifts the local copy of date 2. DateTime is a value
                    // type, so the list entry is unchanged.
                    switch (operatorType)
                    {
                        case OperatorType.RelativeLessThan:
                            dateTimeValue2 = dateTimeValue2.AddDays(-days);
                            break;
                        case OperatorType.RelativeGreaterThan:
                            dateTimeValue2 = dateTimeValue2.AddDays(days);
                            break;
                    }

                    // LessThan and GreaterThan use the same strict tests as their relative forms,
                    // but without the shift. EqualTo needs identical ticks, and any other operator
                    // leaves the result false.
                    switch (operatorType)
                    {
                        case OperatorType.LessThan:
                        case OperatorType.RelativeLessThan:
                            isSatisfiedCondition = dateTimeValue1 < dateTimeValue2;
                            break;
                        case OperatorType.GreaterThan:
                        case OperatorType.RelativeGreaterThan:
                            isSatisfiedCondition = dateTimeValue1 > dateTimeValue2;
                            break;
                        case OperatorType.EqualTo:
                            isSatisfiedCondition = dateTimeValue1 == dateTimeValue2;
                            break;
                    }

                    if (isSatisfiedCondition)
                        break;
                }

                if (isSatisfiedCondition)
                    break;
            }

            return isSatisfiedCondition;
        }

        /// <summary>
        /// Date 1 must be strictly earlier. For example, with 2 Days, 1st against 4th gives 3rd
        /// &lt; 4th, which is true.
        /// </summary>
        private bool Date1IsMoreThanTimePeriodsBeforeDate2(DateTime dateTime1, DateTime dateTime2)
        {
            bool retVal = false;

            // Dates in the wrong order fail at once without applying the period, so a date 1 equal
            // to or later than date 2 gives false.
            if (dateTime1 < dateTime2)
            {
                int nonWorkingDays;

                // An unknown unit leaves date 1 unshifted, so the check reduces to date 1 < date
                // 2.
                switch (_periodUnit)
                {
                    case PeriodUnit.BusinessDays:
                        // Non-working days are counted across the full span and added to the
                        // period. For example, 5 business days with 2 weekend days in between
                        // gives 7 calendar days.
                        nonWorkingDays = GetNonWorkingDays(dateTime1, dateTime2);
                        dateTime1 = dateTime1.AddDays(_period + nonWorkingDays);
                        break;
                    case PeriodUnit.Days:
                        dateTime1 = dateTime1.AddDays(_period);
                        break;
                    case PeriodUnit.Hours:
                        dateTime1 = dateTime1.AddHours(_period);
                        break;
                    case PeriodUnit.Minutes:
                        dateTime1 = dateTime1.AddMinutes(_period);
                        break;
                    case PeriodUnit.Years:
                        // Years and months must fit in Int32 for AddYears and AddMonths.
                        dateTime1 = dateTime1.AddYears(OnBaseUtility.ConvertToInt32(_period));
                        break;
                    case PeriodUnit.Months:
                        dateTime1 = dateTime1.AddMonths(OnBaseUtility.ConvertToInt32(_period));
                        break;
                }

                // Landing exactly on date 2 gives false. With 2 Days, 1st against 3rd gives 3rd <
                // 3rd, which is false.
                retVal = dateTime1 < dateTime2;
            }

            return retVal;
        }

        private bool Date1IsMoreThanTimePeriodsAfterDate2(DateTime dateTime1, DateTime dateTime2)
        {
            bool retVal = false;

            // For example, with 2 Days, 10th against 7th moves date 1 to the 8th, which is after
            // the 7th, so the result is true. 9th against 7th lands on the 7th and gives false.
            if (dateTime1 > dateTime2)
            {
                int nonWorkingDays;

                switch (_periodUnit)
                {
                    case PeriodUnit.BusinessDays:
                        // The count runs from date 2 to date 1, so the calendar gets the earlier
                        // date first. The period plus that count is then subtracted, because date
                        // 1 moves back.
                        nonWorkingDays = GetNonWorkingDays(dateTime2, dateTime1);
                        dateTime1 = dateTime1.AddDays(-(_period + nonWorkingDays));
                        break;
                    case PeriodUnit.Days:
                        dateTime1 = dateTime1.AddDays(-_period);
                        break;
                    case PeriodUnit.Hours:
                        dateTime1 = dateTime1.AddHours(-_period);
                        break;
                    case PeriodUnit.Minutes:
                        dateTime1 = dateTime1.AddMinutes(-_period);
                        break;
                    case PeriodUnit.Years:
                        dateTime1 = dateTime1.AddYears(-OnBaseUtility.ConvertToInt32(_period));
                        break;
                    case PeriodUnit.Months:
                        dateTime1 = dateTime1.AddMonths(-OnBaseUtility.ConvertToInt32(_period));
                        break;
                }

                retVal = dateTime1 > dateTime2;
            }

            return retVal;
        }

        private bool Date1IsFewerThanTimePeriodsBeforeDate2(DateTime dateTime1, DateTime dateTime2)
        {
            bool retVal = false;

            // Equal dates are accepted here. With any positive period, 1st against 1st is true
            // because 1st plus the period is later than the 1st.
            if (dateTime1 <= dateTime2)
            {
                int nonWorkingDays;

                switch (_periodUnit)
                {
                    case PeriodUnit.BusinessDays:
                        // Same calendar widening as in the more-than check. The count runs from
                        // the earlier date 1 to date 2 and is taken over the original pair, before
                        // the shift.
                        nonWorkingDays = GetNonWorkingDays(dateTime1, dateTime2);
                        dateTime1 = dateTime1.AddDays(_period + nonWorkingDays);
                        break;
                    case PeriodUnit.Days:
                        dateTime1 = dateTime1.AddDays(_period);
                        break;
                    case PeriodUnit.Hours:
                        dateTime1 = dateTime1.AddHours(_period);
                        break;
                    case PeriodUnit.Minutes:
                        dateTime1 = dateTime1.AddMinutes(_period);
                        break;
                    case PeriodUnit.Years:
                        dateTime1 = dateTime1.AddYears(OnBaseUtility.ConvertToInt32(_period));
                        break;
                    case PeriodUnit.Months:
                        dateTime1 = dateTime1.AddMonths(OnBaseUtility.ConvertToInt32(_period));
                        break;
                }

                // The result is true when date 1 plus the period passes date 2. With 2 Days, 1st
                // against 2nd gives 3rd > 2nd, true, while 1st against 3rd gives 3rd > 3rd, false.
                // With a zero period, equal dates give false.
                retVal = dateTime1 > dateTime2;
            }

            return retVal;
        }

        private bool Date1IsFewerThanTimePeriodsAfterDate2(DateTime dateTime1, DateTime dateTime2)
        {
            bool retVal = false;

            // This mirrors the check above for the after direction. Date 1 is moved back by the
            // period, and the result is true when it lands before date 2.
            if (dateTime1 >= dateTime2)
            {
                int nonWorkingDays;

                switch (_periodUnit)
                {
                    case PeriodUnit.BusinessDays:
                        nonWorkingDays = GetNonWorkingDays(dateTime2, dateTime1);
                        dateTime1 = dateTime1.AddDays(-(_period + nonWorkingDays));
                        break;
                    case PeriodUnit.Days:
                        dateTime1 = dateTime1.AddDays(-_period);
                        break;
                    case PeriodUnit.Hours:
                        dateTime1 = dateTime1.AddHours(-_period);
                        break;
                    case PeriodUnit.Minutes:
                        dateTime1 = dateTime1.AddMinutes(-_period);
                        break;
                    case PeriodUnit.Years:
                        dateTime1 = dateTime1.AddYears(-OnBaseUtility.ConvertToInt32(_period));
                        break;
                    case PeriodUnit.Months:
                        dateTime1 = dateTime1.AddMonths(-OnBaseUtility.ConvertToInt32(_period));
                        break;
                }

                // With 2 Days, 4th against 3rd moves date 1 to the 2nd, which is before the 3rd,
                // so the result is true. 5th against 3rd lands on the 3rd and gives false.
                retVal = dateTime1 < dateTime2;
            }

            return retVal;
        }

        /// <summary>
        /// These three plain checks ignore the period and the unit and compare the full date and
        /// time.
        /// </summary>
        private bool Date1IsBeforeDate2(DateTime dateTime1, DateTime dateTime2)
        {
            return (dateTime1 < dateTime2);
        }

        private bool Date1IsEqualToDate2(DateTime dateTime1, DateTime dateTime2)
        {
            // Equality needs identical ticks, so two values on the same day with different times
            // do not match.
            return (dateTime1 == dateTime2);
        }

        private bool Date1IsAfterDate2(DateTime dateTime1, DateTime dateTime2)
        {
            return (dateTime1 > dateTime2);
        }

        /// <summary>
        /// The calendar counts non-business days between the two dates. Without a calendar the
        /// count is 0, which makes business days behave like plain days.
        /// </summary>
        private int GetNonWorkingDays(DateTime fromDate, DateTime toDate)
        {
            // BusinessCalendar.GetNonBusinessDaysCount counts days that are not business days

            if (_calendar != null)
                return _calendar.GetNonBusinessDaysCount(fromDate, toDate);
            else
                return 0;
        }

        private string GenerateCompareDatesTraceMessage(DateTime dateTime1, DateTime dateTime2)
        {
            // 64 is only the starting capacity, and the builder grows if the message is longer.
            StringBuilder message = new StringBuilder(64);
            
            // Both dates are written with the default DateTime formatting of the current culture.
            message.AppendFormat("Comparing '{0}' to value '{1}'", dateTime1, dateTime2);

            // Unknown period units leave this empty, and the trace message then shows a blank
            // span.
            string timePeriod = string.Empty;

            switch (_periodUnit)
            {
                case PeriodUnit.BusinessDays:
                    timePeriod = string.Format("{0} business days", _period);
                    break;
                case PeriodUnit.Days:
                    timePeriod = string.Format("{0} days", _period);
                    break;
                case PeriodUnit.Hours:
                    timePeriod = string.Format("{0} hours", _period);
                    break;
                case PeriodUnit.Minutes:
                    timePeriod = string.Format("{0} minutes", _period);
                    break;
                case PeriodUnit.Years:
                    timePeriod = string.Format("{0} years", _period);
                    break;
                case PeriodUnit.Months:
                    timePeriod = string.Format("{0} months", _period);
                    break;
            }

            // Only the four period comparisons use timePeriod. For example, 2 Days with
            // Date1IsGreaterThanTimePeriodBeforeDate2 appends " (Date1 > 2 days before Date2)". An
            // unknown comparison type adds nothing after the dates.
            switch (_compareType)
            {
                case DateComparisonType.Date1IsGreaterThanTimePeriodBeforeDate2:
                    message.AppendFormat(" (Date1 > {0} before Date2)", timePeriod);
                    break;
                case DateComparisonType.Date1IsGreaterThanTimePeriodAfterDate2:
                    message.AppendFormat(" (Date1 > {0} after Date2)", timePeriod);
                    break;
                case DateComparisonType.Date1IsFewerThanTimePeriodBeforeDate2:
                    message.AppendFormat(" (Date1 < {0} before Date2)", timePeriod);
                    break;
                case DateComparisonType.Date1IsFewerThanTimePeriodAfterDate2:
                    message.AppendFormat(" (Date1 < {0} after Date2)", timePeriod);
                    break;
                case DateComparisonType.Date1IsBeforeDate2:
                    message.Append(" (Date1 < Date2)");
                    break;
                case DateComparisonType.Date1IsEqualToDate2:
                    message.Append(" (Date1 = Date2)");
                    break;
                case DateComparisonType.Date1IsAfterDate2:
                    message.Append(" (Date1 > Date2)");
                    break;
            }

            return message.ToString();
        }
    }
}
