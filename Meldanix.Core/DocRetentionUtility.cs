/*
 * Turns a packed retention value into a period of years, months and days, and adds that period to
 * a start date to get an expiry date. It does not use DateTime arithmetic; it uses a fixed table
 * of month lengths, indexed by a Gregorian leap-year flag. CalculateExpireDateFromRetentionPeriod
 * unpacks the value, then applies years, months and days in that order. Each step works through
 * ref parameters that share one running year, month and day. Backward counterparts subtract months
 * and days the same way. The class also writes audit entries when an external system changes a
 * document type's retention settings.
 */
namespace Meldanix.Core
{
    using System;

    using Meldanix.Common.Core;
    using static Meldanix.Core.Audit.LogDocRetentionConfigItem;
    using Meldanix.Data;

    public static class DocRetentionUtility
    {
        private const int MONTHS_IN_YEAR = 12;
        private const int JANUARY = 1;
        private const int FEBRUARY = 2;
        private const int DECEMBER = 12;

        /// <summary>
        /// Row 0 holds non-leap month lengths and row 1 leap ones, chosen by isLeapYear; column 0
        /// is padding so months 1 to 12 index directly.
        /// </summary>
        private static readonly int[,] month_days = new[,]
        {
            { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 },
            { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 }
        };

        /// <summary>
        /// Years come from bits 24-31 and months from bits 16-23: the shift left by 8 then right by
        /// 24 moves them down, and the byte casts drop everything above. Days take the low 16 bits.
        /// For example, 0x01020003 gives 1 year, 2 months and 3 days.
        /// </summary>
        public static void GetRetentionPeriod(long delAfter, out long retentionYears, out long retentionMonths, out long retentionDays)
        {
            retentionYears = delAfter;
            retentionYears >>= 24;
            byte b = (byte)retentionYears;
            retentionYears = Convert.ToInt64(b);
            retentionMonths = delAfter;
            retentionMonths <<= 8;
            retentionMonths >>= 24;
            b = (byte)retentionMonths;
            retentionMonths = Convert.ToInt64(b);
            retentionDays = delAfter & 0xFFFF;
        }
        public static DateTime CalculateExpireDateFromRetentionPeriod(long retentionPeriod, DateTime startingDate)
        {
            long retentionYears = 0;
            long retentionMonths = 0;
            long retentionDays = 0;

            GetRetentionPeriod(retentionPeriod, out retentionYears, out retentionMonths, out retentionDays);

            long year = startingDate.Year;
            long month = startingDate.Month;
            long day = startingDate.Day;

            // Parts equal to zero are skipped, and the order matters: from 31 Jan 2023, 1 month
            // clamps to 28 Feb, and 1 more day then gives 1 Mar.
            if (retentionYears > 0)
                adjustForExpireYears(ref year, ref month, ref day, retentionYears);

            if (retentionMonths > 0)
                adjustForExpireMonths(ref year, ref month, ref day, retentionMonths);

            if (retentionDays > 0)
                adjustForExpireDays(ref year, ref month, ref day, retentionDays);

            // The result is midnight of the computed day; any time of day in startingDate is
            // dropped.
            return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
        }
        
        /// <summary>
        /// Compares the values docType holds now with the new ones and saves up to three audit
        /// entries, one each for type, date options and period.
        /// </summary>
        internal static void LogConfigurationChangesByExternalSystem(Session session, DocumentType docType, RetentionType newRetentionType, RetentionSource newRetentionSource, long newRetentionPeriod, long newRetentionDateKeyTypeNum)
        {
            if (docType.GetRetentionType() != newRetentionType)
            {
                DocRetentionTypeChangedByExternalSystem typeEntry = Audit.AuditEntry.NewEntry<DocRetentionTypeChangedByExternalSystem>(session);
                typeEntry.DocType = docType;
                typeEntry.NewRetentionType = newRetentionType;
                typeEntry.Save();
            }

            // The exclusive-or is true when retention switches between None and any other type, so
            // enabling or disabling retention also logs the options and period even when those
            // values did not change.
            if (docType.GetRetentionSource() != newRetentionSource
                || docType.Options.RetentionDateKeyTypeNum != newRetentionDateKeyTypeNum
                || (docType.GetRetentionType() == RetentionType.None) ^ (newRetentionType == RetentionType.None))
            {
                DocRetentionDateOptionChangedByExternalSystem optionEntry = Audit.AuditEntry.NewEntry<DocRetentionDateOptionChangedByExternalSystem>(session);
                optionEntry.DocType = docType;
                optionEntry.NewRetentionType = newRetentionType;
                optionEntry.NewRetentionSource = newRetentionSource;
                optionEntry.NewRetentionDateKeyTypeNum = newRetentionDateKeyTypeNum;
                optionEntry.Save();
            }

            if (docType.Options.RetentionPeriod != newRetentionPeriod
                || (docType.GetRetentionType() == RetentionType.None) ^ (newRetentionType == RetentionType.None))
            {
                DocRetentionPeriodChangedByExternalSystem periodEntry = Audit.AuditEntry.NewEntry<DocRetentionPeriodChangedByExternalSystem>(session);
                periodEntry.DocType = docType;
                periodEntry.NewRetentionType = newRetentionType;
                periodEntry.NewRetentionPeriod = newRetentionPeriod;
                periodEntry.Save();
            }
        }

        /// <summary>
        /// Example: 30 Jan 2023 plus 5 days does not fit in January (35 &gt; 31), so it is
        /// rewritten as 34 days from 1 Jan. One pass removes January's 31, leaving 3, and the
        /// result is 4 Feb.
        /// </summary>
        private static void adjustForExpireDays(ref long year, ref long month, ref long day, long retentionDays)
        {
            if (retentionDays + day <= month_days[isLeapYear(year), month])
            {
                day += retentionDays;
                return;
            }

            // Counting from the 1st of the month lets the loop subtract whole month lengths.
            retentionDays += day - 1;
            day = 1;

            while (retentionDays >= month_days[isLeapYear(year), month])
            {
                incrementMonth(ref year, ref month, ref day, ref retentionDays);
            }

            day += retentionDays;
        }

        /// <summary>
        /// Subtracts the length of the month being left before moving on, and rolls December over
        /// to January of the next year.
        /// </summary>
        private static void incrementMonth(ref long year, ref long month, ref long day, ref long retentionDays)
        {
            retentionDays = retentionDays - month_days[isLeapYear(year), month];
            if (month == DECEMBER)
            {
                month = JANUARY;
                year += 1;
            }
            else
            {
                month += 1;
            }
        }

        /// <summary>
        /// Whole years are taken out first, the rest may wrap past December, and the day is then
        /// clamped to the new month's length. So 15 Nov 2023 plus 14 months is 15 Jan 2025, and 31
        /// Jan plus 1 month is the last day of February.
        /// </summary>
        private static void adjustForExpireMonths(ref long year, ref long month, ref long day, long retentionMonths)
        {
            while (retentionMonths >= MONTHS_IN_YEAR)
            {
                retentionMonths -= MONTHS_IN_YEAR;
                year++;
            }

            if (retentionMonths != 0)
            {
                if (retentionMonths + month > MONTHS_IN_YEAR)
                {
                    month = retentionMonths + month - MONTHS_IN_YEAR;
                    year++;
                }
                else
                    month += retentionMonths;
            }

            long days = month_days[isLeapYear(year), month];
            if (day > days)
            {
                day = days;
            }
        }

        private static void adjustForExpireYears(ref long year, ref long month, ref long day, long retentionYears)
        {
            // Only February needs checking because every other month has the same length each
            // year; 29 Feb 2024 plus 1 year becomes 28 Feb 2025.
            year += retentionYears;

            if (month == FEBRUARY)
            {
                // In case we land on a non-leap year, change the date to 
                // be the last day of February.
                long days = month_days[isLeapYear(year), month];
                if (day > days)
                {
                    day = days;
                }
            }
        }
        /// <summary>
        /// Moves the date back by retentionMonths and clamps the day. March minus 5 months wraps to
        /// October of the year before. March minus 3 months, where the count equals the month,
        /// lands on December of the year before.
        /// </summary>
        private static void adjustForRetentionMonths(ref long year, ref long month, ref long day, long retentionMonths)
        {
            while (retentionMonths >= MONTHS_IN_YEAR)
            {
                retentionMonths -= MONTHS_IN_YEAR;
                year--;
            }

            if (retentionMonths != 0)
            {
                if (retentionMonths == month)
                {
                    month = DECEMBER;
                    year--;
                }
                else if (retentionMonths < month)
                    month -= retentionMonths;
                else
                {
                    year--;
                    month = DECEMBER - (retentionMonths - month);
                }
            }

            long days = month_days[isLeapYear(year), month];
            if (day > days)
            {
                day = days;
            }
        }

        /// <summary>
        /// Moves the date back by retentionDays; when the count equals the day it lands on the last
        /// day of the previous month, so 5 Mar minus 5 days is 28 Feb in a non-leap year.
        /// </summary>
        private static void adjustForRetentionDays(ref long year, ref long month, ref long day, long retentionDays)
        {
            if (retentionDays < day)
            {
                day -= retentionDays;
                return;
            }

            if (day == retentionDays)
            {
                decrementMonth(ref year, ref month, ref day);
                return;
            }
            adjustDay(ref year, ref month, ref day, retentionDays);
            return;
        }

        /// <summary>
        /// After decrementMonth, day is the last day of the previous month, so the remainder is
        /// counted back from there. For 5 Mar 2023 minus 10, removing March's 5 days leaves 5, and
        /// 28 Feb minus 5 gives 23 Feb.
        /// </summary>
        private static void adjustDay(ref long year, ref long month, ref long day, long retentionDays)
        {
            retentionDays -= day;
            decrementMonth(ref year, ref month, ref day);

            while (retentionDays > month_days[isLeapYear(year), month])
            {
                retentionDays -= month_days[isLeapYear(year), month];
                decrementMonth(ref year, ref month, ref day);
            }

            // A remainder equal to the month's length would give day 0, so the date moves to the
            // last day of the month before instead; 5 Mar 2023 minus 33 days ends on 31 Jan.
            if (day == retentionDays)
            {
                decrementMonth(ref year, ref month, ref day);
            }
            else
                day -= retentionDays;
        }

        /// <summary>
        /// Steps back one month, wrapping January to December of the previous year, and sets day to
        /// that month's last day, which adjustDay relies on.
        /// </summary>
        private static void decrementMonth(ref long year, ref long month, ref long day)
        {
            if (month == JANUARY)
            {
                month = DECEMBER;
                year--;
            }
            else
                month--;

            day = month_days[isLeapYear(year), month];
        }

        /// <summary>
        /// Gregorian rule: divisible by 4 but not by 100 unless also by 400. It returns 1 or 0 so
        /// it can index month_days.
        /// </summary>
        private static long isLeapYear(long nYear)
        {
            return ((nYear % 4 == 0) && ((nYear % 100 != 0) || (nYear % 400 == 0)) ? 1 : 0);
        }

    }
}
