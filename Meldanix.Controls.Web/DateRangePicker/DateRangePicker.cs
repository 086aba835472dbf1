/*
 * Server control that renders start and end date pickers side by side, plus a toggle that opens a
 * panel listing the last 25 months and six preset ranges. OnInit reads the session dark-mode flag,
 * then forces CreateChildControls so FromDate, ToDate and similar accessors can reach the child
 * pickers early. Format, ShowToFromLabels, ShowDirectionalArrow and DisplayDateAndTime are read
 * during that build, so they must be set before OnInit, as markup attributes are. OnPreRender
 * registers scripts and a startup call that passes each child's ClientID to a client-side
 * DateRangePicker. List values are month-end date strings or JSON LocalizedDateRange objects,
 * computed from the server clock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.Calendar;
using Meldanix.Controls.Web.DatePicker;

namespace Meldanix.Controls.Web.DateRangePicker
{
    public class DateRangePicker : MeldanixWebControl, INamingContainer
    {
        public enum DateFormat
        {
            FromDateToDate,
            toSeparator,
            StartDateEndDate
        }
        private Panel _container = null;
        private Label _startDate = null;
        private Label _endDate = null;
        private DatePicker.DatePicker _fromDate = null;
        private DatePicker.DatePicker _toDate = null;
        private Label _toLabel = null;
        private HtmlGenericControl _toggle = null;
        private Panel _rangeOptions = null;
        private ListBox _month = null;
        private ListBox _range = null;
        /// <summary>
        /// Resource URLs for the arrow and toggle icons, in light and dark variants. The static
        /// constructor resolves them once per application domain, and every instance shares them.
        /// </summary>
        private static string _dashIconUrl;
        private static string _toggleIconUrl;
        private static string _dashDarkIconUrl;
        private static string _toggleDarkIconUrl;
        private bool _showToFromLabels = true;
        private bool _showDirectionalArrow = false;
        /// <summary>
        /// Set from the session in OnInit before the children are built, because
        /// CreateChildControls picks the icon URLs from it.
        /// </summary>
        private bool _isDarkmode = false;
        private bool _rangeOptionsToggleVisibility = true;

        static DateRangePicker()
        {
            _dashIconUrl = string.Empty;
            _toggleIconUrl = string.Empty;
            _dashDarkIconUrl = string.Empty;
            _toggleDarkIconUrl = string.Empty;

            // A throwaway Page supplies a ClientScriptManager, so the embedded-resource URLs can
            // be resolved without a request-bound page.
            Page pageRef = new Page();
            _dashIconUrl = pageRef.ClientScript.GetWebResourceUrl(typeof(DateRangePicker), "Meldanix.Controls.Web.CommonIcons.Dash_16.png");
            _toggleIconUrl = pageRef.ClientScript.GetWebResourceUrl(typeof(DateRangePicker), "Meldanix.Controls.Web.CommonIcons.ToggleLeft_16.png");
            _dashDarkIconUrl = pageRef.ClientScript.GetWebResourceUrl(typeof(DateRangePicker), "Meldanix.Controls.Web.CommonIcons.Darkmode.Dash_16.png");
            _toggleDarkIconUrl = pageRef.ClientScript.GetWebResourceUrl(typeof(DateRangePicker), "Meldanix.Controls.Web.CommonIcons.Darkmode.ToggleLeft_16.png");
        }

        public DateTime? FromDate
        {
            get
            {
                // Builds the children if needed, so the value can be read or set before OnInit,
                // for example right after construction.
                this.EnsureChildControls();
                return _fromDate.Date;
            }
            set
            {
                this.EnsureChildControls();
                _fromDate.Date = value;
            }
        }

        public bool ShowToFromLabels
        {
            get { return _showToFromLabels; }
            set { _showToFromLabels = value; }
        }
        public bool ShowDirectionalArrow
        {
            get { return _showDirectionalArrow; }
            set { _showDirectionalArrow = value; }
        }

        /// <summary>
        /// Reads the child directly without EnsureChildControls, so it is only usable once the
        /// children exist, as they do after OnInit.
        /// </summary>
        public bool IsFromDateBlank
        {
            get { return _fromDate.IsBlank; }
        }

        public bool IsToDateBlank
        {
            get { return _toDate.IsBlank; }
        }

        public bool RangeOptionsVisibility
        {
            get
            {
                this.EnsureChildControls();
                // Visibility is kept only as the panel's inline display style, which
                // CreateChildControls starts at none, so this reads false until it is set to true.
                // Any display value other than exactly none counts as visible.
                string displayValue = _rangeOptions.Style[HtmlTextWriterStyle.Display];

                return displayValue != "none";
            }
            set
            {
                this.EnsureChildControls();

                // An empty value, rather than a named display value, lets the panel fall back to
                // its default display.
                string newDisplayValue = (value) ? string.Empty : "none";

                _rangeOptions.Style[HtmlTextWriterStyle.Display] = newDisplayValue;
            }
        }

        /// <summary>
        /// OnPreRender uses this to decide whether the toggle image is rendered at all. When it is
        /// false and the panel is also hidden, the panel is not rendered either.
        /// </summary>
        public bool RangeOptionsToggleVisibility
        {
            get
            {
                return _rangeOptionsToggleVisibility;
            }
            set
            {
                _rangeOptionsToggleVisibility = value;
            }
        }
        /// <summary>
        /// Read only while the children are built. It defaults to FromDateToDate, the zero enum
        /// value.
        /// </summary>
        public DateFormat Format { get; set; }

        public DateTime? ToDate
        {
            get
            {
                this.EnsureChildControls();
                return _toDate.Date;
            }
            set
            {
                this.EnsureChildControls();
                _toDate.Date = value;
            }
        }

        /// <summary>
        /// Exposes the child picker directly; it is null until the child controls are created.
        /// </summary>
        public DatePicker.DatePicker FromDatePicker
        {
            get
            {
                return _fromDate;
            }
        }

        public DatePicker.DatePicker ToDatePicker
        {
            get
            {
                return _toDate;
            }
        }

        /// <summary>
        /// Copied to both pickers during CreateChildControls, and passed to the client script as
        /// the quoted string True or False.
        /// </summary>
        public bool DisplayDateAndTime { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Convert.ToBoolean turns a missing session entry into false. This must come before
            // EnsureChildControls below, because the toggle and arrow icon URLs are chosen while
            // the children are built.
            _isDarkmode = Convert.ToBoolean(Context.Session["darkmode"]);

            //We have to call EnsureChildControls here because of how consuming classes
            //use our setter/getter properties and expect our controls to be initialized
            //but may not have an ASPX/ASCX to do it with.
            this.EnsureChildControls();
        }

        /// <summary>
        /// Hook for child IDs. The name is returned unchanged here, and INamingContainer scopes the
        /// IDs under this control's ClientID.
        /// </summary>
        protected virtual string GenerateID(string idBase)
        {
            return idBase;
        }

        protected override void CreateChildControls()
        {
            // Clearing first lets a rebuild replace the children instead of adding a second set.
            this.Controls.Clear();

            this.CssClass += " js-dateRange";
            // _container
            _container = new Panel();
            _container.Style.Add("clear", "both");
            _container.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");

            _startDate = new Label();
            _startDate.ID = GenerateID("startDateText");
            
            // _fromDate
            _fromDate = new DatePicker.DatePicker();
            _fromDate.ID = GenerateID("fromDate");
            _fromDate.TextBoxClass = "js-fromDate";
            _fromDate.ShowToFromLabels = ShowToFromLabels;
            _fromDate.DisplayDateAndTime = DisplayDateAndTime;

            _toLabel = new Label();
            _toLabel.ID = GenerateID("fromTo");

            _endDate = new Label();
            _endDate.ID = GenerateID("endDateText");

            // _toDate
            _toDate = new DatePicker.DatePicker();
            _toDate.ID = GenerateID("toDate");
            _toDate.TextBoxClass = "js-toDate";
            _toDate.ShowToFromLabels = ShowToFromLabels;
            _toDate.DisplayDateAndTime = DisplayDateAndTime;
            // The end picker is given an end-of-day time string; the start picker gets none here.
            _toDate.TimeValue = " 11:59:59 PM";
            // Puts a 15px gap on the side facing the start picker and 4px on the side facing the
            // toggle, swapping left and right in right-to-left locales.
            _toDate.Style.Add(Meldanix.Applications.Web.Utilities.Locale.IsRTL ? HtmlTextWriterStyle.MarginRight : HtmlTextWriterStyle.MarginLeft, "15px");
            _toDate.Style.Add(Meldanix.Applications.Web.Utilities.Locale.IsRTL ? HtmlTextWriterStyle.MarginLeft : HtmlTextWriterStyle.MarginRight, "4px");

            // _toggle
            _toggle = new HtmlGenericControl("IMG");
            _toggle.ID = GenerateID("toggle");
            _toggle.Attributes.Add("role", "button");
            // The dark or light icon follows the session flag read in OnInit. Role and tabindex
            // let the image be focused and treated as a button.
            _toggle.Attributes.Add("src", _isDarkmode ? _toggleDarkIconUrl : _toggleIconUrl);
            _toggle.Attributes.Add("title", Localize("STR_RC_TOGGLEDATERANGEOPTIONS"));
            _toggle.Attributes.Add("alt", Localize("STR_RC_TOGGLEDATERANGEOPTIONS"));
            _toggle.Attributes.Add("class", "datePresetToggle");
            _toggle.Attributes.Add("tabindex", "0");

            // Runs after both pickers and labels exist and before they are added, and may
            // overwrite the margins set above.
            StyleFormatSpecificDates();

            _container.Controls.Add(_startDate);
            _container.Controls.Add(_fromDate);
            _container.Controls.Add(_toLabel);

            // With the arrow image placed between the pickers, the end picker's leading margin is
            // reset to 0, replacing the 15px set above.
            if (ShowDirectionalArrow)
            {
                HtmlGenericControl dash = new HtmlGenericControl("IMG");
                dash.Attributes.Add("class", "dateRangeArrow noSelect");
                dash.Attributes.Add("src", _isDarkmode ? _dashDarkIconUrl : _dashIconUrl);
                _container.Controls.Add(dash);
                _toDate.Style.Add(Meldanix.Applications.Web.Utilities.Locale.IsRTL ? HtmlTextWriterStyle.MarginRight : HtmlTextWriterStyle.MarginLeft, "0");
            }

            string natStyle = Page.ClientScript.GetWebResourceUrl(typeof(DateRangePicker),
                "Meldanix.Controls.Web.DateRangePicker.Styles.DateRangePicker.css");

            // The stylesheet link goes straight into this control's Controls, outside the
            // container, with an id made from ClientID plus DFS so each instance's link id
            // differs.
            string natStyleElement =
                string.Format("<link id='{0}DFS' rel='stylesheet' type='text/css' href='{1}' />",
                    this.ClientID, natStyle);
            this.Controls.Add(new LiteralControl(natStyleElement));

            // Container order is: start label, start picker, to label, optional arrow, end label,
            // end picker, toggle, then the options panel. This is the rendered order.
            _container.Controls.Add(_endDate);
            _container.Controls.Add(_toDate);
            _container.Controls.Add(_toggle);

            _rangeOptions = new Panel();
            _rangeOptions.ID = GenerateID("rangeOptions");
            // Hidden by default. RangeOptionsVisibility changes this style, and OnPreRender may
            // drop the panel entirely.
            _rangeOptions.Style.Add(HtmlTextWriterStyle.Display, "none");
            _rangeOptions.Style.Add("clear", "both");
            _rangeOptions.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            _rangeOptions.Style.Add(HtmlTextWriterStyle.PaddingTop, "5px");

            _month = new ListBox();
            _month.ID = GenerateID("month");
            _month.Style.Add(HtmlTextWriterStyle.Width, "49%");
            _month.Style.Add("float", MeldanixWebUtility.InvertableLeft);
            _month.Rows = 6;
            // Multiple selection lets several months be picked. GetMonthList supplies ListItem
            // objects, whose Text and Value properties the lowercase field names bind to.
            _month.SelectionMode = ListSelectionMode.Multiple;
            _month.DataSource = GetMonthList();
            _month.DataTextField = "text";
            _month.DataValueField = "value";
            _month.DataBind();

            _rangeOptions.Controls.Add(_month);

            _range = new ListBox();
            _range.ID = GenerateID("range");
            _range.Style.Add(HtmlTextWriterStyle.Width, "49%");
            _range.Style.Add("float", MeldanixWebUtility.InvertableRight);
            // Single selection, unlike the month list, since each entry is one preset range.
            _range.Rows = 6;
            _range.DataSource = GetRangeList();
            _range.DataTextField = "text";
            _range.DataValueField = "value";
            _range.DataBind();

            _rangeOptions.Controls.Add(_range);

            _container.Controls.Add(_rangeOptions);

            base.Controls.Add(_container);
        }

        protected override void OnPreRender(EventArgs e)
        {
            Type type = typeof(DateRangePicker);
            // The shared validation script and this control's script are registered by resource.
            // The startup script is keyed by ClientID, so each instance adds one constructor call.
            EmbeddedScripts.RegisterClientScriptResource(this.Page, EmbeddedScripts.DataValidation);
            Page.ClientScript.RegisterClientScriptResource(type,
                "Meldanix.Controls.Web.DateRangePicker.DateRangePicker.js");
            Page.ClientScript.RegisterStartupScript(type, this.ClientID,
                GetInitializeDateRangePickerScript(), true);

            // Marks the toggle with data-open when the panel is shown on the server.
            if (RangeOptionsVisibility)
            {
                _toggle.Attributes.Add("data-open", "true");
            }
            _toggle.Visible = RangeOptionsToggleVisibility;
            // The panel renders when the toggle is shown or the panel is open. With both false,
            // for example toggle hidden and display none, the panel is left out of the output.
            _rangeOptions.Visible = RangeOptionsToggleVisibility || RangeOptionsVisibility;
        }

        protected string GetInitializeDateRangePickerScript()
        {
            Type type = typeof(DateRangePicker);

            StringBuilder js = new StringBuilder();
            // Emits one statement that declares a global variable named after ClientID. For
            // ClientID ctl00_range it begins var ctl00_range = new DateRangePicker("ctl00_range",
            // followed by the IDs of the pickers, toggle, panel and both lists. It needs the
            // children's ClientIDs, so it runs after they are built.
            js.AppendFormat("var {0} = new DateRangePicker(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\", ",
                this.ClientID,
                _fromDate.ClientID,
                _toDate.ClientID,
                _toggle.ClientID,
                _rangeOptions.ClientID,
                _month.ClientID,
                _range.ClientID);
            // The bool formats as True or False and is passed as a quoted string, closing the
            // constructor call.
            js.AppendFormat("\"{0}\");", this.DisplayDateAndTime).AppendLine();
            return js.ToString();
        }

        private void StyleFormatSpecificDates()
        {
            // FromDateToDate only sets tooltip titles on the pickers; the other two formats clear
            // the titles and use visible text instead.
            if (Format == DateFormat.FromDateToDate)
            {
                _fromDate.Title = Localize("STR_RC_FROMDATE", EscapeType.None);
                _toDate.Title = Localize("STR_RC_TODATE", EscapeType.None);
            }
            else if (Format == DateFormat.toSeparator)
            {
                _fromDate.Title = string.Empty;
                _toDate.Title = string.Empty;

                var localeMarginStyle = HtmlTextWriterStyle.BackgroundColor;
                // Padding goes on the leading side of the label: right in right-to-left locales,
                // left otherwise.
                localeMarginStyle = Meldanix.Applications.Web.Utilities.Locale.IsRTL ? HtmlTextWriterStyle.PaddingRight : HtmlTextWriterStyle.PaddingLeft;

                _toLabel.Text = Localize("STR_RC_TO", EscapeType.None).ToLowerInvariant();
                _toLabel.Style.Add(localeMarginStyle, "15px");
                _toLabel.Style.Add(HtmlTextWriterStyle.VerticalAlign, "bottom");
            }
            else if (Format == DateFormat.StartDateEndDate)
            {
                _fromDate.Title = string.Empty;
                _toDate.Title = string.Empty;

                // The Start and End labels and their fixed margins apply only when
                // ShowToFromLabels is true; otherwise this format shows no text labels.
                if (_showToFromLabels)
                {
                    _startDate.Text = Localize("STR_RC_STARTDATE", EscapeType.None);
                    _endDate.Text = Localize("STR_RC_ENDDATE", EscapeType.None);
                    _fromDate.Style.Add(HtmlTextWriterStyle.MarginLeft, "10px");
                    _fromDate.Style.Add(HtmlTextWriterStyle.MarginRight, "25px");

                    // Remove then Add replaces the end picker's left margin, which is 15px in
                    // left-to-right locales, with 10px.
                    _toDate.Style.Remove(HtmlTextWriterStyle.MarginLeft);
                    _toDate.Style.Add(HtmlTextWriterStyle.MarginLeft, "10px");
                }
            }
        }

        private ListItemCollection GetMonthList()
        {
            ListItemCollection result = new ListItemCollection();

            System.Globalization.Calendar calendar = CultureInfo.CurrentCulture.Calendar;

            // The fallback value branch formats with en-US, whose Gregorian calendar also gives
            // the value Gregorian numbering.
            var cultureEnUs = new CultureInfo("en-us");
            DateTime startDate = DateTime.Now;

            string[] _monthNames = {
                                       Localize("STR_RC_JANUARY"),
                                       Localize("STR_RC_FEBRUARY"),
                                       Localize("STR_RC_MARCH"),
                                       Localize("STR_RC_APRIL"),
                                       Localize("STR_RC_MAY"),
                                       Localize("STR_RC_JUNE"),
                                       Localize("STR_RC_JULY"),
                                       Localize("STR_RC_AUGUST"),
                                       Localize("STR_RC_SEPTEMBER"),
                                       Localize("STR_RC_OCTOBER"),
                                       Localize("STR_RC_NOVEMBER"),
                                       Localize("STR_RC_DECEMBER"),
                                   };

            // For Arabic UI cultures the month names come from LocalizedCalendar instead. The
            // array is indexed by month minus one for each month the current calendar returns.
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.Equals("ar"))
            {
                LocalizedCalendar arabianCalendar = new LocalizedCalendar();
                _monthNames = arabianCalendar.MonthNames;
            }

            // A missing session value converts to an empty string, which falls through to the
            // default label format and the en-US value branch.
            string strLocale = Convert.ToString(this.Context.Session["UsersCultureCode"]);
            string monthLabelFormat = "";
            switch (strLocale.ToLowerInvariant())
            {
                case "ja-jp":
                case "zh-cn":
                    // Japanese and Chinese labels put the year first, followed by the localized
                    // year word and then the month name. Other locales use the month name and then
                    // the year.
                    monthLabelFormat = "{1}" + Localize("STR_RC_YEAR") + " {0}";
                    break;

                default:
                    monthLabelFormat = "{0} {1}";
                    break;
            }


            // Twenty-five iterations, with i running from 0 down to -24: the current month first,
            // then each earlier month back to the same month two years ago.
            for (int i = 0; i >= -24; i--)
            {
                DateTime trackingDate = calendar.AddMonths(startDate, i);
                int year = calendar.GetYear(trackingDate);
                int month = calendar.GetMonth(trackingDate);

                // Moves to the last day of that month in the culture calendar, so each value is a
                // month-end date. For example, on 15 March 2024 with a Gregorian calendar and a
                // default locale, the first item is March 2024 with value 03/31/2024, and the last
                // is March 2022 with value 03/31/2022.
                trackingDate = new DateTime(year, month, calendar.GetDaysInMonth(year, month), calendar);
                string monthText = string.Format(monthLabelFormat, _monthNames[month - 1], year);

                string monthDates = string.Empty;
                // The listed Arabic locales get day/month/year built from the culture calendar's
                // numbers, with no zero padding. ar-dz, ar-ma and ar-tn get the same order with
                // dashes.
                if (strLocale.Equals("ar-ae", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-bh", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-eg", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-iq", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-jo", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-kw", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-lb", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-ly", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-om", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-qa", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-sa", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-sy", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-ye", StringComparison.InvariantCultureIgnoreCase))

                {
                    monthDates = calendar.GetDayOfMonth(trackingDate).ToString()
                        + "/" + calendar.GetMonth(trackingDate).ToString()
                        + "/" + calendar.GetYear(trackingDate).ToString();
                }
                else if (strLocale.Equals("ar-dz", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-ma", StringComparison.InvariantCultureIgnoreCase)
                    || strLocale.Equals("ar-tn", StringComparison.InvariantCultureIgnoreCase))
                {
                    monthDates = calendar.GetDayOfMonth(trackingDate).ToString()
                        + "-" + calendar.GetMonth(trackingDate).ToString()
                        + "-" + calendar.GetYear(trackingDate).ToString();
                }
                else
                {
                    //Fall back to en-US date fomratting if we
                    //don't hit one of the available locale
                    //codes.
                    monthDates = trackingDate.ToString("MM/dd/yyyy", cultureEnUs);
                }
                 
                // Only the display text goes through digit substitution; the value keeps the
                // digits built above.
                ListItem monthItem = new ListItem(DateTimeFormatUtility.PerformDigitSubstitution(monthText), monthDates);
                result.Add(monthItem);
            }

            return result;
        }

        private ListItemCollection GetRangeList()
        {
            // Each preset is built from the server clock and split into year, month and day in the
            // current culture's calendar, so the time of day never reaches the JSON.
            long daysInWeek = 7;

            System.Globalization.Calendar calendar = CultureInfo.CurrentCulture.Calendar;

            DateTime startDate = DateTime.Now;
            LocalizedDateRange today = new LocalizedDateRange(startDate, startDate);

            DateTime yesterday = startDate.Subtract(TimeSpan.FromDays(1));
            LocalizedDateRange yesterdayRange = new LocalizedDateRange(yesterday, yesterday);

            // Despite the variable names, the week starts on the culture's FirstDayOfWeek. For
            // example, on a Wednesday with Monday first this returns 2, so the week runs Monday
            // through Sunday and the previous week is the seven days before that Monday.
            int daysInTheWeek = LocalizedDateRange.GetLocalizedDayOfWeek(startDate);
            DateTime lastSunday = startDate.Subtract(TimeSpan.FromDays(daysInTheWeek));
            DateTime currentSaturday = lastSunday.AddDays(daysInWeek - 1);
            LocalizedDateRange currentWeek = new LocalizedDateRange(lastSunday, currentSaturday);

            DateTime previousSunday = lastSunday.Subtract(TimeSpan.FromDays(daysInWeek));
            DateTime previousSaturday = previousSunday.AddDays(daysInWeek - 1);
            LocalizedDateRange previousWeek =
                new LocalizedDateRange(previousSunday, previousSaturday);

            int currentYear = calendar.GetYear(startDate);
            int currentMonth = calendar.GetMonth(startDate);
            // The current month runs from day 1 to its last day in the culture calendar; year to
            // date runs from the first day of the calendar year to today.
            DateTime firstOfThisMonth = new DateTime(currentYear, currentMonth, 1, calendar);
            DateTime lastOfThisMonth = new DateTime(currentYear, currentMonth,
                calendar.GetDaysInMonth(currentYear, currentMonth), calendar);
            LocalizedDateRange currentMonthLocalized =
                new LocalizedDateRange(firstOfThisMonth, lastOfThisMonth);

            DateTime firstOfThisYear = new DateTime(currentYear, 1, 1, calendar);
            LocalizedDateRange yearToDate = new LocalizedDateRange(firstOfThisYear, startDate);

            ListItemCollection result = new ListItemCollection();

            // The preset order is fixed. Each value is the JSON of a LocalizedDateRange carrying
            // six integers.
            result.Add(new ListItem(Localize("STR_RC_TODAY"),
                MeldanixWebControl.Json.SerializeObject(today)));
            result.Add(new ListItem(Localize("STR_RC_YESTERDAY"),
                MeldanixWebControl.Json.SerializeObject(yesterdayRange)));
            result.Add(new ListItem(Localize("STR_RC_CURRENTWEEK"),
                MeldanixWebControl.Json.SerializeObject(currentWeek)));
            result.Add(new ListItem(Localize("STR_RC_PREVIOUSWEEK"),
                MeldanixWebControl.Json.SerializeObject(previousWeek)));
            result.Add(new ListItem(Localize("STR_RC_CURRENTMONTH"),
                MeldanixWebControl.Json.SerializeObject(currentMonthLocalized)));
            result.Add(new ListItem(Localize("STR_RC_YEARTODATE"),
                MeldanixWebControl.Json.SerializeObject(yearToDate)));

            return result;
        }
    }

    /// <summary>
    /// Holds both ends of a range as year, month and day in the calendar of the culture that is
    /// current at construction. The same dates can give different numbers under a non-Gregorian
    /// culture.
    /// </summary>
    public class LocalizedDateRange
    {
        public LocalizedDateRange(DateTime from, DateTime to)
        {
            System.Globalization.Calendar calendar = CultureInfo.CurrentCulture.Calendar;

            FromYear = calendar.GetYear(from);
            ToYear = calendar.GetYear(to);

            FromMonth = calendar.GetMonth(from);
            ToMonth = calendar.GetMonth(to);

            FromDay = calendar.GetDayOfMonth(from);
            ToDay = calendar.GetDayOfMonth(to);
        }

        /// <summary>
        /// Counts days back from date to the culture's first day of week, giving 0 to 6. The loop
        /// stops within six steps because DayOfWeek cycles through seven values. For example, a
        /// Sunday with Monday first gives 6.
        /// </summary>
        public static int GetLocalizedDayOfWeek(DateTime date)
        {
            int numDaysUntilProperDay = 0;

            DayOfWeek firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

            while (date.DayOfWeek != firstDayOfWeek)
            {
                date = date.Subtract(TimeSpan.FromDays(1));
                ++numDaysUntilProperDay;
            }
            return numDaysUntilProperDay;
        }

        public int FromYear { get; set; }
        public int ToYear { get; set; }

        public int FromMonth { get; set; }
        public int ToMonth { get; set; }

        public int FromDay { get; set; }
        public int ToDay { get; set; }
    }
}
