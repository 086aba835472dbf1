/*
 * Composite date-entry control rendered as a span holding a calendar, a label, a text box and a
 * calendar icon, with client behaviour supplied by an embedded DatePicker.js script. The child
 * controls are built during OnInit, and most properties that touch them call EnsureChildControls
 * first. The date lives only as text in the box: Date formats it on write and parses it on read.
 * DisplayDateAndTime widens the box and sets its MaxLength from the session's culture code. At
 * prerender the control registers its scripts and a startup line that builds the client-side
 * DatePicker object from the child IDs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Meldanix.Applications.Web;
using Meldanix.Controls.Web.Calendar;
using Meldanix.Common;

namespace Meldanix.Controls.Web.DatePicker
{
    public class DatePicker : MeldanixWebControl, INamingContainer
    {
        /// <summary>
        /// Lowercase culture codes for which GetDateLength returns 12.
        /// </summary>
        private static HashSet<string> localesWithLongDates = new HashSet<string>() { "sl", "sl-si", "sl-sl", "cs", "cs-cz", "sk", "sk-sk" };
        private HtmlGenericControl _container = null;
        private Calendar.Calendar _calendar = null;
        private Label _title = null;
        private TextBox _date = null;
        private Image _icon = null;
        private bool _displaysDateAndTime = false;
        private string _timeValue = "";
        private static string _calendarIconUrl = string.Empty;
        private static string _calendarDarkIconUrl = string.Empty;
        private bool _showToFromLabels = true;

        /// <summary>
        /// A throwaway Page supplies a ClientScriptManager, so both embedded icon URLs are resolved
        /// once for all instances; CreateChildControls then picks between them.
        /// </summary>
        static DatePicker()
        {
            Page page = new Page();
            _calendarIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DatePicker), "Meldanix.Controls.Web.CommonIcons.Calendar_20.png");
            _calendarDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(DatePicker), "Meldanix.Controls.Web.CommonIcons.Darkmode.Calendar_20.png");
        }

        #region Properties

        public DateTime? Date
        {
            get
            {
                EnsureChildControls();

                DateTime? returnDate = null;
                DateTime temp;

                // DateTime.TryParse uses the current thread culture; empty or unparsable text
                // yields null instead of throwing.
                if (DateTime.TryParse(_date.Text, out temp))
                {
                    returnDate = temp;
                }
                return returnDate;
            }
            set
            {
                EnsureChildControls();
                // Null clears the box. Otherwise the format matches DisplayDateAndTime, so the
                // text fits the MaxLength that property set.
                if (value.HasValue)
                {
                    if (DisplayDateAndTime)
                    {
                        _date.Text = DateTimeFormatUtility.ToSafeString(value.Value);
                    }
                    else
                    {
                        _date.Text = DateTimeFormatUtility.ToSafeShortDateString(value.Value);
                    }
                }
                else
                {
                    _date.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to show the "To:" and "From:" labels above text boxes
        /// </summary>
        public bool ShowToFromLabels
        {
            // Read only inside CreateChildControls, so a change after the children exist has no
            // effect unless they are rebuilt.
            get { return _showToFromLabels; }
            set { _showToFromLabels = value; }
        }

        public bool IsBlank
        {
            get
            {
                EnsureChildControls();
                // Checks the raw text, so unparsable text counts as not blank even though Date
                // returns null for it.
                return StringUtils.IsNullOrEmpty(_date.Text);
            }
        }

        public bool ReadOnly
        {
            get
            {
                EnsureChildControls();
                return !_date.Enabled;
            }
            set
            {
                EnsureChildControls();
                _date.Enabled = !value;

                // Besides disabling the text box, the icon gets a disabled attribute and loses its
                // pointer cursor; clearing ReadOnly restores both.
                if (value)
                {
                    _icon.Attributes.Add("disabled", "disabled");
                    _icon.Style.Add(HtmlTextWriterStyle.Cursor, "");
                }
                else
                {
                    _icon.Attributes.Remove("disabled");
                    _icon.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
                }
            }
        }

        public string Title
        {
            get
            {
                EnsureChildControls();
                return _title.Text;
            }
            set
            {
                EnsureChildControls();
                _title.Text = value;
                // An empty title hides the label entirely instead of rendering an empty one.
                _title.Visible = StringUtils.IsNotNullOrEmpty(value);
            }
        }

        public bool DisplayDateAndTime
        {
            get
            {
                EnsureChildControls();
                return _displaysDateAndTime;
            }
            set
            {
                EnsureChildControls();
                _displaysDateAndTime = value;
                // The two widths pair with the two formats the Date setter writes. For example,
                // with culture "hu-hu" MaxLength is 13 + 12 = 25 in date-and-time mode and 13 in
                // date-only mode.
                if (_displaysDateAndTime)
                {
                    _date.Style.Remove(HtmlTextWriterStyle.Width);
                    _date.Style.Add(HtmlTextWriterStyle.Width, "160px");
                    _date.MaxLength = 12 + GetDateLength(Context); // Max datestring for any locale
                }
                else
                {
                    _date.Style.Remove(HtmlTextWriterStyle.Width);
                    _date.Style.Add(HtmlTextWriterStyle.Width, "80px");
                    _date.MaxLength = GetDateLength(Context);
                }
            }
        }

        public static int GetDateLength(HttpContext ctx)
        {
            // Needs a context with session state. A missing culture code converts to an empty
            // string and falls through to 10. For example, "SK-SK" lowercases to "sk-sk" and gives
            // 12, "ar-SA" gives 8 and "en-us" gives 10.
            string localeCode = Convert.ToString(ctx.Session["UsersCultureCode"]).ToLower();
            if (localeCode.Equals("ar-sa", StringComparison.OrdinalIgnoreCase))
            {
                return 8;
            }
            else if (localeCode.Equals("hu", StringComparison.OrdinalIgnoreCase) || localeCode.Equals("hu-hu", StringComparison.OrdinalIgnoreCase))
            {
                return 13;
            }
            else if (localesWithLongDates.Contains(localeCode))
            {
                return 12;
            }
            else
            {
                return 10;
            }
        }

        public string TimeValue
        {
            // Only used as the fifth argument of the client-side DatePicker constructor.
            get { return _timeValue; }
            set { _timeValue = value; }
        }

        #endregion

        #region Control Overrides

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Span; }
        }

        protected override void OnInit(EventArgs e)
        {
            // Building the children during init lets the text box exist in time to receive its
            // posted value and view state.
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            // The class marks the outer span for the client script; it is appended to any CssClass
            // already set.
            CssClass = CssClass + " js-datePicker";
            _container = new HtmlGenericControl("span");
            _container.Style.Add(HtmlTextWriterStyle.Display, "inline-block");
            _container.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
            _container.Style.Add(HtmlTextWriterStyle.Padding, "3px 0");

            // Create Calendar object to display from calendar
            _calendar = new Calendar.Calendar();
            _container.Controls.Add(_calendar);

            // Create label for "To:" and "From:" labels
            _title = new Label();
            // Child IDs embed the parent's ClientID, which keeps them distinct when several
            // pickers share a naming container.
            _title.ID = ClientID + "_title";
            _title.Text = MeldanixWebControl.Localize("STR_RC_DATE");
            // Since newly created divs are display: inline, apply display: block so that we can control top margin
            _title.Style.Add(HtmlTextWriterStyle.Display, "block");
            _title.Style.Add(HtmlTextWriterStyle.MarginBottom, "3px");
            _title.Style.Add(HtmlTextWriterStyle.MarginTop, "3px");
            if (!ShowToFromLabels)
            {
                // The label is kept but given the sr-only class instead of being removed, so the
                // text box still has an associated label.
                _title.CssClass = "sr-only";
            }
            _container.Controls.Add(_title);

            // Create text box to display date info
            _date = new TextBox();
            _date.ID = ClientID + "_date";
            // AssociatedControlID makes the label render as a label element tied to the text box.
            _title.AssociatedControlID = _date.ID;
            // Starts in date-only mode, matching the false branch of DisplayDateAndTime.
            _date.MaxLength = GetDateLength(Context);
            _date.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            _date.Style.Add(HtmlTextWriterStyle.Width, "80px");
            _container.Controls.Add(_date);
            if (StringUtils.IsNotNullOrEmpty(TextBoxClass))
            {
                _date.CssClass = TextBoxClass;
            }

            // Create image to display calendar icon
            _icon = new Image();
            _icon.ID = ClientID + "_icon";
            _icon.ToolTip = MeldanixWebControl.Localize("STR_RC_CALENDARTOOLTIP", EscapeType.HtmlEncode);
            _icon.AlternateText = MeldanixWebControl.Localize("STR_RC_CALENDARTOOLTIP", EscapeType.HtmlEncode);
            _icon.Style.Add(HtmlTextWriterStyle.VerticalAlign, "middle");
            _icon.Style.Add(HtmlTextWriterStyle.Cursor, "pointer");
            // On right-to-left pages the gap goes on the icon's right side, so it stays between
            // the box and the icon.
            _icon.Style.Add(Meldanix.Applications.Web.Utilities.Locale.IsRTL ? HtmlTextWriterStyle.MarginRight : HtmlTextWriterStyle.MarginLeft, "3px");
            // Convert.ToBoolean treats a missing session value as false, so the light icon is the
            // default.
            _icon.ImageUrl = Convert.ToBoolean(Context.Session["darkmode"]) ? _calendarDarkIconUrl : _calendarIconUrl;
            _container.Controls.Add(_icon);

            // Add elements to the parent Control
            Controls.Add(_container);
        }

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            EmbeddedScripts.RegisterClientScriptResource(Page, EmbeddedScripts.DataValidation);
            // The validation script is registered before DatePicker.js. The startup line is keyed
            // by ClientID, so each instance registers exactly one constructor call.
            Page.ClientScript.RegisterClientScriptResource(this.GetType(), "Meldanix.Controls.Web.DatePicker.DatePicker.js");

            Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID, this.GetInitializeDatePickerScript(), true);
        }

        public string GetInitializeDatePickerScript()
        {
            // The ClientID serves as both the global script variable name and the first argument.
            // For example, ClientID "dp1" with a date-and-time box and an empty TimeValue yields
            // var dp1 = new DatePicker("dp1", ..., "True", "");.
            return string.Format("var {0} = new DatePicker(\"{0}\", \"{1}\", \"{2}\", \"{3}\", \"{4}\");{5}",
                this.ClientID, _date.ClientID, _icon.ClientID, this.DisplayDateAndTime, this.TimeValue, Environment.NewLine);
        }

        public Calendar.Calendar Calender
        {
            // Returns the field directly, so it is null until the child controls have been
            // created.
            get { return _calendar; }
        }

        /// <summary>
        /// Gets the text box used in the date picker
        /// </summary>
        public TextBox TextBox
        {
            get { return _date; }
        }

        /// <summary>
        /// The CSS class to be applied to the underlying TextBox.
        /// </summary>
        public string TextBoxClass { get; set; }
    }
}
