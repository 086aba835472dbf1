using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common.ExtensionMethods;

namespace Meldanix.Common
{
    public static partial class DateTimeFormatUtility
    {

        /// <summary>
        /// Both arrays are indexed by the numeric DateTimeFormat value, so position i in each must
        /// describe the same format. Adding, removing or reordering an entry in one without the
        /// other remaps every later format.
        /// </summary>
        private static readonly String[] _dateFormatStrings = new [] {
            "yyyy-MM-dd",   //Value in the ValueAsDateTime column of the database for date "2006-08-21 08:30:02"
            "HH:mm:ss",   //Value in the ValueAsNumeric column of the database for date "2006-08-21 08:30:02"
            "yyyy-MM-dd HH:mm:ss",    //Value in the ValueAsDateTime and ValueAsNumeric column of the database for date "2006-08-21 08:30:02"
            "M-d-yyyy",
            "M-d-yyyy hh:mm:ss tt",
            "M-d-yyyy HH:mm:ss",
            "M/d/yyyy",
            "M/d/yyyy hh:mm:ss tt",
            "M/d/yyyy HH:mm:ss",
            "MM-dd-yyyy",
            "MM-dd-yyyy hh:mm:ss tt",
            "M/d/yy hh:mm:ss tt",
            "dddd, MMMM d, yyyy",   //Long text like 10/25/06 would be "dddd, MMMM dd, yyyy"
            //Format from the control panel in a specified culture.
            "d",
            "G",
            "hh:mm:ss tt",
            "T",
            "yyyy/MM/dd",
            "yyyyMMdd",
            "MM/dd/yyyy",
            "MM/dd/yyyy hh:mm:ss tt",
            "yyyyMMdd HHmmss",
            "HHmmss",
            "yyyyMMddHHmm",
            "dd/MM/yyyy HH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-dd-HH-mm-ss",
            "ddMMMyy",
            "MMddyy"
        };

       /// <summary>
       /// Product format codes, parallel to _dateFormatStrings. GetDateFormatString(String) turns
       /// each into its counterpart, e.g. "%m/%d/%2y %h:%M:%S %p" becomes "M/d/yy hh:mm:ss tt".
       /// </summary>
       private static readonly string[] _coreFormatStrings = new [] {
                                    "%y-%2m-%2d",
                                    "%H:%M:%S",
                                    "%y-%2m-%2d %H:%M:%S",
                                    "%m-%d-%y",
                                    "%m-%d-%y %h:%M:%S %p",
                                    "%m-%d-%y %H:%M:%S",
                                    "%m/%d/%y",
                                    "%m/%d/%y %h:%M:%S %p",
                                    "%m/%d/%y %H:%M:%S",
                                    "%2m-%2d-%y",
                                    "%2m-%2d-%y %h:%M:%S %p",
                                    "%m/%d/%2y %h:%M:%S %p",
                                    "%A, %B %d, %y",
                                    "SYSTEMDATE",
                                    "SYSTEMDATETIME", "%h:%M:%S %p", "SYSTEMTIME",
                                    "%y/%2m/%2d",
                                    "%y%2m%2d",
                                    "%2m/%2d/%y",
                                    "%2m/%2d/%y %h:%M:%S %p",
                                    "%y%2m%2d %h%M%S",
                                    "%h%M%S",
                                    "%y%2m%2d%h%M",
                                    "%2d/%2m/%y %H:%M:%S",
                                    "%y-%2m-%2dT%H:%M:%S",
                                    "%y-%2m-%2d-%H-%M-%S",
                                    "%2d%b%2y",
                                    "%2m%2d%2y",
                                   };

        public static String GetCoreFormatString(DateTimeFormat format)
        {
            // No range check: a value with no entry in the array throws IndexOutOfRangeException.
            return _coreFormatStrings[(long)format];
        }

        public static DateTimeFormat GetDateFormat(String coreFormatString)
        {
            for (int formatIndex = 0; formatIndex < _coreFormatStrings.Length; formatIndex++)
            {
                // Ordinal and case-sensitive, so "systemdate" finds no match here even though
                // GetDateFormatString(String) accepts it in any case.
                if (string.Compare(_coreFormatStrings[formatIndex] , coreFormatString, StringComparison.Ordinal) == 0)
                {
                    return (DateTimeFormat)formatIndex;
                }
            }

            throw new InvalidOperationException(coreFormatString + " is not a valid Core DateFormatString.");
        }

        /// <summary>
        /// Like GetDateFormat(), but returns DateTimeFormat.UnknownDateTimeFormat if no match was found
        /// instead of returning null or throwing an exception.
        /// </summary>
        /// <returns>DateTimeFormat.UnknownDateTimeFormat if a match isn't found. Otherwise, a DateTimeFormat value.</returns>
        public static DateTimeFormat GetDateFormatNoException(String coreFormatString)
        {
            for (int formatIndex = 0; formatIndex < _coreFormatStrings.Length; formatIndex++)
            {
                if (string.Compare(_coreFormatStrings[formatIndex], coreFormatString, StringComparison.Ordinal) == 0)
                {
                    return (DateTimeFormat)formatIndex;
                }
            }

            return DateTimeFormat.UnknownDateTimeFormat;
        }

        /// <summary>
        /// Maps the Core Date Formats to .NET's DateTime Formats using the current culture.
        /// NOTE: This method does not take in to account any of the localization settings, therefore if the
        /// current thread's culture info has been set (Thread.CurrentCulture), this method will not take it in to account.
        /// To translate a Core Date Format string given a particular CultureInfo, use an overload of this method that
        /// accepts a CultureInfo as a parameter.
        /// </summary>
        /// <param name="coreFormatString">The Core Date Format</param>
        /// <returns>The corresponding .NET date format string</returns>
        public static String GetDateFormatString(String coreFormatString)
        {
            StringBuilder dateFormat = new StringBuilder(30);

            // The SYSTEM keywords become .NET standard specifiers, so the culture used when
            // formatting decides the actual pattern. A null argument throws NullReferenceException
            // here.
            if (coreFormatString.Equals("SYSTEMDATE", StringComparison.OrdinalIgnoreCase))
            {
                return "d";
            }

            if (coreFormatString.Equals("SYSTEMDATETIME", StringComparison.OrdinalIgnoreCase))
            {
                return "G";
            }

            if (coreFormatString.Equals("SYSTEMTIME", StringComparison.OrdinalIgnoreCase))
            {
                return "T";
            }

            using (StringReader reader = new StringReader(coreFormatString))
            {
                for (int read = reader.Read(); read != -1; read = reader.Read())
                {
                    // '%' starts a token. Every other character is copied unescaped, so a letter
                    // .NET treats as a specifier keeps that meaning in the result.
                    if (read == '%')
                    {
                        // A trailing '%' reads -1 and lands in the default case, which throws.
                        read = reader.Read();
                        switch (read)
                        {
                            case 'H':
                                dateFormat.Append("HH");
                                break;
                            case 'h':
                                dateFormat.Append("hh");
                                break;
                            // Case matters: %M is minutes ("mm") while %m is month ("M"). Swapping
                            // them swaps month and minutes in the output.
                            case 'M':
                                dateFormat.Append("mm");
                                break;
                            case 'S':
                            case 's':
                                dateFormat.Append("ss");
                                break;
                            case 'P':
                            case 'p':
                                dateFormat.Append("tt");
                                break;
                            case 'm':
                                dateFormat.Append("M");
                                break;
                            case 'D':
                            case 'd':
                                dateFormat.Append("d");
                                break;
                            case 'Y':
                            case 'y':
                                // %y gives a four-digit year; only the %2y form gives two digits.
                                dateFormat.Append("yyyy");
                                break;
                            // The "2" prefix selects the two-digit form and is valid only before
                            // m, d/D or y/Y.
                            case '2':
                                read = reader.Read();
                                switch(read)
                                {
                                    case 'm':
                                        dateFormat.Append("MM");
                                        break;
                                    case 'D':
                                    case 'd':
                                        dateFormat.Append("dd");
                                        break;
                                    case 'Y':
                                    case 'y':
                                        dateFormat.Append("yy");
                                        break;
                                    default:
                                        throw new InvalidOperationException(String.Format("Invalid format specified {0}", coreFormatString));
                                }
                                break;
                            case 'b':
                                dateFormat.Append("MMM");
                                break;
                            case 'B':
                                dateFormat.Append("MMMM");
                                break;
                            case 'A':
                            case 'a':
                                dateFormat.Append("dddd");
                                break;
                            default:
                                throw new InvalidOperationException(String.Format("Invalid format specified {0}", coreFormatString));
                        }
                    }
                    else
                    {
                        char ch;
                        ch = (char)read;
                        dateFormat.Append(ch.ToString());
                    }
                }
                return dateFormat.ToString();
            }
        }

        public static String GetDateFormatString(DateTimeFormat format)
        {
            return GetDateFormatStringCore(CultureInfo.CurrentCulture, format);
        }

        public static String GetDateFormatStringForTheInvariantCulture(this DateTimeFormat format)
        {
            return GetDateFormatStringCore(CultureInfo.InvariantCulture, format);
        }

        private static String GetDateFormatStringCore(CultureInfo culture, DateTimeFormat format)
        {
            // A null culture falls back to the invariant culture.
            culture = culture != null ? culture : CultureInfo.InvariantCulture;
            switch (format)
            {
                // The system formats are read from the culture rather than the array.
                // SystemDateTime joins short date and long time, e.g. "M/d/yyyy h:mm:ss tt" for
                // en-US.
                case DateTimeFormat.SystemDate:
                    return culture.DateTimeFormat.ShortDatePattern;
                case DateTimeFormat.SystemDateTime:
                    return culture.DateTimeFormat.ShortDatePattern + " " + culture.DateTimeFormat.LongTimePattern;
                case DateTimeFormat.SystemTime:
                    return culture.DateTimeFormat.LongTimePattern;
                // These two have no core format string, so they stand after the array.
                case DateTimeFormat.TimeSpaceShortNoSeconds:
                    return culture.DateTimeFormat.ShortTimePattern;
                case DateTimeFormat.YearMonthDayWithHourAndMillisecondIndependentOfKind:
                    return "yyyyMMddHHmmssfff";
                case DateTimeFormat.MonthYear:
                    return culture.DateTimeFormat.YearMonthPattern;
                case DateTimeFormat.LocalMediumDate:
                    return "MMM d, yyyy";
                default:
                    // In these custom patterns "/" and ":" are the culture's date and time
                    // separators, so "M/d/yyyy" prints dots under a culture whose separator is
                    // ".".
                    return _dateFormatStrings[(long)format];
            }
        }

        public static String ToString(DateTime? dateTime, DateTimeFormat format)
        {
            // A null date gives an empty string rather than throwing.
            if (dateTime == null)
            {
                return String.Empty;
            }
            return ToString(dateTime.Value, format);
        }

        public static String ToString(CultureInfo culture, DateTime dateTime, DateTimeFormat format)
        {
            culture = culture != null ? culture : CultureInfo.InvariantCulture;
            return dateTime.ToString(GetDateFormatStringCore(culture, format), culture);
        }

        /// <summary>The extension form of ToString(culture, dateTime, format).</summary>
        public static String ToStringAsDateTimeFormat(this DateTime dateTime, CultureInfo culture, DateTimeFormat format)
        {
            return ToString(culture, dateTime, format);
        }

        public static String ToString(this DateTime dateTime, DateTimeFormat format)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            return dateTime.ToString(GetDateFormatStringCore(culture, format), culture);
        }

        public static String ToStringInvariant(this DateTime dateTime, DateTimeFormat format)
        {
            return ToString(CultureInfo.InvariantCulture, dateTime, format);
        }

        public static String ToStringCurrentCulture(DateTime dateTime, DateTimeFormat format)
        {
            return ToString(CultureInfo.CurrentCulture, dateTime, format);
        }

        /// <summary>
        /// Returns the string representation of a <see cref="DateTime"/>, using the current thread's current culture,
        /// and swallows exceptions by basing it's return value off the thread's current culture's min and max supported dates.
        /// 
        /// If dtValue is not within the current thread's current culture's min and max supported dates, <see cref="String"/>.Empty
        /// will be returned.
        /// </summary>
        /// <param name="dtValue">The <see cref="DateTime"/> being converted</param>
        /// <returns>The resulting <see cref="String"/>, or <see cref="String"/>.Empty</returns>
        public static String ToSafeString(this DateTime dtValue)
        {
            DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
            // Dates outside the current calendar's supported range make ToString throw, so they
            // are turned into an empty string instead.
            return dtValue >= dateTimeFormat.Calendar.MinSupportedDateTime && dtValue <= dateTimeFormat.Calendar.MaxSupportedDateTime
                       ? dtValue.ToString()
                       : String.Empty;
        }

        /// <summary>
        /// Returns the string representation of a <see cref="DateTime"/>, using the current thread's current culture and 
        /// the given format string, and swallows exceptions by basing it's return value off the thread's current culture's 
        /// min and max supported dates.
        /// 
        /// If dtValue is not within the current thread's current culture's min and max supported dates, <see cref="String"/>.Empty
        /// will be returned.
        /// </summary>
        /// <param name="dtValue">The <see cref="DateTime"/> being converted</param>
        /// <param name="format">The standard or custom date and time format string</param>
        /// <returns>The resulting <see cref="String"/>, or <see cref="String"/>.Empty</returns>
        public static String ToSafeString(this DateTime dtValue, String format)
        {
            DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
            // A null or empty format falls back to the default ToString output.
            var returnValue = dtValue >= dateTimeFormat.Calendar.MinSupportedDateTime && dtValue <= dateTimeFormat.Calendar.MaxSupportedDateTime
                       ? String.IsNullOrEmpty(format) ? dtValue.ToString() : dtValue.ToString(format)
                       : String.Empty;
            return returnValue;
        }

        /// <summary>
        /// Returns the short date string representation of a <see cref="DateTime"/>, using the current thread's current culture,
        /// and swallows exceptions by basing it's return value off the thread's current culture's min and max supported dates.
        /// 
        /// If dtValue is not within the current thread's current culture's min and max supported dates, <see cref="String"/>.Empty
        /// will be returned.
        /// </summary>
        /// <param name="dtValue">The <see cref="DateTime"/> being converted</param>
        /// <returns>The resulting <see cref="String"/>, or <see cref="String"/>.Empty</returns>
        public static String ToSafeShortDateString(this DateTime dtValue)
        {
            DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.CurrentInfo;
            return dtValue >= dateTimeFormat.Calendar.MinSupportedDateTime && dtValue <= dateTimeFormat.Calendar.MaxSupportedDateTime
                       ? dtValue.ToShortDateString()
                       : String.Empty;
        }

        public static bool TryParseDateFormat(CultureInfo culture, String dateTimeString, DateTimeFormat currentFormat, out DateTime dateTime)
        {
            culture = culture != null ? culture : CultureInfo.InvariantCulture;
            // DateTimeStyles.None with an exact pattern rejects leading or trailing whitespace.
            // Parsing uses the same pattern ToString would produce, so formatted output parses
            // back.
            return DateTime.TryParseExact(dateTimeString, GetDateFormatStringCore(culture, currentFormat), culture, DateTimeStyles.None, out dateTime);
        }

        public static bool TryParseDateFormatUsingTheOnBaseCurrentCulture(String dateTimeString, DateTimeFormat currentFormat, out DateTime dateTime)
        {
            return TryParseDateFormat(CultureInfo.CurrentCulture, dateTimeString, currentFormat, out dateTime);
        }

        /// <summary>
        /// Converts a date time string from a currentFormat into the destinationFormat using the current culture
        /// </summary>
        /// <returns>true if the conversion completed successfully; false otherwise</returns>
        public static bool TryConvertDateFormat(String dateTimeString, DateTimeFormat currentFormat, DateTimeFormat destinationFormat, out String newString)
        {
            var culture = CultureInfo.CurrentCulture;
            DateTime newDateTime;
            // Parsing and reformatting use the same culture, so month names and separators read in
            // are written with the same conventions.
            bool conversionSucceeded = TryParseDateFormat(culture, dateTimeString, currentFormat, out newDateTime);
            if (!conversionSucceeded)
            {
                newString = null;
                return false;
            }

            // newString is null only on the failure path.
            newString = newDateTime.ToString(GetDateFormatStringCore(culture, destinationFormat), culture);
            return true;
        }

        /// <summary>
        /// This returns a time that is the last time value to most likely be encountered in a given day.
        /// Based off on what all our SQL Server providers do when converting the date time to a string
        /// to be passed into the database.
        /// </summary>
        /// <returns>The given date time value with the end of day time</returns>
        public static DateTime ToEndOfDay(this DateTime dtValue)
        {
            // 23:59:59.997 is the last value SQL Server datetime keeps in the same day, since it
            // stores time in 1/300 s steps; .998 or .999 rounds to the next midnight.
            return dtValue.Date.Add(_endOfDayTime);
        }
        private static readonly TimeSpan _endOfDayTime = new TimeSpan(0, 23, 59, 59, 997);

        /// <summary>
        /// Western digits indexed by value, paired by index with NativeDigits.
        /// </summary>
        private static readonly String[] _digitArray = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        /// <summary>
        /// Converts an autoname string to use the current UI culture if RTL
        /// </summary>
        /// <param name="autoname">The string containing autoname info and needing localization</param>
        public static String FormatDateInAutoNameString(String autoname)
        {
            var culture = CultureInfo.CurrentCulture;
            if (culture.TextInfo.IsRightToLeft)
            {
                StringBuilder bldrAutoName = new StringBuilder(autoname);
                for (int idx = 0; idx < _digitArray.Length; idx++)
                {
                    // NativeDigits holds ten entries, 0 through 9, so index idx pairs each native
                    // digit with its Western form.
                    bldrAutoName.Replace(culture.NumberFormat.NativeDigits[idx], _digitArray[idx]);
                }
                autoname = bldrAutoName.ToString();

                String dateSeperator = culture.DateTimeFormat.DateSeparator;
                // Search for date format [numeric][seperator][numeric][seperator][numeric]
                var reg = new Regex(@"\d{1,2}" + Regex.Escape(dateSeperator) + @"\d{1,2}" + Regex.Escape(dateSeperator) + @"\d{2}");
                var matchList = reg.Matches(autoname);
                foreach (Match match in matchList)
                {
                    var matchDate = match.Value;
                    var reverseDate = String.Empty;
                    var dateParts = matchDate.Split(dateSeperator[0]);
                    // Reverses the part order, e.g. "30/8/13" becomes "13/8/30".
                    reverseDate = dateParts[2] + dateSeperator + dateParts[1] + dateSeperator + dateParts[0];
                    // Replace swaps every occurrence of the matched text, not only the one at this
                    // match position.
                    autoname = autoname.Replace(matchDate, reverseDate);
                }
            }
            // Runs for every culture, after any reordering above.
            return PerformDigitSubstitution(autoname);
        }

        /// <summary>
        /// Substitutes digits within a string based on the current UI culture
        /// </summary>
        /// <param name="dateTimeString">The string containing any LTR characters needed to be substituted</param>
        public static String GetRTLDateTimeDisplayString(String dateTimeString)
        {
            var currentCulture = CultureInfo.CurrentCulture;
            if (currentCulture.TextInfo.IsRightToLeft)
            {
                // Throws FormatException if the text does not parse under the current culture;
                // non-RTL cultures never parse it.
                var dt = DateTime.Parse(dateTimeString, currentCulture.DateTimeFormat);
                var shortDateSpan = String.Format("<span>{0}</span>",
                                             AddRTLUnicodeMarkers(PerformDigitSubstitution(dt.ToShortDateString())));
                var longTimeSpan = String.Format("<span dir='ltr'>{0}</span>",
                                                 PerformDigitSubstitution(dt.ToLongTimeString()));
                dateTimeString = String.Format("{0} {1}", shortDateSpan, longTimeSpan);
            }

            return dateTimeString;
        }

        /// <summary>
        /// Substitutes digits within a time string based on the current UI culture and adds span elements alowing
        /// the time to display HH:MM:SS in that order on RTL browsers
        /// </summary>
        /// <param name="time">The string containing any LTR characters needed to be substituted</param>
        public static String GetRTLTimeString(String time)
        {
            if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
            {
                time = String.Format("<span dir='ltr'>{0}</span>", PerformDigitSubstitution(time));
            }

            return time;
        }

        // This method will add RTL unicode markers to individual segments of a date with string of
        // potentially mixed culture.
        // For example, avoid incorrect pattern of Date created with CreateDate($f8/30/13$) converted to 
        // Date created with CreateDate($8/30/13f$) in Arabic UI, since new browsers reorder text
        // from rigth to left in RTL even if its inside the span with dir='ltr' attribute.
        public static String AddRTLUnicodeMarkers(String inputStr, bool useHtmlEncodedMarkers = true)
        {
            var culture = CultureInfo.CurrentCulture;
            if (culture.TextInfo.IsRightToLeft)
            {
                // Both are the right-to-left mark: 8207 is decimal for 0x200F.
                var marker = useHtmlEncodedMarkers ? "&#8207;" : "\u200F";
                StringBuilder strbldr = new StringBuilder();
                strbldr.Append(inputStr);
                inputStr = strbldr.Replace("/", "/" + marker).Replace(" - ", " - " + marker).Replace("(", "(" + marker).Replace(")", ")" + marker).ToString();
            }
            return inputStr;
        }

        /// <summary>
        /// Substitutes digits within a string based on the current UI culture
        /// </summary>
        /// <param name="inputStr">The string containing any LTR characters needed to be substituted</param>
        public static String PerformDigitSubstitution(String inputStr)
        {
            return inputStr.PerformDigitSubstitution();
        }

        /// <summary>
        /// Substitutes digits within a string containing localized digits into Western Arabic 
        /// numbers and removes unicode markers if needed
        /// </summary>
        /// <param name="inputStr">The string containing any localized characters</param>
        public static String ConvertToInvariantDigits(String inputStr)
        {
            var culture = CultureInfo.CurrentCulture;
            // Only Arabic cultures, not every RTL culture, get conversion here.
            if (culture.TwoLetterISOLanguageName.Equals("ar"))
            {
                var arabicDigitArray = culture.NumberFormat.NativeDigits;
                
                StringBuilder bldrInputReversed = new StringBuilder(inputStr);
                for (int idx = 0; idx < _digitArray.Length; idx++)
                {
                    bldrInputReversed.Replace(arabicDigitArray[idx], _digitArray[idx]);            
                }
                // Removes only the raw U+200F character. The HTML entity form from
                // AddRTLUnicodeMarkers is left in place.
                inputStr = bldrInputReversed.ToString().Replace("\u200F", String.Empty);
            }
            
            return inputStr;
        }
    }
}
