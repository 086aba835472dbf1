using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Common;
using Meldanix.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace Meldanix.Controls.Web.Calendar
{
    /// <summary>
    /// A Control that provides a graphical interface for
    /// viewing dates and selecting single date values.
    /// </summary>
    public class Calendar : MeldanixControl
    {
        private bool? _localized;
        private static string _stylesheetLink;

        /// <summary>
        /// Gets a value indicating whether the calendar control should be localized.
        /// </summary>
        private bool LocalizedCalendar
        {
            get
            {
                if (!_localized.HasValue)
                {
                    // Only Arabic-language cultures get the localized client calendar. The result
                    // is cached for this instance, so it reflects the culture current on first
                    // access.
                    _localized = CultureInfo.CurrentCulture.TwoLetterISOLanguageName.Equals("ar");
                }
                return _localized.Value;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Adds the stylesheet link as a child literal on every PreRender. It is built once in
            // the static constructor and shared by all instances.
            registerStyles();

            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.CreatePopup.js");
            // The script chosen here must match the constructor that getInitializeCalendarScript
            // emits. Both branch on the same LocalizedCalendar value.
            Page.ClientScript.RegisterClientScriptResource(GetType(), LocalizedCalendar ? "Meldanix.Controls.Web.Calendar.LocalizedCalendar.js" : "Meldanix.Controls.Web.Calendar.Calendar.js");
            // Registered under the fixed key "Calendar" for this type, so several calendars on one
            // page emit the initialization block once.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "Calendar", getInitializeCalendarScript(), true);
        }

        private void registerStyles()
        {
            Controls.Add(new LiteralControl(_stylesheetLink));
        }

        /// <summary>
        /// Writes out the calendar client object initialization call.
        /// </summary>
        /// <returns>String containing the Calendar object instantiation.</returns>
        private string getInitializeCalendarScript()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (LocalizedCalendar)
                {
                    // The localized client object takes the whole month model as JSON: grid,
                    // neighbouring months, names and native digits.
                    sb.AppendFormat("var Calendar = new OBLocalizedCalendar({0});", CalendarInfo()).AppendLine();
                }
                else
                {
                    // The twelve month names go into a single quoted, comma-separated string. Each
                    // is escaped for JavaScript and HTML because it is embedded in a script
                    // literal.
                    sb.AppendFormat("var Calendar = new OBCalendar(\"{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}\",",
                        MeldanixControl.Localize("STR_RC_JANUARY", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_FEBRUARY", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_MARCH", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_APRIL", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_MAY", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_JUNE", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_JULY", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_AUGUST", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_SEPTEMBER", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_OCTOBER", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_NOVEMBER", EscapeType.JavaScriptAndHtml),
                        MeldanixControl.Localize("STR_RC_DECEMBER", EscapeType.JavaScriptAndHtml)).AppendLine();
                    sb.AppendFormat("\"{0}\");", MeldanixControl.Localize("STR_RC_YEAR", EscapeType.JavaScriptAndHtml)).AppendLine();
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return sb.ToString();
        }

        #region Public Methods

        /// <summary>
        /// Method to vary a GetInitializeCalendarScript that doesn't use
        /// the VAR prefix.  This is used with the StatusViewScripter.
        /// </summary>
        /// <returns></returns>
        public string GetStatusViewInitializeScript()
        {
            return getInitializeCalendarScript().Replace("var", "");
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Runs once per application domain, so the stylesheet URL is fixed for the process
        /// lifetime and shared by every calendar.
        /// </summary>
        static Calendar()
        {
            _stylesheetLink = string.Empty;

            //if there is an OEM Specific CSS file - use it instead
            string url = MeldanixBasePage.tryGetOEMCssFile("CalendarControl.css");
            if (StringUtils.IsNullOrEmpty(url))
            {
                // This throwaway Page exists only to reach a ClientScriptManager for building the
                // embedded resource URL, since no request page is available here.
                Page page = new Page();
                url = page.ClientScript.GetWebResourceUrl(typeof(Calendar), "Meldanix.Controls.Web.Calendar.Styles.CalendarControl.css");
            }
            _stylesheetLink = string.Format("<link rel='stylesheet' href='{0}' />", url);
        }

        /// <summary>
        /// The year, month and day are in the current culture's calendar, not necessarily
        /// Gregorian.
        /// </summary>
        internal static string CalendarInfo(int year, int month, int day)
        {
            LocalizedCalendar calendar = new LocalizedCalendar(year, month, day);
            return calendar.Json;
        }

        internal static string CalendarInfo()
        {
            LocalizedCalendar calendar = new LocalizedCalendar();
            return calendar.Json;
        }

        /// <summary>
        /// Convert the localized date from the viewer/client into an invariant format
        /// </summary>
        public static string NormalizeDate(string LocaleDate)
        {
            string newDate = string.Empty;
            try
            {
                if (LocaleDate.Contains("/\u200F"))
                {
                    LocaleDate = LocaleDate.Replace("/\u200F", "/");
                }
                // The output is always en-US short date form, e.g. "3/26/2009". Any parse failure
                // yields an empty string.
                newDate = DateTime.Parse(DateTimeFormatUtility.ConvertToInvariantDigits(LocaleDate), CultureInfo.CurrentCulture, DateTimeStyles.None)
                    .ToString("d", new CultureInfo("en-US"));
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return newDate;
        }

        /// <summary>
        /// Verify that the selected Fromdate is less than the selected Todate
        /// </summary>
        /// <param name="fromDate">localized Date</param>
        /// <param name="toDate">localized Date</param>
        /// <returns>True if the Fromdate is less than the Todate, False otherwise</returns>
        internal static bool ValidateDateRange(string fromDate, string toDate)
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            bool isvalid = false;

            try
            {
                // Right-to-left marks are removed before the digit conversion, and both steps run
                // before parsing with the current culture's format.
                string fDate = DateTimeFormatUtility.ConvertToInvariantDigits(fromDate.Replace("/\u200F", "/"));
                string tDate = DateTimeFormatUtility.ConvertToInvariantDigits(toDate.Replace("/\u200F", "/"));

                DateTime fDt = DateTime.Parse(fDate, currentCulture.DateTimeFormat, DateTimeStyles.None);
                DateTime tDt = DateTime.Parse(tDate, currentCulture.DateTimeFormat, DateTimeStyles.None);
                // The comparison is strict, so equal dates are reported invalid. A parse failure
                // on either date also gives false.
                if (fDt < tDt) isvalid = true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return isvalid;
        }

        /// <summary>
        /// Validate that the localized date is valid
        /// Returns the invariant date string that should be used on the server and
        /// The localized date string that should be used on the client
        /// </summary>
        /// <param name="date">localized Date</param>
        /// <returns>If valid, returns a localized date, otherwise returns an empty string</returns>
        internal static string ValidateDate(string date)
        {
            string returnString = string.Empty;
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            try
            {
                if (date.Contains("/\u200F"))
                {
                    date = date.Replace("/\u200F", "/");
                }
                // Digits are converted before parsing, so input typed with native digits can be
                // parsed.
                DateTime dt = DateTime.Parse(DateTimeFormatUtility.ConvertToInvariantDigits(date),
                    currentCulture.DateTimeFormat, DateTimeStyles.None);

                // The result is "<short date>_DT_<full date and time>", e.g.
                // "3/26/2009_DT_3/26/2009 12:00:00 AM" under en-US. Both halves use substituted
                // digits.
                returnString = DateTimeFormatUtility.PerformDigitSubstitution(dt.ToShortDateString()) + "_DT_" + DateTimeFormatUtility.PerformDigitSubstitution(dt.ToString());
                // In right-to-left cultures the mark is appended after every date separator in
                // both halves. NormalizeDate and the validators strip it again on the way back.
                if (currentCulture.TextInfo.IsRightToLeft)
                {
                    returnString = returnString.Replace(currentCulture.DateTimeFormat.DateSeparator,
                        currentCulture.DateTimeFormat.DateSeparator + "\u200F");
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                // Failures return "_error_" followed by the exception message, so the client can
                // tell them apart from a date.
                returnString = String.Format("_error_{0}", ex.Message);
            }
            return returnString;
        }
        #endregion Static Methods
    }

    /// <summary>
    /// Contains values and methods used to populate a Calendar object
    /// </summary>
    public class LocalizedCalendar
    {
        #region Private Fields

        /// <summary>
        /// Month, year and day values below are all expressed in LocaleCalendar's terms, which may
        /// be a non-Gregorian calendar.
        /// </summary>
        private DateTime _today;
        private DateTime _currentDate;
        private CultureInfo CurrentCulture;
        private DateTimeFormatInfo DateFormat;
        private System.Globalization.Calendar LocaleCalendar;
        private string DateSeparator;

        private int _currentMonth;
        private int _currentYear;
        private int _currentDaysInMonth;

        private Hashtable today;
        private Hashtable currentMonth;
        private Hashtable previousMonth;
        private Hashtable nextMonth;

        private string[,] _calendarDays;

        #endregion

        #region Private Properties And Symbol Conversion
        /// <summary>
        /// Get or set the CurrentDate value (as DateTime object).
        /// Other objects can come from here.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        private DateTime CurrentDate
        {
            get { return _currentDate; }
            // Setting this recomputes the month, year and days-in-month from LocaleCalendar.
            // LocaleCalendar must therefore be assigned (initialize) before the first set.
            set
            {
                _currentDate = value;
                _currentMonth = LocaleCalendar.GetMonth(_currentDate);
                _currentYear = LocaleCalendar.GetYear(_currentDate);
                _currentDaysInMonth = LocaleCalendar.GetDaysInMonth(_currentYear, _currentMonth);
            }
        }

        private string ShortDateFormat
        {
            get; set;
        }

        private DayOfWeek FirstDayOfWeek
        {
            get; set;
        }

        private string[] DaysOfWeek
        {
            get; set;
        }

        public string[] MonthNames
        {
            get; set;
        }

        /// <summary>
        /// Built lazily on first access and then cached.
        /// </summary>
        public Hashtable Today
        {
            get
            {
                if (today == null)
                {
                    setToday();
                }
                return today;
            }
        }

        /// <summary>
        /// Returns the current month information.  Sets the data table
        /// if necessary
        /// </summary>
        private Hashtable CurrentMonth
        {
            get
            {
                if (currentMonth == null)
                {
                    setCurrentMonth();
                }
                return currentMonth;
            }
        }

        /// <summary>
        /// Returns the previous month information.  Sets the current month
        /// if it has not been initialized
        /// </summary>
        private Hashtable PreviousMonth
        {
            get
            {
                if (previousMonth == null)
                {
                    setPreviousMonth();
                }
                return previousMonth;
            }
        }

        /// <summary>
        /// Returns the next month information.  Sets the current month if
        /// it has not been initialized
        /// </summary>
        private Hashtable NextMonth
        {
            get
            {
                if (nextMonth == null)
                {
                    setNextMonth();
                }
                return nextMonth;
            }
        }

        /// <summary>
        /// Returns the current month value
        /// ex.  March 2009
        /// </summary>
        private string MonthHeading
        {
            get
            {
                // _currentMonth is 1-based, so month 3 reads MonthNames[2]. The year digits are
                // substituted for display.
                return string.Format("{0} {1}", MonthNames[_currentMonth - 1],
                    DateTimeFormatUtility.PerformDigitSubstitution(_currentYear.ToString()));
            }
        }

        /// <summary>
        /// Returns a groomed array of calendar days
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        private string[,] CalendarDays
        {
            get
            {
                if (_calendarDays == null)
                {
                    getCalendarDays();
                }
                return _calendarDays;
            }
        }

        /// <summary>
        /// Returns a Json object containing all of the calendar information.
        /// </summary>
        public string Json
        {
            get
            {
                // The property order matters. CalendarDays writes "visible_days" directly into the
                // previousMonth table, so PreviousMonth must be built before it or the field is
                // still null. Caching CalendarDays also stops a second call from adding that key
                // twice.
                CalendarInfo calInfo = new CalendarInfo();
                calInfo.CurrentMonth = CurrentMonth;
                calInfo.PreviousMonth = PreviousMonth;
                calInfo.NextMonth = NextMonth;
                calInfo.Today = Today;
                calInfo.CalendarName = this.LocaleCalendar.GetType().Name;
                calInfo.ShortDateFormat = this.ShortDateFormat;
                calInfo.DateSeparator = this.DateSeparator;
                calInfo.LocalizedNumbers = LocalizedNumbers();
                calInfo.Calendar = CalendarDays;
                calInfo.MonthNames = MonthNames;
                calInfo.DaysOfWeek = DaysOfWeek;
                calInfo.MonthHeading = MonthHeading;

                return MeldanixWebUtility.ScriptSerializer.Serialize(calInfo);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor to initialize the Calendar object
        /// </summary>
        public LocalizedCalendar()
        {
            initialize();
            this.CurrentDate = _today;
        }

        /// <summary>
        /// Constructor to initialize the Calendar object
        /// </summary>
        /// <param name="year">The year to set the Calendar to</param>
        /// <param name="month">The month to set the Calendar to</param>
        /// <param name="day">The day to set the Calendar to</param>
        internal LocalizedCalendar(int year, int month, int day)
        {
            initialize();
            // Two-digit years are expanded by the calendar's ToFourDigitYear, e.g. 9 becomes 2009
            // under the Gregorian calendar. An out-of-range month or day throws from the DateTime
            // constructor.
            this.CurrentDate = new DateTime(year < 100 ? this.LocaleCalendar.ToFourDigitYear(year) : year, month, day, this.LocaleCalendar);
        }
        #endregion

        #region Private Implementation

        /// <summary>
        /// Populate the necessary initial values needed by the class
        /// </summary>
        private void initialize()
        {
            CurrentCulture = CultureInfo.CurrentCulture;
            LocaleCalendar = CurrentCulture.DateTimeFormat.Calendar;
            DateFormat = CurrentCulture.DateTimeFormat;
            // Set values from localized culture format for applicable values
            ShortDateFormat = DateFormat.ShortDatePattern;
            DateSeparator = DateFormat.DateSeparator;
            // FirstDayOfWeek must be assigned before getDayOfWeekValues, which reads it.
            FirstDayOfWeek = DateFormat.FirstDayOfWeek;
            DaysOfWeek = getDayOfWeekValues();
            MonthNames = DateFormat.MonthNames;
            // The kind is marked Local, and "today" is taken once per instance.
            _today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local);
        }

        /// <summary>
        /// Sets the values for the "Today" struct member
        /// </summary>
        private void setToday()
        {
            today = new Hashtable();
            today.Add("month", this.LocaleCalendar.GetMonth(_today));
            today.Add("year", this.LocaleCalendar.GetYear(_today));
            today.Add("day", this.LocaleCalendar.GetDayOfMonth(_today));
        }

        /// <summary>
        /// Sets the values for the "CurrentMonth" struct member
        /// </summary>
        private void setCurrentMonth()
        {
            currentMonth = new Hashtable();
            currentMonth.Add("month", _currentMonth);
            currentMonth.Add("year", _currentYear);
            currentMonth.Add("day", this.LocaleCalendar.GetDayOfMonth(_currentDate));
            currentMonth.Add("days", _currentDaysInMonth);
        }

        /// <summary>
        /// Sets the values for the "PreviousMonth" struct member
        /// </summary>
        private void setPreviousMonth()
        {
            // Stepping back one day from the 1st lands in the previous month, which also crosses
            // year boundaries correctly in any calendar.
            DateTime daysPrevious = new DateTime(_currentYear, _currentMonth, 1, this.LocaleCalendar).AddDays(-1);
            int previousMonth = LocaleCalendar.GetMonth(daysPrevious);
            int previousYear = LocaleCalendar.GetYear(daysPrevious);

            this.previousMonth = new Hashtable();
            this.previousMonth.Add("month", previousMonth);
            this.previousMonth.Add("year", previousYear);
            this.previousMonth.Add("days", LocaleCalendar.GetDaysInMonth(previousYear, previousMonth));
        }

        /// <summary>
        /// Sets the values for the "NextMonth" struct member
        /// </summary>
        private void setNextMonth()
        {
            // Stepping forward one day from the last day lands in the next month.
            DateTime daysNext = new DateTime(_currentYear, _currentMonth, _currentDaysInMonth, this.LocaleCalendar).AddDays(1);
            int nextMonth = LocaleCalendar.GetMonth(daysNext);
            int nextYear = LocaleCalendar.GetYear(daysNext);

            this.nextMonth = new Hashtable();
            this.nextMonth.Add("month", nextMonth);
            this.nextMonth.Add("year", nextYear);
            this.nextMonth.Add("days", LocaleCalendar.GetDaysInMonth(nextYear, nextMonth));
        }

        /// <summary>
        /// Returns a single dimension array of localized valid digits
        /// </summary>
        /// <returns>A string array of localized valid digits</returns>
        private string[] LocalizedNumbers()
        {
            return CurrentCulture.NumberFormat.NativeDigits;
        }

        /// <summary>
        /// Sets the "CalendarDays" object member
        /// </summary>
        private void getCalendarDays()
        {
            DateTime firstOfMonth = new DateTime(_currentYear, _currentMonth, 1, this.LocaleCalendar);
            // Finds how many grid cells before the 1st belong to the previous month, by matching
            // day names. If nothing matches, i ends equal to DaysOfWeek.Length.
            string firstDayOfMonth = firstOfMonth.ToString("ddd", CurrentCulture);

            // where does the first of the month fall in the calendar days
            int i = 0;
            while (i < DaysOfWeek.Length && !firstDayOfMonth.Equals(DaysOfWeek[i], StringComparison.CurrentCulture))
            {
                i++;
            }

            DateTime startDate = firstOfMonth.AddDays(-i);
            previousMonth.Add("visible_days", i);


            // Six rows of seven cells (42) hold any month plus its trailing neighbours. Cells only
            // hold day numbers, so the client uses visible_days and the month lengths to tell
            // which month each cell belongs to.
            _calendarDays = new string[6, 7];

            for (int r = 0; r < 6; r++)
            {
                for (int c = 0; c < 7; c++)
                {
                    int dayOfMonth = LocaleCalendar.GetDayOfMonth(startDate);
                    _calendarDays[r, c] = DateTimeFormatUtility.PerformDigitSubstitution(dayOfMonth.ToString());
                    startDate = startDate.AddDays(1);
                }
            }
        }

        private string[] getDayOfWeekValues()
        {
            string[] weekdays = CurrentCulture.DateTimeFormat.AbbreviatedDayNames;

            // Rotates the abbreviated names so the week starts on FirstDayOfWeek. For example,
            // Monday (1) gives Mon..Sat, then Sun.
            IEnumerable<string> weekDayList = weekdays.Skip((int)FirstDayOfWeek)
                .Concat(weekdays.Take((int)FirstDayOfWeek));

            return weekDayList.ToArray();
        }

        #endregion

        /// <summary>
        /// Private struct to contain all calendar information.
        /// </summary>
        private struct CalendarInfo
        {
            public Hashtable CurrentMonth;
            public Hashtable PreviousMonth;
            public Hashtable NextMonth;
            public Hashtable Today;
            public string CalendarName;
            public string MonthHeading;
            public string ShortDateFormat;
            public string DateSeparator;
            public string[] LocalizedNumbers;
            public string[,] Calendar;
            public string[] MonthNames;
            public string[] DaysOfWeek;
        }
    }

    /// <summary>
    /// The Calendar provider.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class CalendarProvider : MeldanixBaseHandler
    {
        #region Private Properties

        private HttpRequest Request { get; set; }

        private HttpResponse Response { get; set; }
        #endregion

        /// <summary>
        /// Process the Request and return the response.
        /// </summary>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            Request = context.Request;
            Response = context.Response;
            process();
        }

        #region Private Methods
        private void process()
        {
            // A missing or unknown type writes nothing to the response.
            String type = Request.Form["type"] ?? string.Empty;
            switch (type.ToLower())
            {
                case "calendar":
                    getCalendar();
                    break;
                case "validatedate":
                    validateDate();
                    break;
                case "validatedaterange":
                    validateDateRange();
                    break;
            }
        }

        /// <summary>
        /// Returns a Json serialized calendar data object.
        /// </summary>
        private void getCalendar()
        {
            int year = OnBaseUtility.ConvertToInt32(Request.Form["year"]);
            int month = OnBaseUtility.ConvertToInt32(Request.Form["month"]);
            int day = OnBaseUtility.ConvertToInt32(Request.Form["day"]);

            Response.Write(Calendar.CalendarInfo(year, month, day));
        }

        /// <summary>
        /// Determines whether a localized date range is valid.
        /// </summary>
        private void validateDateRange()
        {
            bool valid = false;

            string fromDate = Request.Form["fromdate"];
            string toDate = Request.Form["todate"];

            if (StringUtils.IsNotNullOrEmpty(fromDate) && StringUtils.IsNotNullOrEmpty(toDate))
            {
                valid = Calendar.ValidateDateRange(fromDate, toDate);
            }

            // Writes "True" or "False". Either date missing gives "False".
            Response.Write(valid);
        }

        /// <summary>
        /// Determines whether a localized date is valid.
        /// </summary>
        /// <returns>In the format: CurrentCulture shortdatestring ( ex. 3/26/2009 12:00AM ) What is sent from the client and should
        /// be used as the value in the element text box.</returns>
        /// <returns>In the format: NumericDate shortdatestring ( ex. 3/26/2009 12:00AM )</returns>
        private void validateDate()
        {
            String returnString = string.Empty;

            // A missing date writes an empty body, the same as a parse that never ran.
            if (StringUtils.IsNotNullOrEmpty(Request.Form["date"]))
            {
                returnString = Calendar.ValidateDate(Request.Form["date"]);
            }
            Response.Write(returnString);
        }
        #endregion
    }
}
