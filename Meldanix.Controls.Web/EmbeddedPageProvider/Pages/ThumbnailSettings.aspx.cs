/*
 * Builds the thumbnail settings dialog. On each load it reads a ThumbnailHitListSettings from the
 * request and prepares five numeric text boxes. Each box gets the current value with locale digit
 * substitution, plus the range minimum, maximum and default as attributes and the client change
 * and keydown handlers. Each box is also sized to the digit count of its maximum. When previews
 * are off, the two preview boxes are hidden by CSS class rather than removed. LocalizeStrings
 * supplies the captions the markup shows.
 */
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.Viewer;
using System;
using System.Web.UI.WebControls;
using static Meldanix.Controls.Web.Viewer.ThumbnailHitListSettings;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public class ThumbnailSettings : WebClientBase
    {
        #region Protected Page State

        /// <summary>
        /// Captions filled by LocalizeStrings on every load.
        /// </summary>
        protected string strRcThumbnailOptions = string.Empty;
        protected string strRcThumbnailWidth = string.Empty;
        protected string strRcThumbnailHeight = string.Empty;
        protected string strRcPreviewWidth = string.Empty;
        protected string strRcPreviewHeight = string.Empty;
        protected string strRcNumColumns = string.Empty;
        protected string strRcRestoreDefaults = string.Empty;
        protected string strRcValueBetween = string.Empty;
        protected string strRcSave = string.Empty;
        protected string strRcCancel = string.Empty;
        /// <summary>
        /// Mirrors settings.ShowPreviews once Page_Load has run.
        /// </summary>
        protected bool ShowPreviews
        {
            get { return _showPreviews; }
            set { _showPreviews = value; }
        }

        #endregion

        #region Private Page State

        private bool _showPreviews;

        #endregion

        #region Web Controls

        /// <summary>
        /// Controls declared in the markup. Page_Load sets their text, attributes and size.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm OptionsForm;
        protected System.Web.UI.WebControls.TextBox ThumbnailMaxWidthInput;
        protected System.Web.UI.WebControls.TextBox ThumbnailMaxHeightInput;
        protected System.Web.UI.WebControls.TextBox PreviewMaxWidthInput;
        protected System.Web.UI.WebControls.TextBox PreviewMaxHeightInput;
        protected System.Web.UI.WebControls.TextBox ColumnsInput;

        #endregion

        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            LocalizeStrings();

            var settings = new ThumbnailHitListSettings(Request);
            InitializeInput(ThumbnailMaxWidthInput, settings, Setting.ThumbnailMaxWidth);
            InitializeInput(ThumbnailMaxHeightInput, settings, Setting.ThumbnailMaxHeight);
            InitializeInput(PreviewMaxWidthInput, settings, Setting.PreviewMaxWidth);
            InitializeInput(PreviewMaxHeightInput, settings, Setting.PreviewMaxHeight);
            InitializeInput(ColumnsInput, settings, Setting.Columns);

            ShowPreviews = settings.ShowPreviews;
            // The preview boxes stay in the form with their values and attributes and are only
            // hidden through the invisible class.
            if (!ShowPreviews)
            {
                PreviewMaxWidthInput.CssClass += " invisible";
                PreviewMaxHeightInput.CssClass += " invisible";
            }
        }

        /// <summary>
        /// Writes the setting's value, range and default onto the box for the client handlers
        /// SettingsChanged and EnableSaveIfNoErrors.
        /// </summary>
        private void InitializeInput(TextBox input, ThumbnailHitListSettings settings, Setting setting)
        {
            var settingValue = settings.GetValue(setting);
            var settingRange = settings.GetRange(setting);

            // The value is shown with the locale's digit substitution applied.
            input.Text = DateTimeFormatUtility.PerformDigitSubstitution(settingValue);
            input.Attributes["onchange"] = "SettingsChanged(event);";
            input.Attributes["min"] = settingRange.Min.ToString();
            input.Attributes["max"] = settingRange.Max.ToString();
            input.Attributes["default"] = settings.GetDefaultValue(setting);
            input.Attributes["onkeydown"] = "EnableSaveIfNoErrors(event)";

            // Width is the digit count of the range maximum. For example, Max 100 gives 1 + 2 = 3,
            // and Max 10 gives 2. Math.Max keeps at least 1 when the logarithm is below zero.
            var digits = Math.Max(1 + OnBaseUtility.ConvertToInt32(Math.Log10(settingRange.Max)), 1);

            // MaxLength stops typing past that width, and Columns sizes the box to match.
            input.MaxLength = digits;
            input.Columns = digits;
        }

        #endregion

        #region UI 

        private void LocalizeStrings()
        {
            strRcThumbnailOptions = Localize("STR_RC_THUMBNAIL_OPTIONS");
            strRcThumbnailWidth = Localize("STR_RC_MAXTHUMBWIDTH");
            strRcThumbnailHeight = Localize("STR_RC_MAXTHUMBHEIGHT");
            strRcPreviewWidth = Localize("STR_RC_MAX_PREVIEW_WIDTH");
            strRcPreviewHeight = Localize("STR_RC_MAX_PREVIEW_HEIGHT");
            strRcNumColumns = Localize("STR_RC_NUM_COLUMNS");
            strRcRestoreDefaults = Localize("STR_RC_RESTORE_DEFAULTS");
            strRcValueBetween = Localize("STR_RC_VALUE_BETWEEN");
            strRcSave = Localize("STR_RC_SAVE");
            strRcCancel = Localize("STR_RC_CANCEL");
        }

        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
