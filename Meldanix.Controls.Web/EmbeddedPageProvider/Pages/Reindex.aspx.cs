/*
 * Runs a reindex dialog page. On load it reads posted and query-string values and sends an
 * initialize request to the reindexing service, together with a lock request for the document. If
 * the document is missing, the user lacks the reindex right, or a lock or server message comes
 * back, it writes a small alert-and-close script page instead of the normal page. Otherwise it
 * fills the page fields, the document type option markup, the file type drop-down and an optional
 * app enabler panel. Two ReindexTo methods, callable from client script, ask the service to switch
 * document type and return newly rendered keyword panel HTML.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Globalization;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities.ClientSideAccess;
using Meldanix.Common;
using Meldanix.Controls.Web.AppEnabler;
using Meldanix.Controls.Web.DatePicker;
using Meldanix.Controls.Web.KeywordPanel;
using Meldanix.Applications.Web.Locking;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using MeldanixWebControls = Meldanix.Controls.Web;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Summary description for Reindex.
    /// </summary>
    [ClientSideMethodEnabled]
    public class Reindex : WebClientBase
    {
        /// <summary>
        /// File type IDs compared with nFileTypeID in PopulateDocTypeDropDown; a document using
        /// either one is offered only its current document type.
        /// </summary>
        private const long DocInWorkOldFileTypeId = 57;
        private const long DocOutWorkOldFileTypeId = 58;

        /// <summary>
        /// Localized labels and messages, all empty until TranslateStrings runs near the start of
        /// Page_Load.
        /// </summary>
        protected string strRcTitle = String.Empty;
        protected string strRcDocument = String.Empty;
        protected string strRcDocumentType = String.Empty;
        protected string strRcYear = String.Empty;
        protected string strRcDocumentDate = String.Empty;
        protected string strRcDocumentDateJS = String.Empty;
        protected string strRcFileType = String.Empty;
        protected string strMonths = String.Empty;
        protected string strRcReindex = String.Empty;
        protected string strRcReindexSuccessful = String.Empty;
        protected string strRcReindexFailed = String.Empty;
        protected string strRcRightsReindex = String.Empty;
        protected string strRcErrorReindexing = String.Empty;
        protected string strRcClearKeywords = String.Empty;
        protected string strRcClose = String.Empty;
        protected string strRcCheckoutAnotherUser = String.Empty;
        protected string strRcCurrentlyCheckedOut = String.Empty;
        protected string strRcEnterDateFormat = String.Empty;
        protected string rcCalendarToolTip = String.Empty;
        protected string strRcInitiateWorkflow = String.Empty;
        protected string strRcKeysetLookup = String.Empty;
        protected string strRcKeywords = String.Empty;
        protected string strRcUnmask = String.Empty;
        protected string strRcRemask = String.Empty;
        protected string strRcMaskUnsavedChanges = String.Empty;
        protected string strRcManagedByDocRetention = String.Empty;
        /// <summary>
        /// Set from the initialize response; the date may get right-to-left marks and the name is
        /// HTML-encoded before it is stored.
        /// </summary>
        protected string strDocumentName = String.Empty;
        protected string strDocumentDate = String.Empty;
        /// <summary>
        /// Raw option markup built by PopulateDocTypeDropDown, not a server control.
        /// </summary>
        protected string strDropDown = String.Empty;
        protected string strFileTypeChangeWarning = String.Empty;
        protected string strFileTypeModifiedViewerWarning = String.Empty;
        /// <summary>
        /// Starts at -1, then takes the posted fileTypeID, and is finally replaced by the service's
        /// fileTypeId on the normal load path.
        /// </summary>
        protected long nFileTypeID = -1;  // the fileTypeID that the documents is currently using
        /// <summary>
        /// Taken from the documentRetention value of the initialize response.
        /// </summary>
        protected bool hasDocRetention = false;
        /// <summary>
        /// Set to the success or failure text only when the form posts a success value.
        /// </summary>
        protected string strValidationMsg = String.Empty;

        /// <summary>
        /// -1 marks the value as not yet resolved by nOriginalFileTypeID.
        /// </summary>
        private long _nOriginalFileTypeID = -1; // The original fileTypeID
        protected long nDocumentType;  // the documentType the executing the reindex
        /// <summary>
        /// -1 when no revisionID is posted; replaced by the service's revisionId on the normal load
        /// path.
        /// </summary>
        protected long nRevisionID = -1;
        protected bool fromOLEMenu = false;
        /// <summary>
        /// These flags are read from the query string only when FromWorkflow is true; otherwise
        /// they stay false.
        /// </summary>
        protected bool bEnableDocTypeOnly = false;
        protected bool bDisplayDocTypeReadOnly = false;
        /// <summary>
        /// Read from reindexPop; when true, showCloseButton returns false.
        /// </summary>
        protected bool bFromReindexPop = false;
        /// <summary>
        /// Holds the refresh script after a post that carries a success value; otherwise empty.
        /// </summary>
        protected string script = String.Empty;

        private bool _initiateWF = false;

        /// <summary>
        /// Each of these caches starts at a marker (null or -1) meaning its property has not read
        /// the request yet.
        /// </summary>
        private string userInterfaceKey = null;
        private long _defaultDocumentTypeId = -1;
        private long _documentHandle = -1;
        private bool? _fromWorkflow;
        private string _kwKey = null;
        private string _keywordPanelViewType = null;

        protected HtmlForm Form1;
        protected HtmlGenericControl reIndexContent;
        protected HtmlGenericControl fileTypeSelection;
        protected DropDownList selFileType;
        protected MeldanixWebControls.DatePicker.DatePicker DatePicker;
        protected HtmlGenericControl divInitWF;
        protected HtmlInputCheckBox initiateWF;
        protected MeldanixWebControls.KeywordPanel.KeywordPanel KeywordPanel;
        protected Panel pnlAppEnabler;

        #region Properties

        /// <summary>
        /// Resolved on first read. The posted originalFileTypeID wins; otherwise the property
        /// copies nFileTypeID as it is at that moment. Because -1 is also the unresolved marker, a
        /// copied -1 is worked out again on the next read.
        /// </summary>
        protected long nOriginalFileTypeID
        {
            get
            {
                if (_nOriginalFileTypeID == -1)
                {
                    if (StringUtils.IsNotNullOrEmpty(Request.Form["originalFileTypeID"]))
                    {
                        // Convert.ToInt64 throws on text that is not a number.
                        _nOriginalFileTypeID = Convert.ToInt64(Request.Form["originalFileTypeID"]);
                    }
                    else
                    {
                        _nOriginalFileTypeID = nFileTypeID;
                    }
                }

                return _nOriginalFileTypeID;
            }
        }

        /// <summary>
        /// True unless the query string holds suppressPromptForAutofill. For example, "true" yields
        /// false and "false" yields true; any other text throws in Convert.ToBoolean.
        /// </summary>
        protected bool ShowAutoFillWarning
        {
            get
            {
                bool showAutoFillWarning = true;

                if (Request.QueryString["suppressPromptForAutofill"] != null)
                {
                    showAutoFillWarning = !Convert.ToBoolean(Request.QueryString["suppressPromptForAutofill"]);
                }

                return showAutoFillWarning;
            }
        }

        protected bool FileTypeChanged
        {
            get
            {
                // A missing fileTypeChanged field gives false; only its presence leads to parsing.
                return Request.Form["fileTypeChanged"] != null ? Convert.ToBoolean(Request.Form["fileTypeChanged"]) : false;
            }
        }

        protected bool ReIndexSuccess
        {
            get
            {
                // Same rule as FileTypeChanged, applied to the posted success field.
                return Request.Form["success"] != null ? Convert.ToBoolean(Request.Form["success"]) : false;
            }
        }

        protected bool showCloseButton
        {
            get
            {
                // The close button is hidden whenever the page was opened with reindexPop set to
                // true.
                return !bFromReindexPop;
            }
        }

        private bool InitiateWorkflow
        {
            get
            {
                return _initiateWF;
            }
            set
            {
                _initiateWF = value;
                // Hides the initiate-workflow container when set to true and clears the inline
                // display when false. It needs divInitWF to exist, which holds from Page_Load on.
                divInitWF.Style.Add("display", _initiateWF ? "none" : "");
            }
        }

        /// <summary>
        /// Provides the current UIKey; if none is given, returns an empty string.
        /// </summary>
        protected string UserInterfaceKey
        {
            get
            {
                if (userInterfaceKey == null)
                {
                    // Guid.Parse throws on text that is not a GUID. A valid key is stored in the
                    // standard lower-case hyphenated form, so a braced key becomes plain. A
                    // missing key is cached as an empty string.
                    userInterfaceKey = StringUtils.IsNotNullOrEmpty(Request.QueryString["userInterfaceKey"]) ? Guid.Parse(Request.QueryString["userInterfaceKey"]).ToString() : string.Empty;
                }
                return userInterfaceKey;
            }
        }

        protected long DefaultDocumentTypeID
        {
            get
            {
                if (_defaultDocumentTypeId < 0)
                {
                    // The key "defaulDocumentTypeId" is read exactly as spelled, from the query
                    // string or the form. A missing value caches 0, which is not below zero, so
                    // the request is not read again.
                    _defaultDocumentTypeId = StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(Request, "defaulDocumentTypeId")) ? Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "defaulDocumentTypeId")) : 0;
                }
                return _defaultDocumentTypeId;
            }
        }

        protected long DocumentHandle
        {
            get
            {
                if (_documentHandle < 0)
                {
                    // A missing dochandle caches 0. Page_Load may later replace the value through
                    // the private setter with a positive parentDocID.
                    _documentHandle = StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(Request, "dochandle")) ? Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(Request, "dochandle")) : 0;
                }
                return _documentHandle;
            }

            // Used only by Page_Load when a positive parentDocID is posted.
            private set
            {
                _documentHandle = value;
            }
        }

        protected bool FromWorkflow
        {
            get
            {
                if (!_fromWorkflow.HasValue)
                {
                    // Read from the query string only. A missing or empty value is cached as
                    // false.
                    _fromWorkflow = StringUtils.IsNotNullOrEmpty(Request.QueryString["fromWorkflow"]) ? Convert.ToBoolean(Request.QueryString["fromWorkflow"]) : false;
                }
                return _fromWorkflow.Value;
            }
        }

        /// <summary>
        /// The supplied security token for document security override.
        /// It is acquired from the query string. If none is present,
        /// it assigns to an empty string.
        /// </summary>
        protected string SecurityToken
        {
            // Stays null until Page_Load runs. It is then replaced by the service's returnToken
            // whenever the initialize response carries one.
            get;
            private set;
        }

        /// <summary>
        /// A key that can used to identify a keyword set.
        /// </summary>
        protected string KeywordKey
        {
            get
            {
                if (_kwKey == null)
                {
                    // The UI key takes precedence; otherwise a workflow call gets "WF_" plus the
                    // handle, so handle 1234 gives "WF_1234"; any other case gives empty. The
                    // result is cached, so a later change to DocumentHandle does not alter it.
                    _kwKey = string.Empty;
                    //note: assuming it never will make DocHandle to workflow mapping
                    if (UserInterfaceKey != String.Empty)
                    {
                        _kwKey = UserInterfaceKey;
                    }
                    else if (FromWorkflow)
                    {
                        _kwKey = "WF_" + DocumentHandle.ToString();
                    }

                }

                return _kwKey;
            }
        }

        protected string KeywordPanelViewType
        {
            get
            {
                if (_keywordPanelViewType == null)
                {
                    // Caches the configuration value. If the configuration returns null, the value
                    // is read again on every access.
                    _keywordPanelViewType = WebConfiguration["KeywordPanelViewType"];
                }
                return _keywordPanelViewType;
            }
        }

        #endregion

        #region Page Events

        /// <summary>
        /// The order of steps matters. Strings must be translated before any alert uses them, and
        /// posted IDs must be read before the initialize request is built. On the no-right and
        /// message paths the response is flushed and suppressed, but execution continues to the
        /// script embedding at the end. Only the not-found path stops at Response.End.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Initializes the KeywordPanel control
            KeywordPanel.Mode = MeldanixWebControls.KeywordPanel.KeywordPanelMode.Reindexing;
            IsDialog = true;

            string securityToken = Request.QueryString["securityToken"];
            SecurityToken = StringUtils.IsNotNullOrEmpty(securityToken) ? securityToken : String.Empty;

            // Only the field's presence counts, so even an empty posted value sets the flag.
            if (Request.Form["fromOLEMenu"] != null)
                fromOLEMenu = true;

            TranslateStrings();

            // A missing reindexPop value converts to false.
            bFromReindexPop = Convert.ToBoolean(MeldanixWebUtility.QueryStringOrForm(Request, "reindexPop"));

            if (FromWorkflow)
            {
                if (Request.QueryString["enableDocTypeOnly"] != null)
                {
                    // With enableDocTypeOnly true, the keyword inputs are disabled and the date
                    // picker becomes read-only.
                    bEnableDocTypeOnly = Convert.ToBoolean(Request.QueryString["enableDocTypeOnly"]);
                    KeywordPanel.Configuration.EnableInputs = !bEnableDocTypeOnly;
                    DatePicker.ReadOnly = bEnableDocTypeOnly;
                }

                //We want the document type drop down to be editable, but we just don't want to include it in the search
                if (Request.QueryString["displayDocTypeReadOnly"] != null)
                {
                    bDisplayDocTypeReadOnly = Convert.ToBoolean(Request.QueryString["displayDocTypeReadOnly"]);
                }
            }

            // Posted revision and file type IDs seed the initialize request; -1 means none was
            // posted.
            nRevisionID = StringUtils.IsNotNullOrEmpty(Request.Form["revisionID"]) ? Convert.ToInt64(Request.Form["revisionID"]) : -1;
            nFileTypeID = StringUtils.IsNotNullOrEmpty(Request.Form["fileTypeID"]) ? Convert.ToInt64(Request.Form["fileTypeID"]) : -1;

            // A positive parentDocID replaces the document handle taken from dochandle; zero or
            // negative values are ignored.
            if (Request.Form["parentDocID"] != null)
            {
                long nParentDocID = Convert.ToInt64(Request.Form["parentDocID"]);

                if (nParentDocID > 0)
                {
                    DocumentHandle = nParentDocID;
                }
            }

            // A missing overrideDocRetention field converts to false.
            bool bReturnTokenOnExecute = Convert.ToBoolean(Request.Form["overrideDocRetention"]);

           var initReq = Soa.CreateRequest("OnBase\\Reindexing", "Reindexing\\Initialize");
             initReq.AddParameter("documentId", DocumentHandle);
             initReq.AddParameter("revisionId", nRevisionID);
             initReq.AddParameter("fileTypeId", nFileTypeID);
             initReq.AddParameter("fromWorkflow", FromWorkflow);
             initReq.AddParameter("securityOverrideToken", SecurityToken);
             // UIK is not required but should be passed if given.
             if (StringUtils.IsNotNullOrEmpty(UserInterfaceKey))
             {
                 initReq.AddParameter("wfUserInterfaceKey", UserInterfaceKey);
             }
             initReq.AddParameter("overrideDocRetention", bReturnTokenOnExecute);

            // Runs the initialize request together with a lock request for the same document.
            // OriginalResponse holds the initialize result, and lockResponse holds the lock
            // outcome used further down.
            var lockResponse = Soa.ExecuteWithInsertedLockRequest(initReq, DocumentHandle);
            var initResponse = lockResponse.OriginalResponse;

            // A returned token replaces the one from the query string; a null or empty token
            // becomes an empty string.
            if (initResponse.Parameters.Values.ContainsKey("returnToken"))
            {
                string securityResult = Convert.ToString(initResponse.Parameters.Values["returnToken"]);
                SecurityToken = StringUtils.IsNotNullOrEmpty(securityResult) ? securityResult : string.Empty;
            }

            bool isDocumentNotFound = Convert.ToBoolean(initResponse.Parameters.Values["documentNotFound"]);
            if (isDocumentNotFound)
            {
                // The doubled braces emit literal JavaScript braces through string.Format. The
                // refresh script runs before the window closes.
                var redirectScriptCode = string.Format(@"
                $OB.notification.alert(""{0}"").then(function(){{
                    {1}
                    window.close();
                }});", Localize("STR_RC_DOCUMENT_NOT_ACCESSIBLE", EscapeType.JavaScript), GetRefreshScript());
                // Response.End stops the request here, so nothing later in Page_Load runs for a
                // missing document.
                Response.Write(wrapHttpResponse(redirectScriptCode));
                Response.End();
            }

            // A Boolean representation to indicate whether document has a DocRetention agent is in the repsonse.
            hasDocRetention = Convert.ToBoolean(initResponse.Parameters.Values["documentRetention"]);

            // A Boolean representation to indicate whether user has permission to reindex.
            bool bHasReindexRight = Convert.ToBoolean(initResponse.Parameters.Values["hasReindexRight"]);

            if (!FromWorkflow)
            {
                // When the service forces workflow, the checkbox container is hidden. Workflow
                // calls instead keep the checkbox unchecked.
                InitiateWorkflow = Convert.ToBoolean(initResponse.Parameters.Values["forceAddToWorkflow"]);
            }
            else
            {
                initiateWF.Checked = false;
            }

            if (!bHasReindexRight)
            {
                // The message was localized with JavaScript escaping, so it fits inside the
                // double-quoted literal.
                Response.Write(wrapHttpResponse(string.Format(@"$OB.notification.alert(""{0}"").then(function(){{
                    window.close();
                }});", strRcRightsReindex)));
                Response.Flush();
                // The alert page is flushed, then the rest of the page output is suppressed.
                Response.SuppressContent = true;
            }
            else
            {
                string initLockMessage = lockResponse.ConstructLockMessage("STR_RC_LOCKED_BY_SYSTEM_REINDEX" /*locked by another user only error*/, "STR_RC_REINDEX_LOCKED_BY_ANOTHER_USER");
                // Outside workflow, a denied lock shows the lock message instead of any server
                // message. From workflow, a denied lock is ignored and only the server's message
                // counts.
                string initMessage = (!lockResponse.IsLockGranted && !FromWorkflow) ? initLockMessage : Convert.ToString(initResponse.Parameters.Values["message"]); // there shouldn't be messages from server that causes close on document lock not granted when called from workflow task.

                if (StringUtils.IsNotNullOrEmpty(initMessage))
                {
                    var redirectStringBuilder = new StringBuilder();
                    // JavaScriptStringEncode keeps quotes in the message from breaking the
                    // double-quoted literal.
                    redirectStringBuilder.AppendFormat(@"$OB.notification.alert(""{0}"").then(function(){{", HttpUtility.JavaScriptStringEncode(initMessage));
                    if (FromWorkflow)
                    {
                        // From workflow, closing the alert cancels the task through the provider
                        // page. The key is either empty or the normalized GUID from
                        // UserInterfaceKey.
                        redirectStringBuilder.AppendFormat("$OB.deferredNavigate(\"{0}/ProviderPages/WorkflowSOAProvider.ashx?action=CancelTask&userInterfaceKey={1}\");"
                        , WebConfiguration.VirtualRoot
                        , UserInterfaceKey);
                    }
                    else
                    {
                        redirectStringBuilder.Append(@"if(typeof(parent.hideReindexFrame) === ""function"")
                    {
                        parent.hideReindexFrame();
                    }
                    window.close();");
                    }
                    // Closes the then-callback opened by the first AppendFormat.
                    redirectStringBuilder.Append("});");
                    Response.Write(wrapHttpResponse(redirectStringBuilder.ToString()));
                    Response.Flush();
                    Response.SuppressContent = true;
                }
                else
                {
                    // Normal path: the page is filled from the initialize response.
                    strDocumentDate = Convert.ToString(initResponse.Parameters.Values["documentDate"]);
                    if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
                    {
                        //When the date is displayed on the client, we bounce it through an input box that may inject LTR unicode characters... so we subsitute the slashes with a cpl of unicode chars to counter this.
                        strDocumentDate = strDocumentDate.Replace("/", "/\u200F");
                    }
                    // Digit substitution runs first, then HTML encoding, then the right-to-left
                    // markers are added to the encoded text.
                    strDocumentName = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(
                         DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(initResponse.Parameters.Values["documentName"]))), true);
                    // These server values override the posted IDs that were sent in the request.
                    nDocumentType = Convert.ToInt64(initResponse.Parameters.Values["documentTypeId"]);
                    nFileTypeID = Convert.ToInt64(initResponse.Parameters.Values["fileTypeId"]);
                    nRevisionID = Convert.ToInt64(initResponse.Parameters.Values["revisionId"]);

                    // A posted success field marks a return after a reindex attempt. It selects
                    // the message and adds the refresh script.
                    if (Request.Form["success"] != null)
                    {
                        if (ReIndexSuccess)
                            strValidationMsg = strRcReindexSuccessful;
                        else
                            strValidationMsg = strRcReindexFailed;

                        script = GetRefreshScript();
                    }

                    // Must follow the assignment of nFileTypeID above, because
                    // PopulateDocTypeDropDown checks the server's file type against the two
                    // constants.
                    PopulateDocTypeDropDown(nDocumentType, initResponse.Parameters.AccessList("documentTypes"));
                    InitializeFileTypeDropDown(nFileTypeID, initResponse.Parameters.AccessList("fileTypes"));
                    LoadAppEnabler();
                }
            }

            // Reached on every path except the not-found one, including the paths where content is
            // suppressed.
            EmbedScriptResource(ResourceType.Shared);
            EmbedScriptResource(ResourceType.SharedDebug);
        }

        private string wrapHttpResponse(string code)
        {
            // 1024 is only the starting capacity. The head gets the rendered embedded resources,
            // and the code runs on window load through $OB.
            var interimHtmlBuilder = new StringBuilder(1024);
            interimHtmlBuilder.AppendFormat(@"<html><head>{0}</head><body>
                    <script type=""text/javascript"">
                        $OB(window).addEvent(""load"", function(e){{
                            {1}
                        }});
                    </script>
                </body>
            </html>", EmbeddedResourceManager.RenderToString(), code);
            return interimHtmlBuilder.ToString();
        }

        private string GetRefreshScript()
        {
            var scriptBuilder = new StringBuilder();
            // Only the presence of the fromOracle session entry matters. Without it the method
            // returns an empty string, so callers insert no script.
            bool isOracleDoc = (Session["fromOracle"] != null);
            if (isOracleDoc)
            {
                // Looks for the frameDocSelect frame in the opener's opener, falling back to the
                // opener. It calls Refresh if the frame defines it and otherwise reloads the
                // frame.
                scriptBuilder.AppendLine(@"(function refreshOracleSelectList(){
                    var frameName = ""frameDocSelect"";
                    var docSelect = null;
                    if(window.opener)
                    {
                        docSelect= window.opener.opener != null ? window.opener.opener.frames[frameName] : window.opener.frames[frameName];
                        if(docSelect)
                        {
                            if(typeof(docSelect.Refresh) === ""function"")
                            {
                                docSelect.Refresh();
                            }
                            else
                            {
                                docSelect.location.reload();
                            }
                        }
                    }
                })();");
            }
            return scriptBuilder.ToString();
        }

        // Translates the majority of the strings using our Localize() utility
        private void TranslateStrings()
        {
            strRcTitle = Localize("STR_RC_REINDEXDOCUMENT");
            strRcDocument = Localize("STR_RC_DOCUMENT");
            strRcDocumentType = Localize("STR_RC_DOCUMENTTYPE");
            strRcReindex = Localize("STR_RC_REINDEX");
            // Strings loaded with JavaScript escaping are the ones placed inside script literals.
            // strRcDocumentDate stays unescaped, because AddDocTypeItem compares date labels
            // against it.
            strRcReindexSuccessful = Localize("STR_RC_REINDEXSUCCESSFUL", EscapeType.JavaScript);
            strRcReindexFailed = Localize("STR_RC_FAILEDTOREINDEXDOCUMENT", EscapeType.JavaScript);
            strRcRightsReindex = Localize("STR_RC_RIGHTSREINDEX", EscapeType.JavaScript);
            strRcErrorReindexing = Localize("STR_RC_ERRORREINDEXING");
            strRcClearKeywords = Localize("STR_RC_CLEARKEYWORDS");
            strRcClose = Localize("STR_RC_CLOSE");
            strRcCheckoutAnotherUser = Localize("STR_RC_CHECKOUTANOTHERUSER");
            strRcCurrentlyCheckedOut = Localize("STR_RC_CURRENTLYCHECKEDOUT");
            strRcDocumentDate = Localize("STR_RC_DOCUMENTDATE");
            strRcDocumentDateJS = Localize("STR_RC_DOCUMENTDATE", EscapeType.JavaScript);
            strRcFileType = Localize("STR_RC_FILETYPE");
            strRcEnterDateFormat = Localize("STR_RC_ENTERDATEFORMAT", EscapeType.JavaScript);
            strRcYear = Localize("STR_RC_YEAR");
            rcCalendarToolTip = Localize("STR_RC_CALENDARTOOLTIP");
            strRcInitiateWorkflow = Localize("STR_RC_INITIATEWORKFLOW");
            strRcKeysetLookup = Localize("STR_RC_KEYSET_LOOKUP");
            strRcKeywords = Localize("STR_RC_KEYWORDS");
            strFileTypeChangeWarning = Localize("STR_RC_FILETYPECHANGEWARNING", EscapeType.JavaScript);
            strFileTypeModifiedViewerWarning = Localize("STR_RC_FILETYPE_MODIFIED_VIEWER_WARNING", EscapeType.JavaScript);
            strRcUnmask = Localize("STR_RC_KEYWORDMASK_UNMASK", EscapeType.JavaScript);
            strRcRemask = Localize("STR_RC_KEYWORDMASK_REMASK", EscapeType.JavaScript);
            strRcMaskUnsavedChanges = Localize("STR_RC_KEYWORDMASK_DISCARD_CHANGES", EscapeType.JavaScript);
            strRcManagedByDocRetention = Localize("STR_RC_DOCUMENTMANAGEDBYDOCRETENTION");

            string[] months = new string[]{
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
                Localize("STR_RC_DECEMBER")
            };

            // The month names, January through December, are joined with commas into one string.
            strMonths = string.Join(",", months);
        }

        private void LoadAppEnabler()
        {
            // The option defaults to ResolveDocumentType when the query string has none.
            var option = (Request.QueryString["option"] != null) ? Request.QueryString["option"] : "ResolveDocumentType";

            // The app enabler is added only when both integrations are enabled and a positive
            // document handle exists. It is pointed at the element id selDocType.
            if (this.IsAppEnablerIntegrationEnabled && IsDesktopHostEnabled && this.DocumentHandle > 0)
            {
                var appEnabler = new MeldanixWebControls.AppEnabler.AppEnabler();
                appEnabler.WebClientContext = MeldanixWebControls.AppEnabler.AppEnabler.WebClientContexts.Reindex;
                appEnabler.Option = option;
                appEnabler.DocTypeDropDownID = "selDocType";

                this.pnlAppEnabler.Controls.Add(appEnabler);
            }
        }

        private void PopulateDocTypeDropDown(long executingDocTypeId, IElementList docTypes)
        {
            // The capacity is only a starting size; the builder grows as needed.
            var builder = new StringBuilder(docTypes.Count * 50); //rough estimate of the size to start is 50 chars per option, adjust this if it doesn't fit well.
            //Disallow reindexing document to another type with an old_version agent
            if (nFileTypeID == DocInWorkOldFileTypeId || nFileTypeID == DocOutWorkOldFileTypeId)
            {
                // For the two file types only, only the current document type is emitted, without
                // the selected flag. The loop stops at the first match, and the markup is empty if
                // no ID matches.
                foreach (Element docType in docTypes)
                {
                    if (executingDocTypeId == Convert.ToInt64(docType["ID"]))
                    {
                        AddDocTypeItem(builder, docType);
                        break;
                    }
                }
            }
            else
            {
                // If we are prepopulating the dialog with a required document type check to see we have rights to that document type otherwise use the current document types Id
                long matchingDocTypeId = executingDocTypeId;
                // A default type is preferred only if it appears in the list. For example, with
                // default 12 and current 5, 12 is selected when listed and 5 otherwise.
                if (DefaultDocumentTypeID > 0 && DefaultDocumentTypeID != executingDocTypeId)
                {
                    foreach (Element docType in docTypes)
                    {
                        if (Convert.ToInt64(docType["ID"]) == DefaultDocumentTypeID)
                        {
                            matchingDocTypeId = DefaultDocumentTypeID;
                            break;
                        }
                    }
                }
                foreach (Element docType in docTypes)
                {
                    // Every type is emitted; an option is marked selected only if its ID equals
                    // the chosen ID.
                    AddDocTypeItem(builder, docType, matchingDocTypeId == Convert.ToInt64(docType["ID"]));
                }
            }

            strDropDown = builder.ToString();
        }

        private void AddDocTypeItem(StringBuilder builder, Element docType, bool selected = false)
        {
            // Leaves the tag open so that the optional DocDateLabel attribute can follow before
            // the closing bracket.
            builder.AppendFormat("<option value=\"{0}\" FileTypeID=\"{1}\" {2}", docType["ID"], docType["FileTypeID"], selected ? "selected" : string.Empty);
            if (docType["DateDisplayName"] != null)
            {
                string displayName = Convert.ToString(docType["DateDisplayName"]);
                // The label is emitted only when it differs from the localized default document
                // date label, so the default adds no attribute.
                if (!displayName.Equals(strRcDocumentDate))
                {
                    builder.AppendFormat(" DocDateLabel=\"{0}\"", HttpUtility.HtmlAttributeEncode(displayName));
                }
            }
            // The type name is HTML-encoded before it is written as option text.
            builder.AppendFormat(">{0}</option>", HttpUtility.HtmlEncode(docType["Name"].ToString()));
        }

        private void InitializeFileTypeDropDown(long currentFileTypeId, IElementList fileTypes)
        {
            // The cast throws if the list is not an ElementList. Select is lazy, so both Any and
            // DataBind enumerate the elements.
            var fileTypeList = ((ElementList)fileTypes).Select(t => new { Name = t["Name"], ID = Convert.ToInt64(t["ID"]) });

            // The selection section becomes visible only when the current file type is in the
            // returned list; otherwise its visibility is left unchanged.
            if (fileTypeList.Any(fileType => fileType.ID == currentFileTypeId))
            {
                fileTypeSelection.Visible = true;
                // Disable the drop down from workflow tasks.
                // Similarly to doc type drop down handling.
                selFileType.Enabled = !FromWorkflow;
                selFileType.DataSource = fileTypeList;
                // The selected value is the ID as a string, matching the projected ID of the
                // current file type.
                selFileType.SelectedValue = currentFileTypeId.ToString();
                selFileType.DataBind();
            }
        }

        #endregion

        #region Client Side Methods
        /// <summary>
        /// Called by the dialog to get the keyword panel to show per the keyword types of the new document type.
        /// </summary>
        [ClientSideMethod]
        public string ReindexTo(string keywordPanelXml, string documentTypeID, string configJson, string fromWorkflow)
        {
            // Forwards with an empty document ID and "-1" as the previous document type.
            return ReindexTo(keywordPanelXml, documentTypeID, configJson, fromWorkflow, string.Empty, "-1");
        }

        [ClientSideMethod]
        public string ReindexTo(string keywordPanelXml, string documentTypeID, string configJson, string fromWorkfow, string documentID, string previousDocumentTypeID)
        {
            // The switch request sends the current keyword XML and the new and previous type IDs.
            // It is run without a lock, unlike the initialize request.
            var switchReq = Soa.CreateRequest("OnBase\\Reindexing", "Reindexing\\SwitchDocumentType");
            switchReq.AddParameter("keywordXml", keywordPanelXml);
            switchReq.AddParameter("documentTypeId", documentTypeID);
            switchReq.AddParameter("previousDocumentTypeId", previousDocumentTypeID);
            // documentID and the UI key are added only when non-empty.
            if (StringUtils.IsNotNullOrEmpty(documentID))
            {
                switchReq.AddParameter("documentID", documentID);
            }
            // UIK is not required but should be passed if given.
            if (StringUtils.IsNotNullOrEmpty(UserInterfaceKey))
            {
                switchReq.AddParameter("wfUserInterfaceKey", UserInterfaceKey);
            }

            IResponse switchResponse = Soa.ExecuteRequest(switchReq);
            string kwXml = Convert.ToString(switchResponse.Parameters.Values["newKeywordXml"]);

            bool autoExpandMIKG = Convert.ToBoolean(switchResponse.Parameters.Values["autoExpandMIKG"]);

            // A temporary panel built from the client's configuration JSON renders the HTML and is
            // disposed when the using block ends.
            using (var kwPanel = new MeldanixWebControls.KeywordPanel.KeywordPanel())
            {
                kwPanel.Configuration = KeywordPanelConfiguration.DeserializeConfiguration(configJson);
                // The service's settings override these flags in the deserialized configuration.
                kwPanel.Configuration.AutoShowMIKGs = autoExpandMIKG;
                // Uses the new keyword XML, with an empty string and -1 for the remaining
                // arguments.
                kwPanel.Configuration.CheckAllRequiredKeywordsInMIKG = KeywordHandler.GetCheckAllRequiredKeywordsInMIKGOption(Convert.ToInt64(documentTypeID), kwXml, kwPanel.Configuration, "", -1);

                //When passing kwTypesColl through client side, it only allows string or result 'undefined'
                kwPanel.KeywordTypeColl = kwXml;
                return kwPanel.GetKeywordPanelHtml(String.Empty);
            }

        }
        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs, so an invalid application server session shows the
            // error page.
            InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.ShowErrorPage;
            base.OnPreInit(e);
        }
        #endregion

        #region Web Form Designer generated code

        /// <summary>
        /// Raises the <see cref="E:System.Web.UI.Control.Init"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Set before base.OnInit, after the handlers are wired up.
            DesktopHostClientRequired = true;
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
