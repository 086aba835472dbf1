/*
 * Turns relative date rules such as yesterday, last month or the next X hours into concrete
 * DateTime values, and into localized display text, based on the current clock and the locale's
 * first day of the week. GetDates switches on the rule's range type and yields either one date or
 * a start/end pair, with the end pushed to 23:59:59.997 by EndOfDayHelper. GetLocalizedString
 * switches on the same types to choose a resource key and fills it with the rule's parameters.
 * GetStringComponentsAndType splits a stored string into its parts and recovers the range type
 * from the first part. Both computing methods read the shared clock and week-start services
 * through the two fields set by the constructor.
 */
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
    /// <summary>
    /// Holds no state beyond the two injected services, so one instance gives the same results for
    /// the same clock and locale settings.
    /// </summary>
    class RelativeDateTimeService : IRelativeDateTimeService
    {
        /// <summary>
        /// Gives every rule its "now"; rules that work on whole days read Today, and the
        /// hour/minute rules read Now.
        /// </summary>
        private IDateTimeService _dateTimeService;
        /// <summary>
        /// Gives the locale's first day of the week, which the week-based rules use, and the day
        /// names shown for the weekday rules.
        /// </summary>
        private IDateTimeFormatInfoService _dateTimeFormatInfoService;

        public RelativeDateTimeService(
            IDateTimeService dateTimeService,
            IDateTimeFormatInfoService dateTimeFormatInfoService)
        {
            // Both dependencies go through Guard before they are stored, because GetDates and
            // GetLocalizedString dereference them with no further checks.
            Guard.VerifyArgumentNotNull(dateTimeService, nameof(dateTimeService));
            Guard.VerifyArgumentNotNull(dateTimeFormatInfoService, nameof(dateTimeFormatInfoService));
            _dateTimeService = dateTimeService;
            _dateTimeFormatInfoService = dateTimeFormatInfoService;
        }

        public DateTime EndOfDayHelper(DateTime initValue)
        {
            // Keeps the calendar date and drops the input's time of day, so a value at 08:30 on
            // some day becomes 23:59:59.997 on that same day; this closes every range that
            // GetDates yields.
            return new DateTime(initValue.Year, initValue.Month, initValue.Day, 23, 59, 59, 997);
        }

        /// <summary>
        /// This is an iterator, so nothing here runs, and nothing throws, until the caller starts
        /// enumerating; single-day rules yield one value, range rules yield the start first and
        /// then the end, and a rule that lacks the parameters it needs yields an empty sequence.
        /// </summary>
        public IEnumerable<DateTime> GetDates(IRelativeDateTime relativeDateTime, params long[] parameters)
        {
            // The switch reads RelativeRangeType here once; the week-end branch below reads it
            // again from relativeDateTime to tell its two shared cases apart.
            RelativeDateTimeRange dtrt = relativeDateTime.RelativeRangeType;
            switch (dtrt)
            {

                case RelativeDateTimeRange.Today:
                    {
                        yield return _dateTimeService.Today;
                        break;
                    }
                case RelativeDateTimeRange.Yesterday:
                    {
                        yield return _dateTimeService.Today.AddDays(-1);
                        break;
                    }
                case RelativeDateTimeRange.PreviousWorkday:
                    {
                        // Work days are Mon-Fri
                        switch (_dateTimeService.Today.DayOfWeek)
                        {
                            // Sunday steps back two days and Monday steps back three, so both land
                            // on Friday; Saturday falls to the default and also lands on Friday.
                            case DayOfWeek.Sunday:
                                yield return _dateTimeService.Today.AddDays(-2);
                                break;
                            case DayOfWeek.Monday:
                                yield return _dateTimeService.Today.AddDays(-3);
                                break;
                            default:
                                yield return _dateTimeService.Today.AddDays(-1);
                                break;
                        }
                        break;
                    }
                // Only Monday needs a two-day jump, back to Saturday; Sunday's one-day step
                // already reaches Saturday, which counts as a business day here.
                case RelativeDateTimeRange.LastBusinessDay:
                    {
                        // Business days are Mon-Sat
                        if (_dateTimeService.Today.DayOfWeek == DayOfWeek.Monday)
                        {
                            yield return _dateTimeService.Today.AddDays(-2);
                        }
                        else
                        {
                            yield return _dateTimeService.Today.AddDays(-1);
                        }
                        break;
                    }
                case RelativeDateTimeRange.FirstDayOfTheMonth:
                    {
                        // Subtracting Day - 1 goes back to the 1st; on the 15th the offset is -14.
                        yield return _dateTimeService.Today.AddDays(1 - _dateTimeService.Today.Day);
                        break;
                    }
                case RelativeDateTimeRange.LastDayOfTheMonth:
                    {
                        // Adds the days left in the month; on the 12th of a 30-day month the
                        // offset is 30 - 12 = 18, giving the 30th.
                        yield return
                            _dateTimeService.Today.AddDays(
                                DateTime.DaysInMonth(_dateTimeService.Today.Year, _dateTimeService.Today.Month) -
                                    _dateTimeService.Today.Day);
                        break;
                    }
                case RelativeDateTimeRange.CurrentWeekEndsWith:
                case RelativeDateTimeRange.XDaysOfCurrentWeek:
                    {
                        // A weekday parameter is required; without one the sequence ends empty and
                        // no exception is raised.
                        if (parameters.Count() == 0) break;
                        // The parameter is the numeric DayOfWeek value (0 is Sunday, 6 is
                        // Saturday), converted to text and parsed back, so 5 becomes Friday.
                        DayOfWeek endWeekDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), Convert.ToString(parameters[0]));
                        // Week positions are counted from the locale's first day, so the same
                        // weekday can sit at a different offset in the week under different
                        // cultures.
                        int startOfTheWeek = (int)_dateTimeFormatInfoService.FirstDayOfWeek;

                        // Adding 7 before the modulo keeps the result in 0..6 when the day number
                        // is below the start day; with Monday first, Friday gets (5 + 7 - 1) % 7 =
                        // 4.
                        int endOfWeek = ((int)endWeekDay + 7 - startOfTheWeek) % 7;
                        int todayWeekDay = ((int)_dateTimeService.Today.DayOfWeek + 7 - startOfTheWeek) % 7;

                        // This is the day offset from today to the target weekday inside the
                        // current week; with Monday first, a Wednesday today (position 2) and a
                        // Friday target (position 4) give +2, while a Saturday today (position 5)
                        // gives -1, the Friday just past.
                        int method = endOfWeek - todayWeekDay;

                        // The same weekday one week later; this matches the "next week" text that
                        // GetLocalizedString shows for this rule, so the +2 above becomes +9.
                        if (relativeDateTime.RelativeRangeType == RelativeDateTimeRange.CurrentWeekEndsWith) method += 7;

                        yield return _dateTimeService.Today.AddDays(method);

                        break;
                    }
                case RelativeDateTimeRange.XDaysBefore:
                    {
                        if (parameters.Count() == 0) break;
                        // The parameter is taken as a count of days and is subtracted as is, so a
                        // value of 3 on the 10th gives the 7th.
                        yield return _dateTimeService.Today.AddDays(-(parameters[0]));
                        break;
                    }
                case RelativeDateTimeRange.XWeeksBefore:
                    {
                        if (parameters.Count() == 0) break;
                        // Weeks are counted as 7 days, so 2 weeks moves back 14 days.
                        yield return _dateTimeService.Today.AddDays(-(parameters[0] * 7));
                        break;
                    }
                case RelativeDateTimeRange.XMonthsBefore:
                    {
                        if (parameters.Count() == 0) break;
                        // Convert.ToInt16 throws OverflowException when the count is outside the
                        // short range; AddMonths clamps the day, so going back 1 month from the
                        // 31st of a month that follows a 30-day month gives the 30th.
                        yield return _dateTimeService.Today.AddMonths(-Convert.ToInt16(parameters[0]));
                        break;
                    }
                case RelativeDateTimeRange.Tomorrow:
                    {
                        yield return _dateTimeService.Today.AddDays(1);
                        break;
                    }
                // Friday jumps three days and Saturday jumps two, so both reach Monday; Sunday
                // takes the plain one-day step, which is also Monday.
                case RelativeDateTimeRange.NextWorkDay:
                    {
                        // Work days are Mon-Fri
                        if (_dateTimeService.Today.DayOfWeek == DayOfWeek.Saturday)
                        {
                            yield return _dateTimeService.Today.AddDays(2);
                        }
                        else if (_dateTimeService.Today.DayOfWeek == DayOfWeek.Friday)
                        {
                            yield return _dateTimeService.Today.AddDays(3);
                        }
                        else
                        {
                            yield return _dateTimeService.Today.AddDays(1);
                        }
                        break;
                    }
                // Saturday is the only day that needs a longer jump, two days to Monday, because
                // Saturday itself counts as a business day here and Friday's next is Saturday.
                case RelativeDateTimeRange.NextBusinessDay:
                    {
                        // Business days are Mon-Sat
                        if (_dateTimeService.Today.DayOfWeek == DayOfWeek.Saturday)
                        {
                            yield return _dateTimeService.Today.AddDays(2);
                        }
                        else
                        {
                            yield return _dateTimeService.Today.AddDays(1);
                        }
                        break;
                    }
                case RelativeDateTimeRange.MonthToDate:
                    {
                        // Today is read once into a local, so the start and end of the range come
                        // from the same reading.
                        var today = _dateTimeService.Today;
                        yield return today.AddDays(1 - today.Day);
                        yield return EndOfDayHelper(today);
                        break;
                    }
                case RelativeDateTimeRange.YearToDate:
                    {
                        var today = _dateTimeService.Today;
                        // Moves to January first and keeps the day number, which never clamps
                        // because January has 31 days; the next step then goes back to the 1st, so
                        // the 31st of May becomes the 31st of January and then the 1st.
                        var dateTime = today.AddMonths(1 - today.Month);
                        yield return dateTime.AddDays(1 - dateTime.Day);
                        yield return EndOfDayHelper(today);
                        break;
                    }
                case RelativeDateTimeRange.CurrentWeek:
                    {
                        var today = _dateTimeService.Today;
                        // Subtracting the DayOfWeek number lands on the Sunday of this week,
                        // because Sunday is 0.
                        var dateTime = today.AddDays(-(int)today.DayOfWeek);
                        // Moving forward by the locale's first-day number gives the week start;
                        // with Monday first, that is Sunday + 1.
                        dateTime = dateTime.AddDays((int)_dateTimeFormatInfoService.FirstDayOfWeek);
                        // On a day before the locale's start day, such as a Sunday with Monday
                        // first, the step above lands on tomorrow, so the start moves back a week
                        // to the Monday six days earlier.
                        if (today < dateTime) dateTime = dateTime.AddDays(-7);
                        yield return dateTime;
                        // The week holds seven days, so the end is six days after the start,
                        // pushed to 23:59:59.997.
                        yield return EndOfDayHelper(dateTime.AddDays(6));
                        break;
                    }
                case RelativeDateTimeRange.CurrentMonth:
                    {
                        var today = _dateTimeService.Today;
                        yield return today.AddDays(1 - today.Day);
                        // Adds the remaining days of the month to reach its last day, the same
                        // arithmetic as the LastDayOfTheMonth branch.
                        var returnValue = today.AddDays(DateTime.DaysInMonth(today.Year, today.Month) - today.Day);
                        yield return EndOfDayHelper(returnValue);
                        break;
                    }
                case RelativeDateTimeRange.LastMonth:
                    {
                        var today = _dateTimeService.Today;
                        // AddMonths clamps the day to the shorter month, so it never lands outside
                        // the previous month, and the next step moves it to the 1st.
                        var dateTime = today.AddMonths(-1);
                        yield return dateTime.AddDays(1 - dateTime.Day);
                        // The same previous-month date is computed a second time as the base for
                        // the end of the range.
                        var returnValue = today.AddMonths(-1);
                        // From the clamped date, adding the days left reaches the last day of that
                        // month; for example, on the 31st following a 30-day month: the 30th plus
                        // (30 - 30) gives the 30th.
                        returnValue = returnValue.AddDays(DateTime.DaysInMonth(returnValue.Year, returnValue.Month) - returnValue.Day);
                        yield return EndOfDayHelper(returnValue);
                        break;
                    }
                case RelativeDateTimeRange.LastXHoursAndMinutes:
                    {
                        if (parameters.Count() < 2) break;
                        // Uses Now instead of Today so the hours and minutes are counted back from
                        // the current time, and the end of this range is left at Now without the
                        // end-of-day change.
                        DateTime now = _dateTimeService.Now;
                        // The hours are taken first and the minutes second, so parameters 2 and 30
                        // at 14:00 give a start of 11:30.
                        DateTime dateTime = now.AddHours(-parameters[0]);
                        yield return dateTime.AddMinutes(-parameters[1]);
                        yield return now;
                        break;
                    }
                case RelativeDateTimeRange.LastXDaysIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        // The start is X days before today, and the end is today, so a value of 7
                        // covers eight calendar days; Convert.ToInt32 throws OverflowException for
                        // counts outside the int range.
                        yield return today.AddDays(-Convert.ToInt32(parameters[0]));
                        yield return EndOfDayHelper(today);
                        break;
                    }
                case RelativeDateTimeRange.LastXWeeksIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        // Multiplies the count by 7 after the Int32 conversion, so 2 weeks starts
                        // 14 days back and still ends at the end of today.
                        yield return today.AddDays(-7 * Convert.ToInt32(parameters[0]));
                        yield return EndOfDayHelper(today);
                        break;
                    }
                case RelativeDateTimeRange.LastXMonthsIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        // Goes back whole months with AddMonths, which clamps the day number in
                        // shorter months.
                        yield return today.AddMonths(-Convert.ToInt32(parameters[0]));
                        yield return EndOfDayHelper(today);
                        break;
                    }
                case RelativeDateTimeRange.LastCalendarWeek:
                    {
                        DateTime now = _dateTimeService.Today;
                        // Goes back to the Sunday one week earlier, then the next line moves
                        // forward by the first-day number to a candidate start of last week.
                        var dateTime = now.AddDays(-7 - (int)now.DayOfWeek);
                        dateTime = dateTime.AddDays((int)_dateTimeFormatInfoService.FirstDayOfWeek);
                        TimeSpan timeSpan = now - dateTime;
                        // If the candidate is less than seven days ago, it is the start of the
                        // current week, so it moves back one more week; with Monday first on a
                        // Sunday, the candidate is 6 days ago and becomes 13 days ago.
                        if (timeSpan.Days < 7) dateTime = dateTime.AddDays(-7);
                        yield return dateTime;
                        yield return EndOfDayHelper(dateTime.AddDays(6));
                        break;
                    }
                case RelativeDateTimeRange.NextCalendarWeek:
                    {
                        DateTime now = _dateTimeService.Today;
                        // Goes forward to next Sunday, and the next line adds the first-day number
                        // to get a candidate start of next week.
                        var dateTime = now.AddDays(7 - (int)now.DayOfWeek);
                        dateTime = dateTime.AddDays((int)_dateTimeFormatInfoService.FirstDayOfWeek);
                        TimeSpan timeSpan = dateTime - now;
                        // If the candidate is more than seven days ahead, it overshoots by a week;
                        // with Monday first on a Sunday, it lands 8 days ahead and moves back to
                        // tomorrow.
                        if (timeSpan.Days > 7) dateTime = dateTime.AddDays(-7);
                        yield return dateTime;
                        yield return EndOfDayHelper(dateTime.AddDays(6));
                        break;
                    }
                case RelativeDateTimeRange.NextMonth:
                    {
                        DateTime now = _dateTimeService.Today;
                        // Starting from the 1st means the AddMonths below never has to clamp a
                        // day, and a December date rolls over into January of the next year.
                        var date = new DateTime(now.Year, now.Month, 1);
                        var dateTime = date.AddMonths(1);
                        yield return dateTime;
                        // The last day of next month is built directly from DaysInMonth for that
                        // month's year, so a leap-year February gets its 29th.
                        yield return EndOfDayHelper(new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month)));
                        break;
                    }
                case RelativeDateTimeRange.RemainingDaysInMonth:
                    {
                        var today = _dateTimeService.Today;
                        // The end of the current month, built from the year and month so its time
                        // of day is dropped before EndOfDayHelper is applied.
                        var dateTime = new DateTime(today.Year, today.Month, DateTime.DaysInMonth(today.Year, today.Month));
                        yield return today;
                        yield return EndOfDayHelper(dateTime);
                        break;
                    }
                case RelativeDateTimeRange.RemainingDaysInYear:
                    {
                        var today = _dateTimeService.Today;
                        // The last day of the year is fixed as the 31st of December of today's
                        // year.
                        DateTime dateTime = new DateTime(today.Year, 12, 31);
                        yield return today;
                        yield return EndOfDayHelper(dateTime);
                        break;
                    }
                case RelativeDateTimeRange.NextXDaysIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        yield return today;
                        // The end lands X days after today, so a value of 0 gives a range that
                        // covers only today.
                        yield return EndOfDayHelper(today.AddDays(Convert.ToInt32(parameters[0])));
                        break;
                    }
                case RelativeDateTimeRange.NextXWeeksIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        yield return today;
                        // Weeks are 7 days each; the start stays on today and is not aligned to a
                        // week boundary.
                        yield return EndOfDayHelper(today.AddDays(7 * Convert.ToInt32(parameters[0])));
                        break;
                    }
                case RelativeDateTimeRange.NextXMonthsIncludeToday:
                    {
                        if (parameters.Count() == 0) break;
                        var today = _dateTimeService.Today;
                        yield return today;
                        // AddMonths clamps the day for shorter target months, so one month after
                        // the 31st can end on the 30th or earlier.
                        yield return EndOfDayHelper(today.AddMonths(Convert.ToInt32(parameters[0])));
                        break;
                    }
                case RelativeDateTimeRange.NextXHoursAndMinutes:
                    {
                        if (parameters.Count() < 2) break;
                        // Mirrors LastXHoursAndMinutes: the range starts at Now and ends
                        // hours-then-minutes later, so parameters 1 and 15 at 14:00 end at 15:15.
                        DateTime now = _dateTimeService.Now;
                        DateTime dateTime = now.AddHours(parameters[0]);
                        yield return now;
                        yield return dateTime.AddMinutes(parameters[1]);
                        break;
                    }
                default:
                    {
                        // Types that no case above handles treat each non-zero parameter as a tick
                        // count for its own DateTime, so the output has one date for each non-zero
                        // parameter, in order.
                        foreach (var value in parameters.Where(val => val != 0))
                        {
                            // The DateTime constructor throws ArgumentOutOfRangeException for tick
                            // counts that are negative or beyond DateTime.MaxValue.
                            yield return new DateTime(value);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds display text for a rule; unlike GetDates, it throws MeldanixException when a rule
        /// lacks its parameters instead of returning nothing.
        /// </summary>
        public string GetLocalizedString(IRelativeDateTime relativeDateTime, ICoreAbsStrings coreAbsStrings)
        {
            // The parameters are copied into a list so they can be counted and indexed like the
            // array used by GetDates.
            List<long> parameters = new List<long>(relativeDateTime.GetParameters());

            switch (relativeDateTime.RelativeRangeType)
            {
                case RelativeDateTimeRange.CurrentMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_CURRENT_MONTH");
                    }
                case RelativeDateTimeRange.CurrentWeek:
                    {
                        return coreAbsStrings.GetString("STR_RS_CURRENT_WEEK");
                    }
                case RelativeDateTimeRange.FirstDayOfTheMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_FIRST_DAY_OF_THE_MONTH");
                    }
                case RelativeDateTimeRange.LastBusinessDay:
                    {
                        return coreAbsStrings.GetString("STR_RS_LAST_BUSINESS_DAY");
                    }
                case RelativeDateTimeRange.LastDayOfTheMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_LAST_DAY_OF_THE_MONTH");
                    }
                case RelativeDateTimeRange.LastXDaysIncludeToday:
                    {
                        // Every parameterized case repeats this guard with the same message key,
                        // and it runs before parameters[0] is indexed.
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_LAST_X_DAYS", parameters[0]);
                    }
                case RelativeDateTimeRange.LastMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_LAST_MONTH");
                    }
                case RelativeDateTimeRange.LastXMonthsIncludeToday:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_LAST_X_MONTHS", parameters[0]);
                    }
                case RelativeDateTimeRange.LastXWeeksIncludeToday:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_LAST_X_WEEKS", parameters[0]);
                    }
                case RelativeDateTimeRange.MonthToDate:
                    {
                        return coreAbsStrings.GetString("STR_RS_MONTH_TO_DATE");
                    }
                case RelativeDateTimeRange.PreviousWorkday:
                    {
                        return coreAbsStrings.GetString("STR_RS_PREVIOUS_WORKDAY");
                    }
                case RelativeDateTimeRange.XDaysOfCurrentWeek:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        // The parameter is cast to DayOfWeek, the same numbering GetDates parses,
                        // and the format service supplies the day's name for the text.
                        return coreAbsStrings.GetString("STR_RS_X_DAY_OF_CURRENT_WEEK", _dateTimeFormatInfoService.DayOfWeekName((DayOfWeek)parameters[0]));
                    }
                case RelativeDateTimeRange.Today:
                    {
                        return coreAbsStrings.GetString("STR_RS_TODAY");
                    }
                case RelativeDateTimeRange.YearToDate:
                    {
                        return coreAbsStrings.GetString("STR_RS_YEAR_TO_DATE");
                    }
                case RelativeDateTimeRange.Yesterday:
                    {
                        return coreAbsStrings.GetString("STR_RS_YESTERDAY");
                    }
                case RelativeDateTimeRange.LastXHoursAndMinutes:
                    {
                        // Both an hours value and a minutes value are required, in that order,
                        // matching GetDates.
                        if (parameters.Count < 2)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }

                        // Zero minutes picks the hours-only text; zero hours picks the
                        // minutes-only text, and when both are zero the hours check runs first, so
                        // the text shows 0 hours.
                        if (parameters[1] == 0L)
                        {
                            return coreAbsStrings.GetString("STR_RS_LAST_X_HOURS", parameters[0]);
                        }
                        else if (parameters[0] == 0L)
                        {
                            return coreAbsStrings.GetString("STR_RS_LAST_X_MINUTES", parameters[1]);

                        }
                        // When both values are non-zero, the combined text receives hours first
                        // and minutes second.
                        return coreAbsStrings.GetString("STR_RS_LAST_X_HOURS_AND_X_MINUTES", parameters[0], parameters[1]);

                    }
                case RelativeDateTimeRange.XDaysBefore:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_X_DAYS_BEFORE", parameters[0]);
                    }
                case RelativeDateTimeRange.XWeeksBefore:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_X_WEEKS_BEFORE", parameters[0]);
                    }
                case RelativeDateTimeRange.LastCalendarWeek:
                    {
                        // LastCalendarWeek maps to the previous-week key.
                        return coreAbsStrings.GetString("STR_RS_PREVIOUS_WEEK");
                    }
                case RelativeDateTimeRange.XMonthsBefore:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_X_MONTHS_BEFORE", parameters[0]);
                    }
                case RelativeDateTimeRange.Tomorrow:
                    {
                        return coreAbsStrings.GetString("STR_RS_TOMORROW");
                    }
                case RelativeDateTimeRange.NextWorkDay:
                    {
                        return coreAbsStrings.GetString("STR_RS_NEXT_WORKDAY");
                    }
                case RelativeDateTimeRange.NextBusinessDay:
                    {
                        return coreAbsStrings.GetString("STR_RS_NEXT_BUSINESS_DAY");
                    }
                case RelativeDateTimeRange.CurrentWeekEndsWith:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        // Uses the next-week key because GetDates shifts this rule's weekday
                        // forward by seven days.
                        return coreAbsStrings.GetString("STR_RS_X_DAY_OF_NEXT_WEEK", _dateTimeFormatInfoService.DayOfWeekName((DayOfWeek)parameters[0]));
                    }
                case RelativeDateTimeRange.NextCalendarWeek:
                    {
                        return coreAbsStrings.GetString("STR_RS_NEXT_WEEK");
                    }
                case RelativeDateTimeRange.NextMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_NEXT_MONTH");
                    }
                case RelativeDateTimeRange.RemainingDaysInMonth:
                    {
                        return coreAbsStrings.GetString("STR_RS_REMAINING_DAYS_IN_MONTH");
                    }
                case RelativeDateTimeRange.RemainingDaysInYear:
                    {
                        return coreAbsStrings.GetString("STR_RS_REMAINING_DAYS_IN_YEAR");
                    }
                case RelativeDateTimeRange.NextXDaysIncludeToday:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_NEXT_X_DAYS", parameters[0]);
                    }
                case RelativeDateTimeRange.NextXWeeksIncludeToday:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_NEXT_X_WEEKS", parameters[0]);
                    }
                case RelativeDateTimeRange.NextXMonthsIncludeToday:
                    {
                        if (parameters.Count == 0)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }
                        return coreAbsStrings.GetString("STR_RS_NEXT_X_MONTHS", parameters[0]);
                    }
                case RelativeDateTimeRange.NextXHoursAndMinutes:
                    {
                        if (parameters.Count < 2)
                        {
                            throw new MeldanixException(coreAbsStrings.GetString("STR_RS_MISSING_PARAMETER_RELATIVE_DATE"), "RELATIVE_DATE_TIME_BASE", 0);
                        }

                        if (parameters[1] == 0L)
                        {
                            return coreAbsStrings.GetString("STR_RS_NEXT_X_HOURS", parameters[0]);
                        }
                        else if (parameters[0] == 0L)
                        {
                            return coreAbsStrings.GetString("STR_RS_NEXT_X_MINUTES", parameters[1]);

                        }
                        return coreAbsStrings.GetString("STR_RS_NEXT_X_HOURS_AND_X_MINUTES", parameters[0], parameters[1]);
                    }
                case RelativeDateTimeRange.None:
                default:
                    {
                        // None and any type with no case here delegate to the rule's own text for
                        // its dates.
                        return relativeDateTime.GetDatesLocalizedString();
                    }
            }
        }

        /// <summary>
        /// Parses a stored rule string into its parts and its range type; the parts array still
        /// includes the type name at index 0, and null is returned when the type is not recognised.
        /// </summary>
        public string[] GetStringComponentsAndType(string value, out RelativeDateTimeRange dateRangeType)
        {
            // This initial None is overwritten by the TryParse below, so after a null return
            // dateRangeType holds whatever TryParse left in it, and only the return value shows
            // whether parsing succeeded.
            dateRangeType = RelativeDateTimeRange.None;

            // A value that contains ':' is split only on ':', so any '%' inside it stays in the
            // parts.
            string[] components = value.Split(':');
            // No ':' means a single part, so '%' is tried as the separator; for example,
            // "XDaysBefore%3" becomes ["XDaysBefore", "3"].
            if (components.Length == 1)
            {
                components = value.Split('%');
            }
            // Matching ignores case, so "lastmonth" gives LastMonth; IsDefined rejects numeric
            // text that TryParse would accept but that matches no member.
            if (!Enum.TryParse(components[0], true, out dateRangeType) || !Enum.IsDefined(typeof(RelativeDateTimeRange), dateRangeType))
            {
                return null;
            }
            // On success the parts array comes back whole, and the parameters that follow the type
            // are left as strings for the caller to convert.
            return components;
        }
    }
}
