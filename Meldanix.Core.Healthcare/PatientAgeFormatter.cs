/*
 * Turns a birth date and a reference date into a short localized age string whose unit depends on
 * how old the patient is. Under two hours it gives minutes, under two days hours, and before the
 * 28th day days. Under one year it gives weeks and days, under two years months and days, under 18
 * years years and months, and after that whole years. Whole years and days since the last birthday
 * come from two calendar-based helpers. The units in the text are the abbreviations returned by
 * Strings.GetString.
 */
using System;
using Meldanix.Localization;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// This class can be used to get the description of a patient's age given their birthdate and the current date.
    /// </summary>
    public class PatientAgeFormatter
    {
        private readonly DateTime _birthDate;
        private readonly DateTime _currentDate;

        /// <summary>
        /// Constructs a new <see cref="PatientAgeFormatter"/> object
        /// </summary>
        /// <param name="birthDate">The patient's birth date</param>
        /// <param name="currentDate">The current date</param>
        public PatientAgeFormatter(DateTime birthDate, DateTime currentDate)
        {
            _birthDate = birthDate;
            _currentDate = currentDate;
        }

        /// <summary>
        /// Gets the description for the patient's age.
        /// </summary>
        /// <returns>The String representation of the patient's age</returns>
        public string GetAgeDescription()
        {
            // A reference date before the birth date yields an empty string rather than a negative
            // age.
            if (_currentDate < _birthDate)
            {
                return String.Empty;
            }

            var patientAge = _currentDate - _birthDate;

            // Example: an age of 1 hour 35 minutes gives TotalMinutes 95, so the result is "95"
            // followed by the minute abbreviation.
            if (patientAge < _twoHours)
            {
                return String.Format("{0}{1}", Math.Floor(patientAge.TotalMinutes), Strings.GetString("STR_RC_MIN_ABBREVIATION"));
            }
            if (patientAge < _twoDays)
            {
                return String.Format("{0}{1}", Math.Floor(patientAge.TotalHours), Strings.GetString("STR_RC_HOUR_ABBREVIATION"));
            }
            // This uses a calendar add rather than a TimeSpan, so ages from two days up to, but
            // not including, 28 calendar days are shown as floored whole days.
            if (_currentDate < _birthDate.AddDays(28))
            {
                return String.Format("{0}{1}", Math.Floor(patientAge.TotalDays), Strings.GetString("STR_RC_DAY_ABBREVIATION"));
            }

            var patientAgeInYears = getPatientAgeInYears();

            if (patientAgeInYears < 1)
            {
                // Example: 45 whole days gives 6 weeks with 3 days left, producing "6" plus the
                // week abbreviation, a space, then "3" plus the day abbreviation; a day count of
                // zero is dropped.
                var weeks = patientAge.Days / 7;
                var days = patientAge.Days % 7;
                return 0 == days ?
                    String.Format("{0}{1}", weeks, Strings.GetString("STR_RC_WEEK_ABBREVIATION")) :
                    String.Format("{0}{1} {2}{3}", weeks, Strings.GetString("STR_RC_WEEK_ABBREVIATION"), days, Strings.GetString("STR_RC_DAY_ABBREVIATION"));
            }
            else
            {
                var remainder = getDaysSinceMostRecentBirthday();

                if (patientAgeInYears < 2)
                {
                    // Months are approximated in 31-day blocks after the first birthday. Example:
                    // 70 days past it gives 12 + 2 = 14 months and 70 % 31 = 8 days.
                    var months = 12 + (remainder / 31);
                    var days = remainder % 31;
                    return 0 == days ?
                        String.Format("{0}{1}", months, Strings.GetString("STR_RC_MONTH_ABBREVIATION")) :
                        String.Format("{0}{1} {2}{3}", months, Strings.GetString("STR_RC_MONTH_ABBREVIATION"), days, Strings.GetString("STR_RC_DAY_ABBREVIATION"));
                }
                else if (patientAgeInYears < 18)
                {
                    // Example: age 5 with 100 days since the last birthday gives 100 / 31 = 3
                    // months, so the text is 5 years and 3 months; 0 to 30 days shows years only.
                    var months = remainder / 31;
                    return 0 == months ?
                        String.Format("{0}{1}", patientAgeInYears, Strings.GetString("STR_RC_YEAR_ABBREVIATION")) :
                        String.Format("{0}{1} {2}{3}", patientAgeInYears, Strings.GetString("STR_RC_YEAR_ABBREVIATION"), months, Strings.GetString("STR_RC_MONTH_ABBREVIATION"));
                }
                else
                {
                    return String.Format("{0}{1}", patientAgeInYears.ToString(), Strings.GetString("STR_RC_YEAR_ABBREVIATION"));
                }
            }
        }

        private int getDaysSinceMostRecentBirthday()
        {
            // Moves the birth date into the reference year; AddYears turns Feb 29 into Feb 28 in
            // non-leap years, and if that date is still ahead, the previous year's birthday is
            // used.
            DateTime mostRecentPatientBirthday = _birthDate.AddYears(_currentDate.Year - _birthDate.Year);
            if (mostRecentPatientBirthday > _currentDate)
            {
                mostRecentPatientBirthday = mostRecentPatientBirthday.AddYears(-1);
            }

            // Only whole days count; the fractional part of the span is discarded.
            return (_currentDate - mostRecentPatientBirthday).Days;
        }

        private int getPatientAgeInYears()
        {
            // Example: born in June and measured in March 14 calendar years later, the birthday
            // has not yet occurred, because the birth date is later than the reference date moved
            // back 14 years, so the age becomes 13.
            var age = _currentDate.Year - _birthDate.Year;

            if (_birthDate > _currentDate.AddYears(-1 * age))
            {
                age--;
            }

            return age;
        }

        /// <summary>
        /// These are the thresholds for the minute and hour branches; both comparisons are strict,
        /// so exactly two hours already reports hours.
        /// </summary>
        private static readonly TimeSpan _twoHours = new TimeSpan(2, 0, 0);
        private static readonly TimeSpan _twoDays = new TimeSpan(2, 0, 0, 0);
    }
}
