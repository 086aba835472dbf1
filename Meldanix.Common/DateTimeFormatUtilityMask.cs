/*
 * Turns a ParseFieldDateFormat flag set and a separator character code into a .NET custom date
 * pattern. The month, day and year parts are each chosen from their own flags. One layout flag
 * then sets their order and whether the separator is used. The first layout found wins, tested in
 * the order COMMA, MMDDYY, DDMMYY, YYMMDD.
 */
using System;

namespace Meldanix.Common
{
    public static partial class DateTimeFormatUtility
    {
        /// <summary>
        /// Provides a method for converting a date format string from the database into a DateTime format string,
        /// using the current culture info.  This should NOT be used at any time when needing to know which
        /// delimiter is being used since it can handle just about any delimiter.
        /// </summary>
        public static String GetDateFormatStringFromMask(ParseFieldDateFormat format, long separator)
        {
            // UNKNOWN_DATE_FORMAT skips all flag tests and returns an empty pattern instead of
            // throwing.
            if (format != ParseFieldDateFormat.UNKNOWN_DATE_FORMAT)
            {
                String monthPart = "M";
                // LETTER is tested before MONTH and MONTH before FULLMONTH, so when several are
                // set the earlier one decides; with none set the month stays unpadded "M".
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.LETTER))
                {
                    monthPart = "MMM";
                }
                else if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.MONTH))
                {
                    monthPart = "MM";
                }
                else if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.FULLMONTH))
                {
                    monthPart = "MMMM";
                }

                String dayPart = "d";
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.DAY))
                {
                    dayPart = "dd";
                }

                String yearPart = "yy";
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.CENTURY))
                {
                    yearPart = "yyyy";
                }

                // A zero separator code means no separator, so the parts are joined directly:
                // MMDDYY with MONTH, DAY and CENTURY gives "MMddyyyy", while a '-' separator gives
                // "MM-dd-yyyy".
                String sepString = ((char) separator) == '\0' ? String.Empty : Convert.ToString((char) separator);
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.COMMA))
                {
                    // The comma layout ignores the separator and always puts the month first, so
                    // LETTER, DAY and CENTURY give "MMM dd, yyyy".
                    return monthPart + " " + dayPart + ", " + yearPart;
                }
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.MMDDYY))
                {
                    if (!String.IsNullOrEmpty(sepString))
                    {
                        return monthPart + sepString + dayPart + sepString + yearPart;
                    }
                    return monthPart + dayPart + yearPart;
                }
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.DDMMYY))
                {
                    if (!String.IsNullOrEmpty(sepString))
                    {
                        return dayPart + sepString + monthPart + sepString + yearPart;
                    }
                    return dayPart + monthPart + yearPart;
                }
                if (FlagUtility.IsFlagSet(format, ParseFieldDateFormat.YYMMDD))
                {
                    if (!String.IsNullOrEmpty(sepString))
                    {
                        return yearPart + sepString + monthPart + sepString + dayPart;
                    }
                    return yearPart + monthPart + dayPart;
                }
                // A known format with no layout flag set has no part order, so it is rejected.
                throw new InvalidOperationException(format.ToString() + " is not a valid Core DateFormatString.");
            }
            return String.Empty;
        }
    }
}
