/*
 * Builds the create-new-document dialog from an existing source document. On the first,
 * non-postback load, Page_Load reads the source IDs and options from the query string or form and
 * checks the requested page range. It then asks the server to initialize the dialog while taking a
 * lock on the source document, copies the response values into protected fields through
 * ParseResponse, and shows, hides, checks or disables the dialog's options in ConfigureUI.
 * InitializeCreateNewDocumentRequest stores the lock result, so it must run before ConfigureUI
 * reads it. On postback nothing is reloaded, so these fields keep their empty defaults.
 */
using System;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Applications.Web.SOA;
using System.Web.UI.HtmlControls;
using Meldanix.Common;
using System.Text.RegularExpressions;
using Meldanix.Public;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// This class is responsible for the create new document dialog.
    /// It allows for assignment of document keywords. 
    /// </summary>
    public partial class CreateNewDocument : WebClientBase
    {
        #region Protected Members

        /// <summary>
        /// Localized captions filled by TranslateStrings; they stay empty on postback because
        /// TranslateStrings runs only on the first load.
        /// </summary>
        protected string strRcTitle = string.Empty;
        protected string strRcSourceDocument = string.Empty;
        protected string strRcSourceDocumentType = string.Empty;
        protected string strRcCreateNewDocument = string.Empty;
        protected string strRcClearKeywords = string.Empty;
        protected string strRcCancel = string.Empty;
        protected string strRcDocumentDate = string.Empty;
        protected string strRcCreateFromPages = string.Empty;
        protected string strRcEnterDateFormat = string.Empty;
        protected string strRcSelectPagesInvalid = string.Empty;
        protected string strRcCreateRevisionOfOriginalDocument = string.Empty;
        protected string strRcInitiateWorkflow = string.Empty;
        protected string strRcDeletePageCheckBox = string.Empty;
        protected string strRcUnmask = string.Empty;
        protected string strRcRemask = string.Empty;
        protected string strRcMaskUnsavedChanges = string.Empty;
        protected string strRcPageRangeError = string.Empty;
        protected string strRcPageRangeNotAllowed = string.Empty;
        /// <summary>
        /// Source document facts copied from the server response in ParseResponse; the ID fields
        /// stay at zero until Page_Load or ParseResponse sets them.
        /// </summary>
        protected bool sourceDocumentTypeRevisable = false;
        protected string sourceDocumentType = string.Empty;
        protected string sourceDocumentDate = string.Empty;
        protected string sourceDocumentName = string.Empty;
        protected string strRcKeywords = string.Empty;
        protected long sourceDocumentID;
        protected long sourceDocumentTypeID;
        protected long sourceRevisionID;
        protected long sourceRenditionID;
        protected long sourcePageCount;
        protected bool sourceIsReadOnly = false;
        protected bool sourceDocumentTypeHasComments = false;
        protected bool sourceDocumentTypeForceComment = false;
        /// <summary>
        /// Starts true and is replaced with the lock grant from InitializeCreateNewDocumentRequest;
        /// ConfigureUI disables the revise and delete options when it is false.
        /// </summary>
        protected bool lockAcquiredOnSourceDocument = true;
        protected string lockMessage = String.Empty;
        protected bool userCanViewDocumentKeywords = false;
        protected bool isWorkflowLicensed = false;
        protected bool manageLocking = false;
        protected bool forceWorkflowOnImport = false;
        protected bool userCanDeleteSourceDocumentPages = false;
        protected bool allowDeleteByDefault = false;
        protected bool userCanCreateRevisions = false;
        /// <summary>
        /// Request flags read in Page_Load; when fromDeletePage is set, ConfigureUI fixes the page
        /// range input to newPageRange and disables it.
        /// </summary>
        protected bool fromWopi = false;
        protected bool fromDeletePage = false;
        protected string newPageRange = String.Empty;
        protected string pageOperationsComment = String.Empty;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Hooks Page_Load to the Load event before the base initialization runs, so the handler is
        /// in place when the page raises Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Responsible for all loading of data and translating
        /// of strings.  Also, this is where the keyword panel
        /// is initialized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            EmbedScriptResource(ResourceType.ClientJs);
            IsDialog = true;
            // All loading, validation and configuration happen only on the first request; a
            // postback skips the whole block.
            if (!IsPostBack)
            {
                // Convert turns a missing value into 0 or false, so an absent sourceDocumentID is
                // sent to the server as 0. The rendition and revision IDs read here are only
                // request inputs; ParseResponse later replaces both with the values the server
                // returns.
                sourceDocumentID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(
                    Request, "sourceDocumentID"));
                sourceRenditionID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(
                    Request, "sourceRenditionID"));
                sourceRevisionID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(
                    Request, "sourceRevisionID"));
                sourceRevisionID = Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(
                    Request, "sourceRevisionID"));
                fromWopi = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "fromWopi"));
                fromDeletePage = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "fromDeletePage"));
                newPageRange = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(Request, "newPageRange"));
                // The comment is JavaScript-string-encoded, so quotes and backslashes are escaped
                // before the value can sit inside a script string.
                pageOperationsComment = HttpUtility.JavaScriptStringEncode(MeldanixWebUtility.QueryStringOrForm(Request, "comment"));
                // Strings are translated before the try block, so the captions exist even if the
                // server request below fails.
                TranslateStrings();
                try
                {
                    // An empty or missing range passes; a malformed one such as "1-,3" throws here
                    // and ends in the generic failure message below, before any server request or
                    // lock is made.
                    if (!IsPageRangeValidFormat(newPageRange))
                    {
                        throw new Exception("Page range is not formatted correctly.");
                    }

                    // Execute the request for the document source.
                    IResponse response = InitializeCreateNewDocumentRequest();
                    // ParseResponse must run before ConfigureUI, which depends on the page count,
                    // rendition, revisability and rights it sets.
                    ParseResponse(response);

                    // Keyword panel settings are applied only when the server reports that the
                    // user may view document keywords; otherwise the panel keeps its defaults.
                    if (userCanViewDocumentKeywords)
                    {
                        this.KeywordPanel.Mode = Meldanix.Controls.Web.KeywordPanel.KeywordPanelMode.Reindexing;
                        this.KeywordPanel.Configuration.AutoShowMIKGs = Convert.ToBoolean(response.Parameters.Values["autoExpandMIKG"]);
                    }

                    ConfigureUI();
                }
                catch (System.Exception ex) when (!(ex is InvalidAppServerSessionException))
                {
                    // The filter lets InvalidAppServerSessionException pass through uncaught;
                    // every other failure is logged, replaced by a localized failure message, and
                    // the response is ended, so the dialog markup is not rendered.
                    ErrorViewerWriter.Write(ex);
                    Response.Write(Localize("STR_FAILCREATENEWDOCREQUEST"));
                    Response.End();
                }
            }
        }

        /// <summary>
        /// Parses the response from a successful SOA request and sets important variables correctly
        /// </summary>
        /// <param name="initializeCreateDocumentResponse">The SOA response from executing a
        /// CreateNewDocument request.  This response contains
        /// parameter values for calculating whether controls and variables are Enabled, auto-checked, etc.</param>
        private void ParseResponse(IResponse initializeCreateDocumentResponse)
        {
            // Each value is read by key from the response parameters and converted; a null value
            // converts to false or 0.
            isWorkflowLicensed = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["isWorkflowLicensed"]);
            forceWorkflowOnImport = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["forceWorkflowOnImport"]);
            userCanDeleteSourceDocumentPages =
                Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["userCanDeleteSourceDocumentPages"]);
            allowDeleteByDefault =
                Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["allowDeleteByDefault"]);
            userCanCreateRevisions = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["userCanCreateRevisions"]);
            sourceDocumentTypeHasComments = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentTypeHasComments"]);
            sourceDocumentTypeForceComment = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentTypeForceComment"]);
            sourceRevisionID = System.Convert.ToInt64(initializeCreateDocumentResponse.Parameters.Values["sourceRevisionID"]);
            sourceRenditionID = System.Convert.ToInt64(initializeCreateDocumentResponse.Parameters.Values["sourceRenditionID"]);
            // Display names get digit substitution first, then HTML encoding, and the RTL markers
            // last, so the markers themselves are not encoded.
            sourceDocumentName = DateTimeFormatUtility.AddRTLUnicodeMarkers(
                HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(
                Convert.ToString(initializeCreateDocumentResponse.Parameters.Values["sourceLocalizedName"]))));
            sourceDocumentType = DateTimeFormatUtility.AddRTLUnicodeMarkers(
                HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(
                Convert.ToString(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentTypeName"]))));
            sourceDocumentTypeID = System.Convert.ToInt64(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentTypeID"]);
            sourceDocumentTypeRevisable = System.Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentTypeRevisable"]);
            sourcePageCount = System.Convert.ToInt64(initializeCreateDocumentResponse.Parameters.Values["sourcePages"]);
            // The date string is kept as returned here; ConfigureUI adds right-to-left marks to it
            // when the culture needs them.
            sourceDocumentDate = Convert.ToString(initializeCreateDocumentResponse.Parameters.Values["sourceDocumentDate"]);
            sourceIsReadOnly = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["sourceIsReadOnly"]);
            userCanViewDocumentKeywords = Convert.ToBoolean(initializeCreateDocumentResponse.Parameters.Values["userCanViewDocumentKeywords"]);
        }

        private void ConfigureUI()
        {
            // For RTL support
            if (System.Globalization.CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
            {
                // Right-to-left cultures get a right-to-left mark (U+200F) after each slash, so a
                // value shaped a/b/c becomes a/RLM b/RLM c and its parts keep their order on
                // display.
                sourceDocumentDate = sourceDocumentDate.Replace("/", "/\u200F");
            }

            // Set up the document type drop-down
            DocTypeSelect.DefaultDocTypeID = sourceDocumentTypeID;

            // The workflow option is hidden when workflow is not licensed, and also when it is
            // licensed but forced on import; it stays visible only for licensed, unforced
            // workflow.
            if (!isWorkflowLicensed || (isWorkflowLicensed && forceWorkflowOnImport))
            {
                initiateWorkflowContent.Style.Add("display", "none");
            }

            // Hide the From Page Range options if the source is not a multi-page TIFF.
            FileTypes documentExtensionType = (FileTypes)Enum.Parse(typeof(FileTypes), sourceRenditionID.ToString());
            // The rendition ID returned by the server is read as a FileTypes value; the page range
            // row shows only for a TIFF rendition whose page count is not 1.
            if (documentExtensionType != FileTypes.TIFF || this.sourcePageCount == 1)
            {
                pageRangeContent.Style.Add("display", "none");
            }

            // Hide the revise original document options if source cannot be revised
            if (!sourceDocumentTypeRevisable)
            {
                reviseOriginalDocumentContent.Style.Add("display", "none");
            }

            // Hide the delete pages from original document options if source's pages cannot be deleted
            if (!(userCanDeleteSourceDocumentPages && sourcePageCount != 1 && documentExtensionType != FileTypes.HTML) ||
                sourceIsReadOnly)
            {
                // Reached unless the user may delete pages, the page count is not 1, the rendition
                // is not HTML and the source is not read-only; for example, a 3-page TIFF with
                // delete rights and no read-only flag keeps the option visible.
                deletePagesFromOriginalDocumentContent.Style.Add("display", "none");
            }
            else
            {
                // With delete-by-default on, the delete box starts checked and the revise box is
                // disabled.
                if (this.allowDeleteByDefault)
                {
                    // If the option is enabled, the default behavior should be to auto-check the delete option
                    // when there is more than one page in the document.
                    reviseOriginalDocument.Disabled = true;
                    deletePagesFromOriginalDocument.Checked = true;
                }
            }

            // Disable delete/revise if a lock was not acquired
            if (!lockAcquiredOnSourceDocument)
            {
                // Without a lock, both page-changing options are disabled and marked with a
                // localized locked note, even if the blocks above enabled them; a delete box
                // checked by default stays checked but disabled.
                this.deletePagesFromOriginalDocument.Disabled = true;
                this.deletePagesFromOriginalDocumentLabel.Attributes.Add("class", "disabled");
                this.reviseOriginalDocument.Disabled = true;
                this.reviseOriginalDocumentLabel.Attributes.Add("class", "disabled");

                string lockedMessage = "(" + Localize("STR_RC_LOCKED") + ")";

                this.lockReviseMessage.InnerHtml = lockedMessage;
                this.lockDeleteMessage.InnerHtml = lockedMessage;
            }

            // Coming from a delete-page action hides and unchecks workflow, revise and delete, and
            // fixes the page range to newPageRange; this runs after the lock block, so it
            // overrides those states.
            if (fromDeletePage)
            {
                initiateWorkflowContent.Style.Add("display", "none");
                reviseOriginalDocumentContent.Style.Add("display", "none");
                reviseOriginalDocument.Checked = false;
                deletePagesFromOriginalDocumentContent.Style.Add("display", "none");
                deletePagesFromOriginalDocument.Checked = false;
                pageRange.Value = newPageRange;
                pageRange.Disabled = true;
            }
            else
            {
                // Otherwise the range defaults to all pages, for example "1-12" for a 12-page
                // source.
                pageRange.Value = string.Format("{0}-{1}", 1, sourcePageCount);
            }

            // Configure the date picker control
            this.DatePicker.Title = Localize("STR_RC_DOCUMENTDATE");
        }

        private IResponse InitializeCreateNewDocumentRequest()
        {
            // Builds the dialog initialization request with the three source IDs as they were read
            // from the request.
            IRequest request = WebClientBase.Soa.CreateRequest("OnBase\\Client", "DocumentImport\\InitializeCreateNewDocumentDialog");
            request.AddParameter("sourceDocumentID", sourceDocumentID);
            request.AddParameter("sourceRenditionID", sourceRenditionID);
            request.AddParameter("sourceRevisionID", sourceRevisionID);

            // The request is executed together with a lock request on the source document. The
            // grant flag is kept, along with a lock message built from the system and another-user
            // string keys. The server's own response is returned for ParseResponse.
            var lockResponse = WebClientBase.Soa.ExecuteWithInsertedLockRequest(request, sourceDocumentID);
            this.lockAcquiredOnSourceDocument = lockResponse.IsLockGranted;
            this.lockMessage = lockResponse.ConstructLockMessage("STR_RC_LOCKED_BY_SYSTEM_CREATE_NEW_DOCUMENT",
                "STR_RC_CREATENEWDOCUMENT_LOCKED_BY_ANOTHER_USER");
            return lockResponse.OriginalResponse;
        }

        /// <summary>
        /// Localizes the necessary strings.
        /// </summary>
        private void TranslateStrings()
        {
            // Some entries pass EscapeType.HtmlEscapeQuotes while the rest use the single-argument
            // Localize; the title and the create button share one key.
            strRcEnterDateFormat = Localize("STR_RC_ENTERDATEFORMAT", EscapeType.HtmlEscapeQuotes);
            strRcSourceDocument = Localize("STR_SourceDocument");
            strRcSourceDocumentType = Localize("STR_SOURCE_DOCUMENT_TYPE");
            strRcDocumentDate = Localize("STR_RC_DOCUMENTDATE");
            strRcCreateFromPages = Localize("STR_RC_CREATEFROMPAGES");
            strRcTitle = Localize("STR_RC_CREATENEWDOCUMENT");
            strRcCancel = Localize("STR_RC_CANCEL");
            strRcCreateNewDocument = Localize("STR_RC_CREATENEWDOCUMENT");
            strRcClearKeywords = Localize("STR_RC_CLEARKEYWORDS");
            strRcCreateRevisionOfOriginalDocument = Localize("STR_RC_CREATEASREVISIONOFORIGINALDOCUMENT");
            strRcSelectPagesInvalid = Localize("STR_RC_SELECTPAGESINVALID", EscapeType.HtmlEscapeQuotes);
            strRcInitiateWorkflow = Localize("STR_RC_INITIATEWORKFLOW");
            strRcDeletePageCheckBox = Localize("STR_RC_DELETEPAGECHECKBOX");
            strRcPageRangeError = Localize("STR_RC_ENTERAVALIDPAGERANGE", EscapeType.HtmlEscapeQuotes);
            strRcPageRangeNotAllowed = Localize("STR_RC_PAGERANGENOTALLOWED", EscapeType.HtmlEscapeQuotes);

            // Keywords
            this.strRcKeywords = Localize("STR_RC_KEYWORDS");
            this.strRcUnmask = Localize("STR_RC_KEYWORDMASK_UNMASK", EscapeType.HtmlEscapeQuotes);
            this.strRcRemask = Localize("STR_RC_KEYWORDMASK_REMASK", EscapeType.HtmlEscapeQuotes);
            this.strRcMaskUnsavedChanges = Localize("STR_RC_KEYWORDMASK_DISCARD_CHANGES", EscapeType.HtmlEscapeQuotes);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns true for null, empty or whitespace input, so having no range counts as valid.
        /// Spaces are removed before matching, then the pattern accepts comma-separated page
        /// numbers or start-end ranges: "1-5, 7" becomes "1-5,7" and matches, while "1-5," or "a-3"
        /// do not. Only the shape is checked, not the order of the numbers or the page count.
        /// </summary>
        private bool IsPageRangeValidFormat(string pageRange)
        {
            // Validate that the page range is in a valid format (ex: 1-5, 7-10, etc)
            if (string.IsNullOrWhiteSpace(pageRange))
            {
                return true;
            }

            pageRange = pageRange.Replace(" ", "");
            Regex regularExpression = new Regex(@"^(\d+|\d+-\d+)(,(\d+|\d+-\d+))*$");
            if (regularExpression.IsMatch(pageRange))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
