/*
 * Builds the page that shows a document's keyword values for viewing or editing. On load it reads
 * the document handle from the request and fills the localized labels. It then sends an initialize
 * request, with a lock request for the same document added by a helper, and reads the permissions,
 * names, date and type from the response into protected fields that the page markup reads. Those
 * results decide whether the keyword panel and date picker accept input. Missing view permission,
 * or any exception other than an invalid session, writes a localized error and ends the response.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Locking;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Controls.Web;
using Meldanix.Controls.Web.DatePicker;
using Meldanix.Controls.Web.KeywordPanel;
using Meldanix.Common;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Meldanix.Logging;
using Newtonsoft.Json;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public class ViewKeywords : WebClientBase
    {
        #region Protected Variables
        /// <summary>
        /// Filled by TranslateStrings: some are JavaScript-string encoded, the rest HTML-encoded.
        /// </summary>
        protected string strRcTitle                        = string.Empty;
        protected string strRcReadOnlyTitle                = string.Empty;
        protected string strRcDocument                     = string.Empty;
        protected string strRcDocumentType                 = string.Empty;
        protected string strRcSave                         = string.Empty;
        protected string strRcCancel                       = string.Empty;
        protected string strRcClose                        = string.Empty;
        protected string strRcDocumentDate                 = string.Empty;
        protected string strRcEnterDateFormat              = string.Empty;
        protected string strRcCalendarToolTip              = string.Empty;
        protected string strRcMonths                       = string.Empty;
        protected string strRcYear                         = string.Empty;
        protected string strRcCurrentDocDate               = string.Empty;
        protected string strRcUnmask                       = string.Empty;
        protected string strRcRemask                       = string.Empty;
        protected string strRcMaskUnsavedChanges           = string.Empty;
        /// <summary>
        /// True when modify permission is missing or the document lock was not granted; it picks
        /// the page title and disables the inputs.
        /// </summary>
        protected bool   bReadOnly                         = false;
        protected string strWhichDoctype                   = string.Empty;
        /// <summary>
        /// Parsed from the docID query string or form value in Page_Load; zero before then.
        /// </summary>
        protected long   nDocumentHandle                   = 0;
        protected long   nDocumentType                     = 0;
        protected string strDocumentName                   = string.Empty;
        /// <summary>
        /// Built by ConstructLockMessage from the lock status and two resource keys.
        /// </summary>
        protected string lockMessage                       = string.Empty;
        /// <summary>
        /// Set from the mere presence of a fromOLEMenu value; its content is never read.
        /// </summary>
        protected bool   fromOLEMenu                       = false;
        protected string strRcKeywords                     = string.Empty;
        /// <summary>
        /// Read from the query string only, not the form; stays false when absent.
        /// </summary>
        protected bool openAsDialog                        = false;

        protected HtmlForm Form1;
        protected HtmlGenericControl AllContent;
        protected Meldanix.Controls.Web.DatePicker.DatePicker DatePicker;
        protected Meldanix.Controls.Web.KeywordPanel.KeywordPanel KeywordPanel;
        #endregion

        #region Public Variables
        #endregion

        #region Private Variables
        /// <summary>
        /// Cache for KeywordPanelViewType; null means configuration has not been read yet.
        /// </summary>
        private string _keywordPanelViewType = null;
        #endregion

        #region Properties
        ///<summary>KeywordPanel View Type.  If "None" is specified, the panel will not render any top bar options or the field expansion button.  For more information see
        /// backgroundText="Configuring Keyword Panel Embedded Page Provider" topic="Keyword Panel Embedded Page Provider Mode Configuration"</summary>
        protected string KeywordPanelViewType
        {
            get
            {
                // Configuration is read once, but if the setting itself yields null the lookup
                // repeats on every access.
                if (_keywordPanelViewType == null)
                {
                    _keywordPanelViewType = this.WebConfiguration["KeywordPanelViewType"];
                }

                return _keywordPanelViewType;
            }
        }

        /// <summary>
        /// Gets the title of the <see cref="KeywordPanel"/> related to available permissions.
        /// </summary>
        protected string KeywordPageTitle
        {
            get
            {
                string title = string.Empty;                
                // Example: with modify rights but the lock held elsewhere, bReadOnly is true, so
                // the read-only title is returned.
                if (this.bReadOnly)
                    title = this.strRcReadOnlyTitle;
                else
                    title = this.strRcTitle;
                
                return title;
            }
        }
        #endregion

        #region Events
        protected override void OnPreInit(EventArgs e)
        {
            // Set ahead of base.OnPreInit; Page_Load's catch lets InvalidAppServerSessionException
            // pass through unchanged.
            this.InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.ThrowException;
            base.OnPreInit(e);
        }
        protected override void OnInit(EventArgs e)
        {
            // Hooks Page_Load to Load before the base init runs.
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            this.IsDialog = true;
            try
            {
                this.EmbedScriptResource(ResourceType.Stylesheet);
                // A non-numeric docID makes the conversion throw, and the general catch below
                // handles it.
                this.nDocumentHandle = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "docID"));
                // Runs before the service call, so the labels are already filled when the response
                // is read.
                TranslateStrings();

                if (MeldanixWebUtility.QueryStringOrForm(Request, "fromOLEMenu") != null)
                {
                    fromOLEMenu = true;
                }

                string openAsDialogRequestValue = Request.QueryString["openAsDialog"];
                if (openAsDialogRequestValue != null)
                {
                    // Convert.ToBoolean accepts only true/false text in any letter case; any other
                    // value throws into the general catch.
                    this.openAsDialog = Convert.ToBoolean(openAsDialogRequestValue);
                }

                //Form 1 is embedded in Content1, therefore AllContent is a div with attributes to the form. Any dynamic css applied to the content of the form (Div Layout) would need to be added to AllContent div.
                Meldanix.Public.IRequest request = Meldanix.Applications.Web.MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ViewKeywordsDlg\\InitializeKeywordPanel");
                request.AddParameter("docID", this.nDocumentHandle);

                // The initialize request goes out together with a lock request for the same
                // document; the service response and the lock result return as one object.
                DocumentLockStatusResponse lockStatus = DocumentLockExtensions.ExecuteWithInsertedLockRequest(MeldanixBasePage.Soa, request, this.nDocumentHandle);
                Meldanix.Public.IResponse response = lockStatus.OriginalResponse;

                // A null allowView value converts to false, so the keywords are refused.
                bool allowView = Convert.ToBoolean(response.Parameters.Values["allowView"]);
                if (!allowView)
                {
                    Response.Write(this.Localize("STR_RC_ERRORDISPLAYINGKEYWORDS", EscapeType.HtmlEncode));
                    Response.End();
                }
                else
                {
                    strRcCurrentDocDate = Convert.ToString(response.Parameters.Values["documentDate"]);
                    if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
                    {
                        // Puts a right-to-left mark after each slash so the date parts keep their
                        // order; d/m/y becomes d/ then mark, m/ then mark, y.
                        strRcCurrentDocDate = strRcCurrentDocDate.Replace("/", "/" + '\u200F');
                    }
                    // Digits are substituted first, then the text is HTML-encoded, then RTL
                    // markers are added, so the markers are not themselves encoded.
                    strDocumentName = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(response.Parameters.Values["documentName"]))), true);
                    strWhichDoctype = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(response.Parameters.Values["documentTypeName"]))), true);
                    nDocumentType = Convert.ToInt64(response.Parameters.Values["documentTypeID"]);
                    // Example: allowModify true but lock refused still gives read-only; both must
                    // hold for editing.
                    bReadOnly = (!Convert.ToBoolean(response.Parameters.Values["allowModify"]) || !lockStatus.IsLockGranted);
                    lockMessage = lockStatus.ConstructLockMessage("STR_RC_LOCKED_BY_SYSTEM_EDIT_KEYWORD_VALUES", "STR_RC_KEYWORD_EDIT_LOCKED_BY_ANOTHER_USER");

                    this.KeywordPanel.Mode = KeywordPanelMode.ViewKeywords;
                    // Auto shows the MIKGs expanded
                    this.KeywordPanel.Configuration.AutoShowMIKGs = Convert.ToBoolean(response.Parameters.Values["autoExpandMIKG"]);

                    if (bReadOnly)
                    {
                        // We don't want to edit keywords if we cannot modify
                        this.KeywordPanel.Configuration.EnableInputs = false;
                        // Together with the disabled inputs, this also blocks duplicating entries,
                        // and the date picker is locked too.
                        this.KeywordPanel.Configuration.DisableDuplicate = true;
                        this.DatePicker.ReadOnly = true;
                    }
                }
            }
            catch(Meldanix.Applications.Web.SOA.InvalidAppServerSessionException)
            {
                // Rethrow to allow a redirect to the login page for a new session
                throw;
            }
            catch(Exception ex)
            {
                // Logs the exception at error level before writing the localized error text and
                // ending the response.
                ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                this.Response.Write(this.Localize("STR_RC_ERRORDISPLAYINGKEYWORDS", EscapeType.HtmlEncode));
                this.Response.End();
            }

            // The stylesheet went in at the start of the try; script and runtime resources are
            // added after the keyword data is loaded.
            this.EmbedScriptResource(ResourceType.Javascript);
            this.EmbedScriptResource(ResourceType.Runtime);
        }
        #endregion

        #region Methods
        private void TranslateStrings()
        {
            // The date-format prompt, close label and the three mask strings use JavaScript
            // encoding; all other labels use HTML encoding.
            this.strRcEnterDateFormat = this.Localize("STR_RC_ENTERDATEFORMAT", EscapeType.JavascriptStringEncode);
            this.strRcDocument = this.Localize("STR_RC_DOCUMENT", EscapeType.HtmlEncode);
            this.strRcDocumentType = this.Localize("STR_RC_DOCUMENTTYPE", EscapeType.HtmlEncode);
            this.strRcDocumentDate = this.Localize("STR_RC_DOCUMENTDATE", EscapeType.HtmlEncode);
            this.strRcTitle = this.Localize("STR_RC_ADDMODIFYKEYWORDS", EscapeType.HtmlEncode);
            this.strRcReadOnlyTitle = this.Localize("STR_RC_VIEWKEYWORDS", EscapeType.HtmlEncode);
            this.strRcCancel = this.Localize("STR_RC_CANCEL", EscapeType.HtmlEncode);
            this.strRcClose = this.Localize("STR_RC_CLOSE", EscapeType.JavascriptStringEncode);
            this.strRcSave = this.Localize("STR_RC_SAVE", EscapeType.HtmlEncode);
            this.strRcCalendarToolTip = this.Localize("STR_RC_CALENDARTOOLTIP", EscapeType.HtmlEncode);
            this.strRcYear = this.Localize("STR_RC_YEAR", EscapeType.HtmlEncode);
            this.strRcKeywords = this.Localize("STR_RC_KEYWORDS", EscapeType.HtmlEncode);

            this.strRcUnmask = this.Localize("STR_RC_KEYWORDMASK_UNMASK", EscapeType.JavascriptStringEncode);
            this.strRcRemask = this.Localize("STR_RC_KEYWORDMASK_REMASK", EscapeType.JavascriptStringEncode);
            this.strRcMaskUnsavedChanges = this.Localize("STR_RC_KEYWORDMASK_DISCARD_CHANGES", EscapeType.JavascriptStringEncode);


            // Month names in calendar order, January first.
            string[] months = { this.Localize("STR_RC_JANUARY", EscapeType.HtmlEncode),
                this.Localize("STR_RC_FEBRUARY", EscapeType.HtmlEncode),
                this.Localize("STR_RC_MARCH", EscapeType.HtmlEncode),
                this.Localize("STR_RC_APRIL", EscapeType.HtmlEncode),
                this.Localize("STR_RC_MAY", EscapeType.HtmlEncode),
                this.Localize("STR_RC_JUNE", EscapeType.HtmlEncode),
                this.Localize("STR_RC_JULY", EscapeType.HtmlEncode),
                this.Localize("STR_RC_AUGUST", EscapeType.HtmlEncode),
                this.Localize("STR_RC_SEPTEMBER", EscapeType.HtmlEncode),
                this.Localize("STR_RC_OCTOBER", EscapeType.HtmlEncode),
                this.Localize("STR_RC_NOVEMBER", EscapeType.HtmlEncode),
                this.Localize("STR_RC_DECEMBER", EscapeType.HtmlEncode)
            };

            // Joined into one comma-separated string, for example "January,February,…,December"
            // with eleven commas for twelve names.
            this.strRcMonths = string.Join(",", months);
        }
        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// Only wires Page_Load to the Load event.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
