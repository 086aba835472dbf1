/*
 * Renders a document import form as a single div. The form holds a file picker, document type and
 * file type selectors, workflow and OCR checkboxes, a document date with calendar and lock icons,
 * a hidden keyset lookup row, a keyword panel and a button bar. OnLoad clamps the queue limit,
 * reads the dark-mode session flag and calls EnsureChildControls. CreateChildControls then builds
 * the children and calls GetInitialValues, which fetches file types, EDM presence and one
 * context-specific result in a single request list. The FileUploadType2 flags in UploadContext
 * decide which request is sent and which parts are shown. OnPreRender turns the gathered state
 * into a client object passed to __fileUploadEnhanced.create, and Render appends plain hidden
 * inputs after the div.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Configuration;
using System.Text;
using System.Xml.Serialization;

using System.Web.Script.Serialization;

using Meldanix.Applications.Web;
using Meldanix.Public;




using Meldanix.Controls.Web.DocumentTypeSelect;
using Meldanix.Controls.Web.BriskSelect;
using Meldanix.Controls.Web.KeywordPanel;
using Meldanix.Controls.Web.Calendar;






using Meldanix.Controls.Web.DatePicker;





using System.Xml.Linq;
using Meldanix.WorkView;
using Newtonsoft.Json;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.FileUploadEnhanced
{
    /// <summary>
    /// UploadContext, InstanceID, DisabledInput and the folder, workflow and WorkView inputs are
    /// read while children are built, so they must be set before OnLoad. Later changes leave the
    /// built children as they are. Values read only by the startup script or the hidden fields,
    /// such as DocID and OracleQueryString, can still change until PreRender or Render.
    /// </summary>
    public class FileUploadEnhanced : MeldanixCompositeControl
    {
        // Variable Declaration -> Static

        private static string _calendarIconUrl;
        /// <summary>
        /// These URLs are static, so the static constructor resolves them once per application
        /// domain and every instance shares them. Each render picks this light set or the dark set
        /// below from _isDarkmode.
        /// </summary>
        private static string _clearAllIconUrl;
        private static string _clearKeywordsIconUrl;
        private static string _clearDocumentsIconUrl;
        private static string _lockedIconUrl;
        private static string _unlockedIconUrl;
        private static string _keysetIconUrl;

        // Darkmode Images

        private static string _calendarDarkIconUrl;
        /// <summary>
        /// Dark-mode counterparts of the icons above, paired one to one; every place that chooses
        /// an icon swaps the pair on _isDarkmode.
        /// </summary>
        private static string _clearAllDarkIconUrl;
        private static string _clearKeywordsDarkIconUrl;
        private static string _clearDocumentsDarkIconUrl;
        private static string _lockedDarkIconUrl;
        private static string _unlockedDarkIconUrl;
        private static string _keysetDarkIconUrl;

        // Variable Declaration

        private string _virtualRoot = System.Configuration.ConfigurationManager.AppSettings["dmsVirtualRoot"];
        private string _webTheme = System.Configuration.ConfigurationManager.AppSettings["webtheme"];
        private string _version = System.Configuration.ConfigurationManager.AppSettings["version_num"];
        /// <summary>
        /// Set in OnLoad from the "darkmode" session value before children are built.
        /// Convert.ToBoolean turns a missing (null) value into false.
        /// </summary>
        private bool _isDarkmode = false;
        /// <summary>
        /// Holds comma-separated "extension":"fileTypeId" pairs built by InitFileTypeSelector; the
        /// startup script wraps them in braces to form a JavaScript object literal.
        /// </summary>
        private string _fileExtensionMap = string.Empty;
        /// <summary>
        /// 4194304 is 4 × 1024 × 1024, a 4 MiB starting value. CreateChildControls replaces it with
        /// the limit read from web.config before the startup script reports it as MaxRequestLength.
        /// </summary>
        private long _maxRequestLength = 4194304;
        /// <summary>
        /// The configured queue size is capped at this constant. OnLoad stores the clamped value in
        /// docsInQueueLimit, which the client receives as DocsInQueueLimit and inside two formatted
        /// messages.
        /// </summary>
        private const int MAX_DOC_QUEUE_SIZE = 25;
        private int docsInQueueLimit;

        /// <summary>
        /// Filled from the second service response unless the control is in a folders context, and
        /// sent to the client as AllowMultipleDocsEDM.
        /// </summary>
        private bool _hasEDM = false;
        private int _instanceID = 0;
        /// <summary>
        /// Bit flags. Most checks test a single bit with &amp;. Default, Scan and VirtualPrint are
        /// also compared with == in places, and those branches apply only when that one value is
        /// the whole context.
        /// </summary>
        private FileUploadType2 _uploadContext = FileUploadType2.Default;
        private string _formID;
        /// <summary>
        /// -1 means no default. The setter ignores values of 0 or less, so once a positive ID is
        /// set it cannot be put back to -1 through the property.
        /// </summary>
        private long _defaultDocumentTypeID = -1;
        private long _wvClassId = 0;
        /// <summary>
        /// Reachable only through the write-only DocID. It is emitted in the startup script and in
        /// the hdndocid hidden field, where the -1 default becomes an empty value.
        /// </summary>
        private long _docID = -1;
        private string _action = "";
        /// <summary>
        /// _errorMessage is filled lazily by the ErrorMessage getter. _errorType stays null until
        /// ErrorType is assigned, and the setter then turns null into "".
        /// </summary>
        private string _errorMessage;
        private string _errorType;
        /// <summary>
        /// Explicit flags that FromWV and FromFolders fall back on when the matching UploadContext
        /// bit is not set.
        /// </summary>
        private bool _fromWV = false;
        private bool _fromFolders = false;
        /// <summary>
        /// Copied to the file input's Disabled property when children are built, so it has an
        /// effect only if set before OnLoad.
        /// </summary>
        private bool disabledInput = false;

        /// <summary>
        /// Workflow checkbox state. The first two fields come from the workflow task info response.
        /// _initWorkflow comes from forceAddtoWorkflow in the file type response; when true it
        /// hides the checkbox, and in a workflow context it also checks it.
        /// </summary>
        private bool _initWorkflowOptionCheckable = true;
        private bool _initWorkflowChecked = true;
        private bool _initWorkflow = false;
        private string _formWFTaskExecutorCancelID = "frmWFTaskExecutorCancel";
        private string _wfUserInterfaceKey = null;
        /// <summary>
        /// Holds the keyword XML already escaped for a JavaScript string literal, or "" when the
        /// response gave none.
        /// </summary>
        private string _workflowKeywordXml = "";
        private bool _workflowEnableKeywordInput = true;
        /// <summary>
        /// WorkView object ID, written bare into the startup script as wvObjectIDParam, so the -1
        /// default reaches the client as a number.
        /// </summary>
        private long _wvObjectID = -1;
        private string _wvDocTypeID = "-1";
        /// <summary>
        /// Sent as the FolderID parameter of the folders request and written to the startup script;
        /// -1 stands until a caller sets it.
        /// </summary>
        private long _folderID = -1;
        /// <summary>
        /// Set when a folder restricts document types but the restricted list comes back empty. The
        /// client receives it as DynamicFolderImportError alongside the StrDynamicFolderNoDT text.
        /// </summary>
        private bool _dynamicFolderImportError = false;

        private Meldanix.Types.ElementList _predefinedDocTypeIds = null;

        /// <summary>
        /// _oracleQueryString is written both to the startup script and to the fromOracle hidden
        /// field. _oracleEnvelopeTypeID is sent as a request parameter. _oracleDocIndex is the
        /// default type's position in the returned list, and stays -1 when the
        /// FileUploadType2.Oracle branch does not run.
        /// </summary>
        private string _oracleQueryString = string.Empty;
        private long _oracleEnvelopeTypeID = -1;
        private long _oracleDocIndex = -1;


        /// <summary>
        /// Created in CreateChildControls and null before it runs, so the DocumentTypeSelector and
        /// KeywordPanel getters return null until EnsureChildControls has run.
        /// </summary>
        private Meldanix.Controls.Web.DocumentTypeSelect.DocumentTypeSelect docTypeSelector;
        /// <summary>
        /// Field-initialised controls like this exist from construction, even when the branch that
        /// adds them to the tree, such as the file selection block skipped for Scan or
        /// VirtualPrint, does not run.
        /// </summary>
        HtmlGenericControl titleLabel = new HtmlGenericControl("div");
        private HtmlGenericControl dividerFilename = new HtmlGenericControl("div");

        private KeywordPanel.KeywordPanel keywordPnl;

        private Meldanix.Controls.Web.BriskSelect.DropDownList fileTypeSelector;

        /// <summary>
        /// Created in CreateDocInfoTable in every context, but added to the tree only outside Scan
        /// and VirtualPrint; the startup script still reads its ClientID as FileSelector.
        /// </summary>
        private HtmlInputFile fileNameText;

        private HtmlGenericControl multiUploadQueueHelpText = new HtmlGenericControl("LABEL");
        private HtmlGenericControl multipleUploadInfo = new HtmlGenericControl("DIV");
        private HtmlInputCheckBox initWFCheckBox;
        /// <summary>
        /// CreateDocInfoTable replaces this label and the OCR label with new instances, and the
        /// startup script reads the replacements' ClientIDs.
        /// </summary>
        HtmlGenericControl initWFCheckBoxLabel = new HtmlGenericControl("LABEL");
        private HtmlInputCheckBox OCRCheckbox;
        HtmlGenericControl OCRCheckboxLabel = new HtmlGenericControl("LABEL");
        /// <summary>
        /// Preview checkbox inside the multiple-upload info block. It is hidden with the hide class
        /// in a folders context and exposed to the client as DocPreviewCheckbox.
        /// </summary>
        private HtmlInputCheckBox cboxPreview = new HtmlInputCheckBox();
        private HtmlInputText docDateInput;

        private HtmlGenericControl importButton = new HtmlGenericControl("BUTTON");
        private HtmlGenericControl clearAllButton = new HtmlGenericControl("BUTTON");
        private HtmlGenericControl clearKeywordsButton = new HtmlGenericControl("BUTTON");
        private HtmlGenericControl clearImportedButton = new HtmlGenericControl("BUTTON");
        private HtmlGenericControl importSettingsBlock;
        private HtmlGenericControl docDateCalendarImage = new HtmlGenericControl("IMG");
        private HtmlGenericControl docDateLockImage = new HtmlGenericControl("IMG");

        // Properties

        protected override HtmlTextWriterTag TagKey
        {
            // Makes the outer element a div; the class added in CreateChildControls and the
            // ClientID used by every inline handler belong to it.
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show keyword panel only].
        /// </summary>
        /// <value><c>true</c> if [show keyword panel only]; otherwise, <c>false</c>.</value>
        public bool ShowKeywordPanelOnly { get; set; }

        /// <summary>
        /// Appended to every child ID and element id. For example, 3 gives "docType3",
        /// "txtDocumentDate3" and "footer3", so two instances on one page need different values.
        /// Set it before OnLoad.
        /// </summary>
        public int InstanceID
        {
            get { return _instanceID; }
            set { _instanceID = value; }
        }

        public FileUploadType2 UploadContext
        {
            get { return _uploadContext; }
            set { _uploadContext = value; }
        }

        public string FormID
        {
            get { return _formID; }
            set { _formID = value; }
        }

        public long DefaultDocumentTypeID // Public property
        {
            get { return _defaultDocumentTypeID; }
            // Values of 0 or less are ignored rather than stored.
            set { if (value > 0) { _defaultDocumentTypeID = value; } }
        }

        public long WVClassID
        {
            get { return _wvClassId; }
            set { _wvClassId = value; }
        }

        public long DocID // Public property
        {
            // Write-only, and it keeps only positive values.
            set { if (value > 0) { _docID = value; } }
        }

        private string ErrorMessage
        {
            get
            {
                // Computed on first read. Only when Action equals "status", in any letter case, is
                // ErrorType mapped through GetErrorMessage. An empty result is not effectively
                // cached, because IsNullOrEmpty re-enters this branch, so the lookup repeats on
                // each read until it yields text.
                if (string.IsNullOrEmpty(_errorMessage))
                {
                    if (string.Compare(_action, "status", true, CultureInfo.InvariantCulture) == 0)
                        _errorMessage = GetErrorMessage(_errorType);
                    //status message error type
                    else
                        _errorMessage = "";    //no status message
                }

                return _errorMessage;
            }


        }

        public string ErrorType
        {
            get { return _errorType; }
            set
            {
                // Null and empty input are both stored as "", so later comparisons see an empty
                // string rather than null from this setter.
                if (!string.IsNullOrEmpty(value))
                    _errorType = value;
                else
                    _errorType = "";
            }
        }

        public string Action
        {
            get { return _action; }
            set
            {
                // Same normalisation as ErrorType. ErrorMessage compares this value to "status"
                // without regard to case.
                if (!string.IsNullOrEmpty(value))
                    _action = value;
                else
                    _action = "";
            }
        }

        public bool FromWV
        {
            get
            {
                // A set WorkView bit wins over the stored flag. For example, UploadContext
                // WorkView with FromWV set to false still reads true.
                if ((_uploadContext & FileUploadType2.WorkView) > 0)
                    return true;

                else return _fromWV;
            }
            set
            {
                _fromWV = value;
            }
        }

        public bool FromFolders
        {
            get
            {
                // A set FOLDERS bit wins over the stored flag, as with FromWV.
                if ((_uploadContext & FileUploadType2.FOLDERS) > 0)
                    return true;

                return _fromFolders;
            }
            set
            {
                _fromFolders = value;
            }
        }

        public DocumentTypeSelect.DocumentTypeSelect DocumentTypeSelector
        {
            get { return docTypeSelector; }
        }

        public KeywordPanel.KeywordPanel KeywordPanel
        {
            get { return keywordPnl; }

        }

        public bool DisabledInput
        {
            set { disabledInput = value; }
        }


        private bool InitWorkflowOptionCheckable
        {
            get { return _initWorkflowOptionCheckable; }
            set { _initWorkflowOptionCheckable = value; }
        }

        private bool InitWorkflowChecked
        {
            get { return _initWorkflowChecked; }
            set { _initWorkflowChecked = value; }
        }

        private bool InitiateWorkflow
        {
            get { return _initWorkflow; }
            set { _initWorkflow = value; }
        }

        public string FormWFTaskExecutorCancelID
        {
            set
            {
                // Empty input keeps the current id instead of clearing it.
                if (!string.IsNullOrEmpty(value))
                    _formWFTaskExecutorCancelID = value;
            }
        }

        public string WFUserInterfaceKey
        {
            get { return _wfUserInterfaceKey; }
            set { _wfUserInterfaceKey = value; }
        }


        private string WorkflowKeywordXml
        {
            set
            {
                // Empty input leaves the stored "" in place, so the startup script then emits an
                // empty WorkflowKeywordXml string.
                if (!string.IsNullOrEmpty(value))
                    _workflowKeywordXml = HttpUtility.JavaScriptStringEncode(value);
            }
        }

        private bool WorkflowEnableKeywordInput
        {
            get { return _workflowEnableKeywordInput; }
            set { _workflowEnableKeywordInput = value; }
        }

        public long wvObjectID
        {
            get { return _wvObjectID; }
            set { _wvObjectID = value; }
        }

        public string wvDocTypeID
        {
            get { return _wvDocTypeID; }
            set { _wvDocTypeID = value; }
        }


        public long FolderID
        {
            get { return _folderID; }
            set { _folderID = value; }
        }

        private Meldanix.Types.ElementList PredefinedDocTypeIds
        {
            get { return _predefinedDocTypeIds; }
            set { _predefinedDocTypeIds = value; }
        }

        public string OracleQueryString
        {
            set
            {
                // Empty input keeps the previous value, so it cannot be cleared through this
                // setter.
                if (!string.IsNullOrEmpty(value))
                    _oracleQueryString = value;
            }
        }

        public long OracleEnvelopeTypeID
        {
            set
            {
                // Non-positive values are ignored, so -1 stays and is still sent as the
                // oracleEnvelopeTypeID request parameter.
                if (value > 0)
                    _oracleEnvelopeTypeID = value;
            }
        }
        // Variable Declaration -> static cont'd

        static FileUploadEnhanced()
        {
            _calendarIconUrl = string.Empty;
            _clearAllIconUrl = string.Empty;
            _clearKeywordsIconUrl = string.Empty;
            _clearDocumentsIconUrl = string.Empty;
            _lockedIconUrl = string.Empty;
            _unlockedIconUrl = string.Empty;
            _keysetIconUrl = string.Empty;

            // Darkmode Images

            _calendarDarkIconUrl = string.Empty;
            _clearAllDarkIconUrl = string.Empty;
            _clearKeywordsDarkIconUrl = string.Empty;
            _clearDocumentsDarkIconUrl = string.Empty;
            _lockedDarkIconUrl = string.Empty;
            _unlockedDarkIconUrl = string.Empty;
            _keysetDarkIconUrl = string.Empty;

            // A Page is created here only to reach ClientScript. GetWebResourceUrl resolves
            // against the assembly of typeof(FileUploadEnhanced), so each name must match a
            // resource embedded in this assembly.
            Page page = new Page();

            _calendarIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Calendar_20.png");
            _clearAllIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.ClearAll_24.png");
            _clearKeywordsIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.ClearKeywords_24.png");
            _clearDocumentsIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.ClearDocuments_24.png");
            _lockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Locked_16.png");
            _unlockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Unlocked_16.png");
            _keysetIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Keyset_24.png");

            // Darkmode Images

            _calendarDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.Calendar_20.png");
            _clearAllDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.ClearAll_24.png");
            _clearKeywordsDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.ClearKeywords_24.png");
            _clearDocumentsDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.ClearDocuments_24.png");
            _lockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.Locked_16.png");
            _unlockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.Unlocked_16.png");
            _keysetDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUploadEnhanced), @"Meldanix.Controls.Web.CommonIcons.Darkmode.Keyset_24.png");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Clamps the queue size to the range 1 to 25. A configured 40 gives 25, 0 or a
            // negative value gives 1, and 10 stays 10.
            docsInQueueLimit = Math.Min(MAX_DOC_QUEUE_SIZE, WebConfig.Instance.MaxImportQueueSize);
            docsInQueueLimit = Math.Max(docsInQueueLimit, 1);
            // Both fields are set before EnsureChildControls, because building the children picks
            // icon URLs from _isDarkmode. If children were built earlier in the page cycle,
            // EnsureChildControls does not rebuild them, and the icons chosen then remain.
            _isDarkmode = Convert.ToBoolean(Context.Session["darkmode"]);

            EnsureChildControls();
            base.OnLoad(e);
            // Runs once children exist. When DefaultDocumentTypeID is positive it overrides any
            // default set from a workflow or FileUploadType2.Oracle response, and it always copies
            // WVClassID to the selector.
            SetWorkviewProperties();
        }

        // Methods -> Protected

        protected override void CreateChildControls()
        {
            // The selectors and checkboxes are created before GetInitialValues because the
            // Init*Values methods write straight into them. Calling GetInitialValues earlier would
            // find these fields null.
            base.CreateChildControls();

            docTypeSelector = new Meldanix.Controls.Web.DocumentTypeSelect.DocumentTypeSelect();
            fileTypeSelector = new Meldanix.Controls.Web.BriskSelect.DropDownList();
            keywordPnl = new Meldanix.Controls.Web.KeywordPanel.KeywordPanel();
            initWFCheckBox = new HtmlInputCheckBox();
            OCRCheckbox = new HtmlInputCheckBox();
            docDateInput = new HtmlInputText();

            // The request length limit is read through the application's web.config path and
            // replaces the 4 MiB default sent to the client.
            string muvarWebPath = Context.Server.MapPath("~/web.config");
            _maxRequestLength = Meldanix.Applications.Web.Utilities.Utility.GetMaxRequestLength(muvarWebPath);

            GetInitialValues();

            // Each child ID gets the instance suffix so several controls can share a page, e.g.
            // instance 0 gives "docType0", "fileType0" and "keywordPnl0".
            docTypeSelector.ID = @"docType" + (_instanceID).ToString();
            docTypeSelector.Width = Unit.Percentage(100);
            docTypeSelector.Mode = Meldanix.Core.ServiceHandlers.Enumerations.DocumentTypeListMode.WithGroupNamesIncluded;
            docTypeSelector.Attributes.Add("class", @"importDocGroupsAndTypesBlock");

            fileTypeSelector.ID = @"fileType" + (_instanceID).ToString();

            keywordPnl.ID = @"keywordPnl" + (_instanceID).ToString();
            keywordPnl.CssClassName = "js-importKWP importKWP";
            keywordPnl.Configuration.ViewType = ConfigurationManager.AppSettings["KeywordPanelViewType"];
            keywordPnl.Mode = Meldanix.Controls.Web.KeywordPanel.KeywordPanelMode.FileUpload;

            // Focus in the keyword panel calls OnSetFocus on the element found by this control's
            // ClientID, the same element the startup script hands to __fileUploadEnhanced.create.
            keywordPnl.Configuration.OnFocus = @"document.getElementById(""" + ClientID + @""").OnSetFocus(this);";

            // In keyword-only mode the type selectors stay in the tree but are hidden, and the
            // file type selector is disabled. CreateDocInfoTable also hides the date group and
            // omits the file type label. No Calendar is added.
            if (ShowKeywordPanelOnly)
            {
                fileTypeSelector.Attributes.Add("style", "display:none");
                fileTypeSelector.Enabled = false;
                docTypeSelector.Attributes.Add("style", "display:none");
            }
            else
            {
                Controls.Add(new Meldanix.Controls.Web.Calendar.Calendar());
            }

            Attributes.Add("class", "js-uploadEnhancedLayout uploadEnhancedLayout");
            // CreateDocInfoTable adds the file selection block to Controls itself and returns the
            // settings block. The file block therefore renders first, then the settings, then the
            // button bar, with any Calendar added above ahead of them all.
            Controls.Add(CreateDocInfoTable());
            Controls.Add(CreateButtonBar());
        }

        // Methods -> Private

        private void GetInitialValues()
        {
            // Requests are batched and the responses are read by position: index 0 is file types,
            // 1 is EDM presence, and 2 is the one context request added below. The branches are
            // else-if, so at most one context request is sent, checked in the order Workflow,
            // Oracle, FOLDERS; a context with several of these bits gets only the first. The
            // response branches further down follow the same order, so both chains must change
            // together.
            IRequestList requestList = Soa.CreateRequestList();

            // The session id comes from the "sessionId" session value; Convert.ToString turns a
            // missing value into an empty string.
            IRequest requestFileTypes = Soa.CreateRequest(@"OnBase\Client",
                                                          @"DocumentImport\GetFileTypes",
                                                          Convert.ToString(Context.Session["sessionId"]));

            requestList.Add(requestFileTypes);

            IRequest requestEDMPresent = Soa.CreateRequest(@"OnBase\Client",
                                                            "DocumentImport\\IsEDMPresent",
                                                            Convert.ToString(Context.Session["sessionId"]));
            requestList.Add(requestEDMPresent);

            if ((_uploadContext & FileUploadType2.Workflow) > 0)
            {
                IRequest requestWorkflowInfo = Soa.CreateRequest(@"OnBase\Workflow",
                                                                 @"Workflow\GetWorkflowTaskInfo",
                                                                 Convert.ToString(Context.Session["sessionId"]));

                requestWorkflowInfo.AddParameter("userInterfaceKey", WFUserInterfaceKey);
                requestList.Add(requestWorkflowInfo);
            }
            else if ((_uploadContext & FileUploadType2.Oracle) > 0)
            {
                IRequest requestDocTypes = Soa.CreateRequest(@"ORACLE",
                                                             @"Oracle\Attachments\GetOracleDocTypeIDs",
                                                             Convert.ToString(Context.Session["sessionId"]));

                requestDocTypes.AddParameter("oracleEnvelopeTypeID", _oracleEnvelopeTypeID);
                requestList.Add(requestDocTypes);
            }
            else if ((_uploadContext & FileUploadType2.FOLDERS) > 0)
            {
                IRequest requestFolders = Soa.CreateRequest(@"OnBase\Client",
                                                             @"Folders\GetImportDTs",
                                                             Convert.ToString(Context.Session["sessionId"]));

                requestFolders.AddParameter("FolderID", FolderID);
                requestList.Add(requestFolders);
            }

            // All queued requests run in one call, and the response list keeps the order in which
            // the requests were added.
            IResponseList responseList = Soa.ExecuteRequestList(requestList);
            IResponse responseFileTypes = responseList[0];

            // In a folders context, or when FromFolders was set directly, the EDM answer is not
            // read and _hasEDM stays false, although the request was still sent and index 1 still
            // holds it.
            if (!FromFolders)
            {
                IResponse responseEDMPresent = responseList[1];
                // Parses the first parameter's text. Convert.ToBoolean accepts true or false in
                // any letter case, and any other text throws FormatException.
                _hasEDM = Convert.ToBoolean(responseEDMPresent.Parameters[0].Value.ToString().ToLowerInvariant());
            }

            // A missing forceAddtoWorkflow value converts to false. When true, CreateDocInfoTable
            // hides the workflow checkbox.
            InitiateWorkflow = Convert.ToBoolean(responseFileTypes.Parameters.Values["forceAddtoWorkflow"]);

            InitFileTypeSelector(responseFileTypes);

            // Each branch here reads index 2 and must match the request added for the same flag
            // above.
            if ((_uploadContext & FileUploadType2.Workflow) > 0)
            {
                IResponse responseWorkflowInfo = responseList[2];
                InitWorkflowValues(responseWorkflowInfo);
            }
            else if ((_uploadContext & FileUploadType2.Oracle) > 0)
            {
                IResponse responseOracle = responseList[2];
                InitOracleValues(responseOracle);
            }
            else if ((_uploadContext & FileUploadType2.FOLDERS) > 0)
            {
                IResponse responseFolders = responseList[2];
                InitFolderValues(responseFolders);
            }
        }

        private void InitFolderValues(IResponse responseFolders)
        {
            // Folder imports always offer a none entry in the document type list. When the folder
            // restricts types and the list is empty, only _dynamicFolderImportError is set and the
            // selector is left unrestricted; otherwise the selector is limited to the listed
            // types.
            docTypeSelector.DocTypeIncludeNone = true;

            if (Convert.ToBoolean(responseFolders.Parameters.Values["RestrictDTs"]))
            {
                Meldanix.Types.ElementList defaultIdOracle = new Meldanix.Types.ElementList();
                defaultIdOracle.ReadXml(responseFolders.Parameters.Values["DTs"]);
                if (defaultIdOracle.Count == 0)
                    _dynamicFolderImportError = true;
                else
                    docTypeSelector.PredefinedDocTypeIds = defaultIdOracle;
            }
        }

        private void InitOracleValues(IResponse responseOracle)
        {
            // Reads the allowed type list and the default type and records the default's position
            // for the client as OracleDefaultIndex. The selector is restricted to the list. A
            // default of 0 or less is not applied to the selector, though its index is still
            // computed.
            Meldanix.Types.ElementList docIds = new Meldanix.Types.ElementList();
            docIds.ReadXml(responseOracle.Parameters.Values["docTypeIDs"]);
            long defaultID = Convert.ToInt64(responseOracle.Parameters.Values["defaultDocTypeID"]);

            _oracleDocIndex = GetIndex(docIds, defaultID);

            docTypeSelector.PredefinedDocTypeIds = docIds;
            if (defaultID > 0)
                docTypeSelector.DefaultDocTypeID = defaultID;
        }

        private long GetIndex(Meldanix.Types.ElementList docTypeIds, long defaultID)
        {
            // Maps each element's ID text to its zero-based position, then looks up the default.
            // With IDs 101, 205 and 330 and default 205 the result is 1. An ID not in the list
            // makes the Hashtable return null, which Convert.ToInt64 turns into 0. A repeated ID
            // makes Hashtable.Add throw ArgumentException, so the IDs must be unique.
            Hashtable hashIDs = new Hashtable();
            int index = 0;
            foreach (Meldanix.Types.Element docTypeID in docTypeIds)
            {
                hashIDs.Add(Convert.ToString(docTypeID["ID"]), index);
                index++;
            }
            return Convert.ToInt64(hashIDs[defaultID.ToString()]);
        }

        private void InitWorkflowValues(IResponse responseWorkflowInfo)
        {
            // The keyword XML passes through the encoding setter. When keywords are disabled, the
            // panel's inputs are turned off and duplication is disabled too.
            WorkflowKeywordXml = Convert.ToString(responseWorkflowInfo.Parameters.Values["keywordXml"]);
            WorkflowEnableKeywordInput = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableKeywords"]);
            keywordPnl.Configuration.EnableInputs = WorkflowEnableKeywordInput;
            keywordPnl.Configuration.DisableDuplicate = !WorkflowEnableKeywordInput;
            // The initiate-workflow checkbox is checkable unless bDisableInitiateWorkflowCheckBox
            // is true, and starts checked per bDefaultInitiateWorkflow; CreateDocInfoTable applies
            // both.
            InitWorkflowOptionCheckable = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableInitiateWorkflowCheckBox"]);
            InitWorkflowChecked = Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDefaultInitiateWorkflow"]);

            long defaultID = Convert.ToInt64(responseWorkflowInfo.Parameters.Values["defaultDocTypeID"]);

            // Enabled is reset to true first, so the type combo is locked only when a positive
            // default type exists. Without a default, bDisableDocTypeCombo has no effect.
            docTypeSelector.Enabled = true;
            docTypeSelector.WFUserInterfaceKey = WFUserInterfaceKey;
            if (defaultID > 0)
            {
                docTypeSelector.DefaultDocTypeID = defaultID;

                docTypeSelector.Enabled = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableDocTypeCombo"]);
            }

            // The file type combo is disabled on its own flag, whether or not a default type
            // exists.
            fileTypeSelector.Enabled = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableFileTypeCombo"]);

            // An element read without an ID counts as no restriction, and the selector's
            // RestrictedDocType is left untouched.
            Meldanix.Types.Element docTypes = new Meldanix.Types.Element();
            docTypes.ReadXml(responseWorkflowInfo.Parameters.Values["restrictedDocType"]);
            if (docTypes["ID"] != null)
            {
                docTypeSelector.RestrictedDocType = docTypes;
            }
        }

        private void InitFileTypeSelector(IResponse responseFileTypes)
        {
            // Builds the dropdown items and the extension map in one pass. The first item is a
            // localized prompt with value -1, so the list always has at least one entry and -1
            // means nothing is chosen.
            Meldanix.Types.ElementList fileTypes = new Meldanix.Types.ElementList();
            fileTypes.ReadXml(responseFileTypes.Parameters.Values["fileTypeElementList"]);

            ListItemCollection lics = null;

            lics = new ListItemCollection();
            lics.Add(new ListItem(Localization.Format("<{STR_RC_SELECTFILETYPE2}>"), "-1"));

            StringBuilder fileMap = new StringBuilder(fileTypes.Count * 10);

            foreach (Meldanix.Types.Element fileType in fileTypes)
            {
                bool showfiletype = true;
                string fileExtensionString = Convert.ToString(fileType[@"Extension"]).ToLowerInvariant();
                // When the context is exactly Scan or exactly VirtualPrint, only types whose
                // DisplayType is Document and whose lowercased extension does not contain "pdf"
                // are kept. A context that combines Scan with another flag skips this filter.
                if (_uploadContext == FileUploadType2.Scan)
                {
                    DisplayType ftype = (DisplayType)Convert.ToInt64(fileType[@"DisplayType"]);
                    if (ftype != DisplayType.Document || fileExtensionString.Contains(@"pdf"))
                        showfiletype = false;
                }

                if (_uploadContext == FileUploadType2.VirtualPrint)
                {
                    DisplayType ftype = (DisplayType)Convert.ToInt64(fileType[@"DisplayType"]);
                    if (ftype != DisplayType.Document || fileExtensionString.Contains(@"pdf"))
                        showfiletype = false;
                }

                if (showfiletype)
                {
                    string fileDisplayTypeName = Convert.ToString(fileType[@"Name"]);
                    string fileTypeId = Convert.ToString(fileType[@"ID"]);
                    // Item text pairs the name with the lowercased extension. A type named Text
                    // with extension TXT shows as "Text (.txt)", with its ID as the value.
                    string eachItemDisplay = fileDisplayTypeName + @" (." + fileExtensionString + @")";
                    ListItem li = new ListItem(eachItemDisplay, fileTypeId);
                    lics.Add(li);

                    // Each kept type adds one pair plus a trailing comma, e.g. "txt":"7",.
                    var fileMapping = new System.Text.StringBuilder();
                    fileMapping.Append("\"");
                    fileMapping.Append(fileExtensionString);
                    fileMapping.Append(@""":""");
                    fileMapping.Append(fileTypeId);
                    fileMapping.Append("\"");
                    fileMapping.Append(",");
                    fileMap.Append(fileMapping);
                }
            }
            // Drops the final comma. With no kept types the builder stays empty, and the client
            // gets an empty object {}.
            if (fileMap.Length > 1)
            {
                fileMap.Remove(fileMap.Length - 1, 1);
            }

            _fileExtensionMap = fileMap.ToString();

            // Binds through the ListItem Text and Value properties, so the rendered options keep
            // the prompt first and the file type IDs as values.
            fileTypeSelector.DataSource = lics;
            fileTypeSelector.DataTextField = "Text";
            fileTypeSelector.DataValueField = "Value";
            fileTypeSelector.DataBind();
        }

        private string CreateStartupScript()
        {

            // Dark mode swaps in the loading GIF from the Darkmode images folder, the same naming
            // scheme the icons use.
            string darkmode = (_isDarkmode) ? @".Darkmode" : string.Empty;

            string loadingImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), $@"Meldanix.Controls.Web.FileUploadEnhanced.Images{darkmode}.loadingGif.gif");

            // Builds one JavaScript object literal named codeBehindValues. Every line goes through
            // AppendFormat, so literal braces are written doubled: "{{" yields "{". Most text
            // values are quoted and escaped with Localize(..., HtmlAndJavascript) or
            // JavaScriptStringEncode. Numbers are written bare. Booleans are lowercased because C#
            // prints True and False, which JavaScript does not accept as literals.
            var scriptBuilder = new System.Text.StringBuilder();

            scriptBuilder.AppendFormat(@"codeBehindValues = {{");
            scriptBuilder.AppendFormat(@"KeywordPanel: ""{0}"",", keywordPnl.ClientID);
            scriptBuilder.AppendFormat(@"DocTypeSelector: ""{0}"",", docTypeSelector.ClientID);
            // These ids are the selectors' ClientIDs with fixed suffixes, so they must match the
            // ids those controls render for their inner lists.
            scriptBuilder.AppendFormat(@"DocTypeGroupList: ""{0}_docTypeGroups"",", docTypeSelector.ClientID);
            scriptBuilder.AppendFormat(@"DocTypeList: ""{0}_docTypes"",", docTypeSelector.ClientID);
            scriptBuilder.AppendFormat(@"FileSelectText: ""{0}"",", titleLabel.ClientID);
            scriptBuilder.AppendFormat(@"FileTypeList: ""{0}_fileTypes"",", fileTypeSelector.ClientID);
            scriptBuilder.AppendFormat(@"FileSelector: ""{0}"",", fileNameText.ClientID);
            scriptBuilder.AppendFormat(@"MultipleUploadInfo: ""{0}"",", multipleUploadInfo.ClientID);
            scriptBuilder.AppendFormat(@"DividerFilename: ""{0}"",", dividerFilename.ClientID);
            scriptBuilder.AppendFormat(@"ImgImport: ""{0}"",", importButton.ClientID);
            scriptBuilder.AppendFormat(@"ImgClearImported: ""{0}"",", clearImportedButton.ClientID);
            scriptBuilder.AppendFormat(@"DocDateCalendarIcon: ""{0}"",", docDateCalendarImage.ClientID);
            scriptBuilder.AppendFormat(@"DocDateLockIcon: ""{0}"",", docDateLockImage.ClientID);
            scriptBuilder.AppendFormat(@"LoadingImageURL: ""{0}"",", loadingImageUrl);
            scriptBuilder.AppendFormat(@"MultiUploadQueueHelpText: ""{0}"",", multiUploadQueueHelpText.ClientID);
            scriptBuilder.AppendFormat(@"DocPreviewCheckbox: ""{0}"",", cboxPreview.ClientID);
            scriptBuilder.AppendFormat(@"DocID: ""{0}"",", _docID);
            // Reading ErrorMessage here triggers its lazy lookup. Only whether text exists is
            // sent, as the quoted string True or False, not lowercased.
            scriptBuilder.AppendFormat(@"HasErrorMessage: ""{0}"",", !string.IsNullOrEmpty(ErrorMessage));
            scriptBuilder.AppendFormat(@"StrDocDate: ""{0}"",", Localize("STR_RC_DOCUMENTDATE", EscapeType.HtmlAndJavascript));
            // The session value is read with as, so a value that is not a string is treated as
            // null before encoding.
            scriptBuilder.AppendFormat(@"SavedDate: ""{0}"",", HttpUtility.JavaScriptStringEncode(Context.Session[@"LockedImportDocumentDate"] as string));
            scriptBuilder.AppendFormat(@"LockDocDate: ""{0}"",", Localize("STR_RC_LOCK_DOCUMENT_DATE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"UnlockDocDate: ""{0}"",", Localize("STR_RC_UNLOCK_DOCUMENT_DATE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"DocDateInput: ""{0}"",", docDateInput.ClientID);
            scriptBuilder.AppendFormat(@"FileTypeSelector: ""{0}"",", fileTypeSelector.ClientID);
            scriptBuilder.AppendFormat(@"InitWFCheckBox: ""{0}"",", initWFCheckBox.ClientID);
            scriptBuilder.AppendFormat(@"InitWFCheckBoxLabel: ""{0}"",", initWFCheckBoxLabel.ClientID);
            scriptBuilder.AppendFormat(@"OCRCheckbox: ""{0}"",", OCRCheckbox.ClientID);
            scriptBuilder.AppendFormat(@"OCRCheckboxLabel: ""{0}"",", OCRCheckboxLabel.ClientID);
            scriptBuilder.AppendFormat(@"StrInvalidDocType: ""{0}"",", Localize("STR_RC_INVALIDDOCUMENTTYPECAPTION", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"ErrorType: ""{0}"",", HttpUtility.JavaScriptStringEncode(_errorType));
            scriptBuilder.AppendFormat(@"Action: ""{0}"",", HttpUtility.JavaScriptStringEncode(_action));
            scriptBuilder.AppendFormat(@"StrErrorUploadingFile: ""{0}"",", Localize("STR_RC_ERRORUPLOADINGFILE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrDynamicFolderNoDT: ""{0}"",", Localize("STR_RC_DYNFLD_IMPORT_NODT", EscapeType.HtmlAndJavascript));
            // Written bare, so with no default the client receives the number -1.
            scriptBuilder.AppendFormat(@"DefaultDocTypeID: {0},", DefaultDocumentTypeID);
            scriptBuilder.AppendFormat(@"FromWV: {0},", FromWV.ToString().ToLower());
            scriptBuilder.AppendFormat(@"FromFolders: {0},", FromFolders.ToString().ToLower());
            scriptBuilder.AppendFormat(@"FolderID: {0},", FolderID);
            scriptBuilder.AppendFormat(@"DynamicFolderImportError: {0},", _dynamicFolderImportError.ToString().ToLower());
            scriptBuilder.AppendFormat(@"StrSelectFileType: ""{0}"",", Localize("STR_RC_SELECTFILETYPE2", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrRemovePendingImportFile: ""{0}"",", Localize("STR_RC_REMOVEPENDINGIMPORTFILE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrRemoveImportedFile: ""{0}"",", Localize("STR_RC_REMOVEIMPORTEDFILE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrEFormDenied: ""{0}"",", Localize("STR_RC_EFORMDENIED", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrSelectFileUpload: ""{0}"",", Localize("STR_RC_SELECTFILEUPLOAD", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrSelectValidDocType: ""{0}"",", Localize("STR_RC_SELECTVALIDDOCTYPE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrEnterDateFormat: ""{0}"",", Localize("STR_RC_ENTERDATEFORMAT", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrPleaseWait: ""{0}"",", Localize("STR_RC_PLEASEWAITUPLOADING", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrRimItemsNotAutofoldered: ""{0}"",", Localize("STR_RC_RIM_ITEMS_NOT_AUTOFOLDERED", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrItemsNotAssignedReadingGroup: ""{0}"",", Localize("STR_RC_FAILEDADDTOREADINGGROUP", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"VirtualRoot: ""{0}"",", _virtualRoot);
            scriptBuilder.AppendFormat(@"WebTheme: ""{0}"",", _webTheme);
            scriptBuilder.AppendFormat(@"Version: ""{0}"",", _version);
            scriptBuilder.AppendFormat(@"FormID: ""{0}"",", HttpUtility.JavaScriptStringEncode(FormID));
            // GetContext yields a query-string style list, e.g. "Workflow=true&WorkView=true" or
            // "DefaultImport=true".
            scriptBuilder.AppendFormat(@"UploadContext: ""{0}"",", GetContext(_uploadContext));
            scriptBuilder.AppendFormat(@"InstanceID: {0},", _instanceID);
            // The setter for this value encodes it with JavaScriptStringEncode, so the XML can sit
            // inside this string literal.
            scriptBuilder.AppendFormat(@"WorkflowKeywordXml: ""{0}"",", _workflowKeywordXml);
            scriptBuilder.AppendFormat(@"WorkflowEnableKeywordInput: {0},", WorkflowEnableKeywordInput.ToString().ToLower());
            scriptBuilder.AppendFormat(@"WFUserInterfaceKey: ""{0}"",", HttpUtility.JavaScriptStringEncode(WFUserInterfaceKey));
            scriptBuilder.AppendFormat(@"OracleEnvelopeTypeID: {0},", _oracleEnvelopeTypeID);
            scriptBuilder.AppendFormat(@"OracleQueryString: ""{0}"",", HttpUtility.JavaScriptStringEncode(_oracleQueryString));
            scriptBuilder.AppendFormat(@"OracleDefaultIndex: {0},", _oracleDocIndex);
            scriptBuilder.AppendFormat(@"NoReverseAutofillFilter: {0},", Convert.ToBoolean(Context.Session["NoReverseAutofillFilter"]).ToString().ToLower());
            scriptBuilder.AppendFormat(@"ShowKeywordPanelOnly: {0},", ShowKeywordPanelOnly.ToString().ToLower());
            // These three values are quoted, so the client receives the strings "true" or "false"
            // rather than booleans. A missing setting converts to false.
            scriptBuilder.AppendFormat(@"ClearDocumentTypeAfterImport: ""{0}"",", Convert.ToBoolean(ConfigurationManager.AppSettings[@"ClearDocumentTypeAfterImport"]).ToString().ToLower());
            scriptBuilder.AppendFormat(@"ClearKeywordsAfterImport: ""{0}"",", Convert.ToBoolean(ConfigurationManager.AppSettings[@"ClearKeywordsAfterImport"]).ToString().ToLower());
            scriptBuilder.AppendFormat(@"PreviewDocAfterUpload: ""{0}"",", Convert.ToBoolean(ConfigurationManager.AppSettings[@"AlwaysGeneratePreviewAfterUpload"]).ToString().ToLower());
            scriptBuilder.AppendFormat(@"StrStatusPending: ""{0}"",", Localize("STR_RC_PENDING", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusSent: ""{0}"",", Localize("STR_RC_SENT", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusUploaded: ""{0}"",", Localize("STR_RC_PENDING_IMPORT", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusCancelled: ""{0}"",", Localize("STR_CAD_CANCELLED", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusError: ""{0}"",", Localize("STRCAP_IMPORTERROR", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusSuccessful: ""{0}"",", Localize("STR_CAD_IMPORT_SUCCESSFUL", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrStatusUnknownError: ""{0}"",", Localize("STR_UNKNOWN_ERROR", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrNoDocsToCancel: ""{0}"",", Localize("STR_RC_IMPORT_NODOCSTOCANCEL", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrDocNotAddedForType: ""{0}"",", Localize("STR_RC_IMPORT_NOTADDED_TYPE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrDocNotAddedForSize: ""{0}"",", Localize("STR_RC_IMPORT_NOTADDED_SIZE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrDocNotAddedForNoData: ""{0}"",", Localize("STR_RC_IMPORT_NOTADDED_NODATA", EscapeType.HtmlAndJavascript));
            // The byte limit from web.config is sent as a quoted string, not a number.
            scriptBuilder.AppendFormat(@"MaxRequestLength: ""{0}"",", _maxRequestLength);
            scriptBuilder.AppendFormat(@"AllowMultipleDocsEDM: ""{0}"",", _hasEDM.ToString().ToLower());
            scriptBuilder.AppendFormat(@"StrFileLimitReached: ""{0}"",", Localize("STR_RC_CANNOTIMPORTMULTIPLEFILES", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"DocsInQueueLimit: {0},", docsInQueueLimit);
            // string.Format puts the limit into the localized text's {0}, e.g. 25. The localized
            // text must be a valid format string, because a stray brace makes string.Format throw
            // FormatException.
            scriptBuilder.AppendFormat(@"StrQueueLimitReached: ""{0}"",", string.Format(Localize("STR_RC_IMPORT_DOC_QUEUE_LIMIT", EscapeType.HtmlAndJavascript), docsInQueueLimit));
            scriptBuilder.AppendFormat(@"StrAddXMoreDocuments: ""{0}"",", string.Format(Localize("STR_RC_ADD_X_MORE_DOCUMENTS", EscapeType.HtmlAndJavascript), docsInQueueLimit));
            scriptBuilder.AppendFormat(@"wvObjectIDParam: {0},", wvObjectID);
            scriptBuilder.AppendFormat(@"wvClassIDParam: {0},", WVClassID);
            scriptBuilder.AppendFormat(@"StrRcDocTypeNoOCRFormat: ""{0}"",", Localize("STR_RC_DOCTYPE_NO_OCR_FORMAT", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrRcContinue: ""{0}"",", Localize("STR_RC_CONTINUE", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"StrRcStop: ""{0}"",", Localize("STR_RC_STOP", EscapeType.HtmlAndJavascript));
            scriptBuilder.AppendFormat(@"}};");
            // "{{{0}}}" becomes an opening brace, the pairs and a closing brace, e.g. var
            // fileExtensionMap = {"pdf":"3","txt":"7"};.
            scriptBuilder.AppendFormat(@"var fileExtensionMap = {{{0}}};", _fileExtensionMap);
            // create receives the values, the map and the outer div's ClientID. The functions
            // called below, and every inline handler, reach the control through that same element
            // id.
            scriptBuilder.AppendFormat(@"__fileUploadEnhanced.create(codeBehindValues, fileExtensionMap, ""{0}"");", ClientID);
            // On window load, SetUpDocSelectControl runs first. InitValues runs only after the
            // promise from OnSelectDocumentType resolves, so initial values are applied once the
            // document type selection has settled.
            scriptBuilder.AppendFormat(@"$OB(window).addEvent('load', initFileUpload);");
            scriptBuilder.AppendFormat(@"function initFileUpload() {{");
            scriptBuilder.AppendFormat(@"document.getElementById(""{0}"").SetUpDocSelectControl();", ClientID);
            scriptBuilder.AppendFormat(@"document.getElementById(""{0}"").OnSelectDocumentType().then(function() {{", ClientID);
            scriptBuilder.AppendFormat(@"document.getElementById(""{0}"").InitValues();", ClientID);
            scriptBuilder.AppendFormat(@"}});");
            scriptBuilder.AppendFormat(@"}}");

            return scriptBuilder.ToString();
        }

        private string GetContext(FileUploadType2 contextType)
        {
            // Default returns its fixed marker at once. Otherwise each matching flag appends
            // "&Name=true", and a leading & is trimmed afterwards. WorkView with FOLDERS gives
            // "&WorkView=true&Folders=true", then "WorkView=true&Folders=true". Workflow is tested
            // first, so it is the only entry written without &. Scan and VirtualPrint match only
            // as the whole value. A value with none of the tested bits returns "".
            string strContext = string.Empty;

            if (contextType == FileUploadType2.Default)
                return "DefaultImport=true";

            if ((FileUploadType2.Workflow & contextType) > 0)
                strContext = "Workflow=true";

            if ((FileUploadType2.WorkView & contextType) > 0)
                strContext += "&WorkView=true";

            if ((FileUploadType2.StatusView & contextType) > 0)
                strContext += "&StatusView=true";


#pragma warning disable 612, 618
            if ((FileUploadType2.SharePoint & contextType) > 0)
                strContext += "&SharePoint=true";
#pragma warning restore 612, 618
            if ((FileUploadType2.Oracle & contextType) > 0)
                strContext += "&Oracle=true";

            if (FileUploadType2.Scan == contextType)
                strContext += "&Scan=true";

            if (FileUploadType2.VirtualPrint == contextType)
                strContext += "&VirtualPrint=true";

            if ((FileUploadType2.FOLDERS & contextType) > 0)
                strContext += "&Folders=true";

            if (strContext.StartsWith("&"))
                strContext = strContext.Substring(1);

            return strContext;
        }

        private string GetErrorMessage(string errorType)
        {
            // Maps an error type key, in any letter case, to localized text without escaping. An
            // unknown key or null gives "", because nothing matches.
            string msg = "";

            if (string.Compare(errorType, "successful", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_IMPORTSUCCEEDED", EscapeType.None);
            }
            else if (string.Compare(errorType, "exceededmaxrequestlength", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_FAILEXCEEDBUFFER", EscapeType.None);
            }
            else if (string.Compare(errorType, "failfileformat", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_FAILFILEFORMAT", EscapeType.None);
            }
            else if (string.Compare(errorType, "failedfindingfile", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_FAILFINDINGFILE", EscapeType.None);
            }
            else if (string.Compare(errorType, "fileuploadfailed", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_UPLOADFAILED", EscapeType.None);
            }
            else if (string.Compare(errorType, "previewfailed", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_IMPORT_PREVIEWFAILED", EscapeType.None);
            }
            else if (string.Compare(errorType, "uploaded", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_IMPORT_UPLOADSUCCEEDED", EscapeType.None);
            }
            else if (string.Compare(errorType, "commitsecondarycopiesfailed", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_COMMITSECONDARYCOPIESFAILED", EscapeType.None);
            }
            else if (string.Compare(errorType, "filenotaddedtomanagedfolder", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_RIM_ITEMS_NOT_AUTOFOLDERED", EscapeType.None);
            }
            else if (string.Compare(errorType, "filenotaddedtoreadinggroup", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_FAILEDADDTOREADINGGROUP", EscapeType.None);
            }
            else if (string.Compare(errorType, "documentlocked", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_IMPORT_ABORTED_DOCUMENT_LOCKED", EscapeType.None);
            }
            else if (string.Compare(errorType, "platterexception", true, CultureInfo.InvariantCulture) == 0)
            {
                msg = Localize("STR_RC_PLATTERUNAVAILABLE", EscapeType.None);
            }

            return msg;
        }

        private void SetWorkviewProperties()
        {
            // Only a positive default is pushed to the selector, so one set by a workflow or
            // FileUploadType2.Oracle response survives when this property was left at -1.
            if (DefaultDocumentTypeID > 0)
            {
                docTypeSelector.DefaultDocTypeID = DefaultDocumentTypeID;
            }

            docTypeSelector.WVClassID = WVClassID;
        }

        private HtmlGenericControl CreateDocInfoTable()
        {
            // Stays false unless the file selection block is built, so Scan and VirtualPrint
            // contexts never show the workflow checkbox.
            bool showWorkflowCheckbox = false;

            HtmlGenericControl outerContainerDiv = new HtmlGenericControl("DIV");

            outerContainerDiv.Attributes.Add("class", "docInfoTable");

            fileNameText = new HtmlInputFile();

            // Any Scan or VirtualPrint bit skips the file picker block. This test is bitwise,
            // unlike the exact matches in InitFileTypeSelector and GetContext.
            if ((_uploadContext & (FileUploadType2.Scan | FileUploadType2.VirtualPrint)) == 0)
            {
                HtmlGenericControl fileSelectionBlock = new HtmlGenericControl("div");
                fileSelectionBlock.Attributes.Add("class", "fileSelectionBlock");
                HtmlGenericControl panelDivider = new HtmlGenericControl("div");
                panelDivider.Attributes.Add("class", "panelDivider");

                titleLabel.Attributes.Add("class", "importDocumentPrompt panelTitle");
                titleLabel.InnerHtml = Localize("STR_RC_SELECTFILE", EscapeType.None);
                fileSelectionBlock.Controls.Add(titleLabel);

                // The form field name is fixed as "uploadfile", while the server ID carries the
                // instance suffix.
                fileNameText.Name = @"uploadfile";
                fileNameText.ID = @"uploadfile" + (_instanceID).ToString();
                fileNameText.Disabled = disabledInput;
                // Each handler looks up this control's outer div by ClientID and calls the method
                // the client script attached to it.
                fileNameText.Attributes.Add("onchange", @"document.getElementById(""" + ClientID + @""").HandlePropertyChange();");
                fileNameText.Attributes.Add("ondeactivate", @"document.getElementById(""" + ClientID + @""").HandleDeactivate()");
                fileNameText.Attributes.Add("onkeydown", @"document.getElementById(""" + ClientID + @""").HandleKeyDown()");
                fileNameText.Attributes.Add("class", "fileInputElement");
                multiUploadQueueHelpText.Attributes.Add("aria-live", "polite");
                multiUploadQueueHelpText.Attributes.Add("class", "allowedDocsRemainingLabel blip noSelect");

                fileSelectionBlock.Controls.Add(fileNameText);
                fileSelectionBlock.Controls.Add(multiUploadQueueHelpText);

                // A forced workflow leaves no choice to make, so the checkbox is shown only when
                // workflow is not forced.
                showWorkflowCheckbox = !InitiateWorkflow;
                fileSelectionBlock.Controls.Add(panelDivider);
                // Added straight to this control rather than returned, so it comes before the
                // settings block that the caller adds.
                Controls.Add(fileSelectionBlock);
            }

            importSettingsBlock = new HtmlGenericControl("DIV");
            importSettingsBlock.Attributes.Add("class", @"importSettingsBlock");

            //title - import settings
            HtmlGenericControl importSettingsLabel = new HtmlGenericControl("LABEL");
            importSettingsLabel.InnerHtml = Localize("STR_RC_FCM_IMPORTSETTINGS", EscapeType.None);
            importSettingsLabel.Attributes.Add("class", "customizeDocumentPrompt panelTitle");
            importSettingsBlock.Controls.Add(importSettingsLabel);


            multipleUploadInfo.ID = @"multipleUploadInfo" + (_instanceID).ToString();
            multipleUploadInfo.Attributes.Add("class", @"importCurrentFileNameAndPreviewCheckbox");
            // Starts hidden. The client reaches it through the MultipleUploadInfo id in the
            // startup script.
            multipleUploadInfo.Style.Add("display", "none");

            HtmlGenericControl divider = new HtmlGenericControl("DIV");
            divider.Attributes.Add("class", "panelDivider");

            dividerFilename.ID = @"dividerFilename" + (_instanceID).ToString();
            dividerFilename.Attributes.Add("class", "bold u-textTruncate dividerFilename");

            cboxPreview.ID = @"cboxPreview" + (_instanceID).ToString();
            HtmlGenericControl previewLabel = new HtmlGenericControl("LABEL");
            // The for attribute points at an id formed from "fue_" and the checkbox's ClientID,
            // not at the ClientID alone. The other labels in this method follow the same pattern.
            previewLabel.Attributes.Add("for", "fue_" + cboxPreview.ClientID);
            previewLabel.InnerHtml = Localize("STR_RC_SHOW_PREVIEW", EscapeType.None);
            
            // Folder imports keep the preview checkbox and its label in the markup but hide both
            // with the hide class.
            if (FromFolders)
            {
                cboxPreview.Attributes.Add("class", "checkbox importCheckbox hide");
                previewLabel.Attributes.Add("class", "hide");
            }
            else
            {
                cboxPreview.Attributes.Add("class", "checkbox importCheckbox");
            }

            multipleUploadInfo.Controls.Add(dividerFilename);
            multipleUploadInfo.Controls.Add(cboxPreview);
            multipleUploadInfo.Controls.Add(previewLabel);
            multipleUploadInfo.Controls.Add(divider);

            importSettingsBlock.Controls.Add(multipleUploadInfo);
            importSettingsBlock.Controls.Add(docTypeSelector);

            // The label is left out in keyword-only mode, while the selector itself is always
            // added, hidden in that mode by CreateChildControls.
            if (!ShowKeywordPanelOnly)
            {
                HtmlGenericControl fileTypeSelectorLabel = new HtmlGenericControl("LABEL");
                fileTypeSelectorLabel.InnerHtml = Localize("STR_RC_FILETYPE", EscapeType.None);
                fileTypeSelectorLabel.Attributes.Add("for", "fue_" + fileTypeSelector.ID);
                fileTypeSelectorLabel.Attributes.Add("class", "importListLabel");
                importSettingsBlock.Controls.Add(fileTypeSelectorLabel);
            }

            importSettingsBlock.Controls.Add(fileTypeSelector);

            //workflow and ocr checkboxes
            HtmlGenericControl workflowAndOCRContainer = new HtmlGenericControl("DIV");
            workflowAndOCRContainer.Attributes.Add("class", "workflowAndOCRCheckboxes");
            initWFCheckBox.ID = @"cbInitiateWF" + (_instanceID).ToString();
            initWFCheckBox.Attributes.Add("class", "checkbox");
            initWFCheckBoxLabel = new HtmlGenericControl("LABEL");
            initWFCheckBoxLabel.Attributes.Add("for", "fue_" + initWFCheckBox.ClientID);
            initWFCheckBoxLabel.InnerHtml = Localize("STR_RC_INITIATEWORKFLOW", EscapeType.None);

                
            // In a workflow context the box is checked when workflow is forced, otherwise as
            // bDefaultInitiateWorkflow says, and it is disabled when the response made it
            // uncheckable. Outside workflow it is always checked.
            if ((_uploadContext & FileUploadType2.Workflow) > 0)
            {
                if (!InitWorkflowOptionCheckable)
                    initWFCheckBox.Attributes.Add("disabled", "disabled");
                initWFCheckBox.Checked = InitiateWorkflow ? true : InitWorkflowChecked;
            }
            else
            {
                initWFCheckBox.Checked = true;
            }

            // A hidden checkbox keeps its checked state in the markup; only its display is turned
            // off.
            if (!showWorkflowCheckbox)
            {
                initWFCheckBox.Style.Add("display", "none");
                initWFCheckBoxLabel.Style.Add("display", "none");
            }

            workflowAndOCRContainer.Controls.Add(initWFCheckBox);
            workflowAndOCRContainer.Controls.Add(initWFCheckBoxLabel);

            OCRCheckbox.ID = @"cbInitiateOCR" + (_instanceID).ToString();
            // OCR starts unchecked, matching the "false" default of the queueForOCR hidden field.
            OCRCheckbox.Checked = false;
            OCRCheckbox.Attributes.Add("class", @"checkbox");
            OCRCheckboxLabel = new HtmlGenericControl(@"label");
            OCRCheckboxLabel.ID = @"cbInitiateOCR_label" + (_instanceID).ToString();
            OCRCheckboxLabel.Attributes.Add("for", "fue_" + OCRCheckbox.ClientID);
            OCRCheckboxLabel.Attributes.Add("class", @"importCheckbox");
            OCRCheckboxLabel.InnerHtml = Localize("STR_RC_QUEUE_FULL_PAGE_OCR", EscapeType.None);
            workflowAndOCRContainer.Controls.Add(OCRCheckbox);
            workflowAndOCRContainer.Controls.Add(OCRCheckboxLabel);
            importSettingsBlock.Controls.Add(workflowAndOCRContainer);

            HtmlGenericControl docDateGroup = new HtmlGenericControl("DIV");
            docDateGroup.Attributes.Add("class", @"importDocDateGroup");
            HtmlGenericControl docDateInputAndIcons = new HtmlGenericControl("DIV");
            docDateInputAndIcons.Attributes.Add("class", "importDocDateInputAndIcons");

            HtmlGenericControl docDateLabel = new HtmlGenericControl("LABEL");
            docDateLabel.Attributes.Add("id", @"docDateLabel" + (_instanceID).ToString());
            docDateLabel.Attributes.Add("for", @"fue_txtDocumentDate" + (_instanceID).ToString());
            docDateLabel.Attributes.Add("class", @"importListLabel");
            docDateLabel.InnerHtml = Localize("STR_RC_DOCUMENTDATE", EscapeType.None);

            docDateInput.ID = @"txtDocumentDate" + (_instanceID).ToString();
            docDateInput.Attributes.Add("size", @"12");
            // The input's maxLength comes from DatePicker for the current context, so it follows
            // the date format length in use.
            docDateInput.Attributes.Add("maxLength", DatePicker.DatePicker.GetDateLength(Context).ToString());
            docDateCalendarImage.Attributes.Add("id", @"imgDocumentDate" + (_instanceID).ToString());

            docDateLockImage.Attributes.Add("role", "button");
            // The calendar icon uses the dark or light URL resolved once by the static
            // constructor.
            docDateCalendarImage.Attributes.Add("src", (_isDarkmode) ? _calendarDarkIconUrl : _calendarIconUrl);
            docDateCalendarImage.Attributes.Add("class", @"importDocDateCalendarIcon");
            docDateCalendarImage.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").DisplayCalendar(this, event);");
            docDateCalendarImage.Attributes.Add("alt", Localize("STR_RC_CALENDARTOOLTIP", EscapeType.Default));
            docDateCalendarImage.Attributes.Add("title", Localize("STR_RC_CALENDARTOOLTIP", EscapeType.Default));

            docDateInputAndIcons.Controls.Add(docDateInput);
            docDateInputAndIcons.Controls.Add(docDateCalendarImage);

            // The date lock icon exists only when the context is exactly Default. It starts
            // unlocked. data-srcunlocked and data-srclocked give the client both URLs to swap, and
            // the startup script sends the saved date from the LockedImportDocumentDate session
            // value.
            if (_uploadContext == FileUploadType2.Default)
            {
                docDateLockImage.Attributes.Add("id", @"imgDocDateLock" + (_instanceID).ToString());
                docDateLockImage.Attributes.Add("class", @"importDocDateLockIcon");
                docDateLockImage.Attributes.Add("role", "button");
                docDateLockImage.Attributes.Add("src", (_isDarkmode) ? _unlockedDarkIconUrl : _unlockedIconUrl);
                docDateLockImage.Attributes.Add("data-srcunlocked", (_isDarkmode) ? _unlockedDarkIconUrl : _unlockedIconUrl);
                docDateLockImage.Attributes.Add("data-srclocked", (_isDarkmode) ? _lockedDarkIconUrl : _lockedIconUrl);
                docDateLockImage.Attributes.Add("tabindex", "0");
                docDateLockImage.Attributes.Add("onkeypress", @"document.getElementById(""" + ClientID + @""").KeyPressLockDate(event);");
                docDateLockImage.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").LockDate();");
                docDateLockImage.Attributes.Add("title", Localize("STR_RC_LOCK_DOCUMENT_DATE", EscapeType.Default));
                docDateLockImage.Attributes.Add("alt", Localize("STR_RC_LOCK", EscapeType.Default));
                docDateInputAndIcons.Controls.Add(docDateLockImage);
            }
            else if ((_uploadContext == FileUploadType2.Workflow)
                  && (!WorkflowEnableKeywordInput))
            {
                docDateInput.Attributes.Add("disabled", "disabled");
            }
            
            if (ShowKeywordPanelOnly)
            {
                // Hides the whole date group, label included, when only the keyword panel is
                // wanted.
                docDateGroup.Attributes.Add("style", "display:none");
            }

            docDateGroup.Controls.Add(docDateLabel);
            docDateGroup.Controls.Add(docDateInputAndIcons);

            importSettingsBlock.Controls.Add(docDateGroup);

            // RAF Keyset - this setting dropdown is shown only when user clicks on the icon
            HtmlGenericControl keysetLookupDropDownRow = new HtmlGenericControl("div");
            keysetLookupDropDownRow.Attributes.Add("id", "keysetLookupDropDownRow" + _instanceID);
            keysetLookupDropDownRow.Attributes.Add("class", @"keysetListAndIconRow");
            keysetLookupDropDownRow.Style.Add(HtmlTextWriterStyle.Display, "none");
            HtmlGenericControl keysetLookupDropDownContainer = new HtmlGenericControl("div");
            keysetLookupDropDownContainer.Attributes.Add("id", "keysetLookupDropDownContainer" + _instanceID);

            HtmlGenericControl keysetLookupIcon = new HtmlGenericControl("img");
            keysetLookupIcon.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").ShowKeysetLookupDialog();");
            keysetLookupIcon.Attributes.Add("onkeypress", @"document.getElementById(""" + ClientID + @""").KeyPressKeysetLookupDialog(event);");
            keysetLookupIcon.Attributes.Add("tabindex", "0");
            keysetLookupIcon.Attributes.Add("src", (_isDarkmode) ? _keysetDarkIconUrl : _keysetIconUrl);
            keysetLookupIcon.Attributes.Add("title", Localize("STR_RC_KEYSET_LOOKUP", EscapeType.Default));
            keysetLookupIcon.Attributes.Add("alt", Localize("STR_RC_KEYSET_LOOKUP", EscapeType.Default));
            keysetLookupIcon.Attributes.Add("role", "button");
            keysetLookupIcon.Attributes.Add("class", "importRAFKSIcon");
            
            HtmlGenericControl keysetLookupLabel = new HtmlGenericControl("LABEL");
            keysetLookupLabel.InnerHtml = Localize("STR_RC_KEYSET_LOOKUP", EscapeType.None);
            keysetLookupLabel.Attributes.Add("id", "keysetLookupLabelRow" + _instanceID);
            keysetLookupLabel.Attributes.Add("style", "display:none;");
            keysetLookupLabel.Attributes.Add("class", @"importListLabel");
            // The label and its target ids carry the instance suffix as raw attributes, so they
            // must match what the client creates inside the container.
            keysetLookupLabel.Attributes.Add("for", @"keysetLookupDropDown" + _instanceID);

            keysetLookupDropDownRow.Controls.Add(keysetLookupDropDownContainer);
            keysetLookupDropDownRow.Controls.Add(keysetLookupIcon);

            importSettingsBlock.Controls.Add(keysetLookupLabel);
            importSettingsBlock.Controls.Add(keysetLookupDropDownRow);

            //keywords
            HtmlGenericControl keywordTitleDiv = new HtmlGenericControl("DIV");
            keywordTitleDiv.InnerHtml = Localize("STR_RC_KEYWORDS", EscapeType.None);
            keywordTitleDiv.Attributes.Add("class", @"importKWPTitle");

            importSettingsBlock.Controls.Add(keywordTitleDiv);
            // The keyword panel sits between its title and the reset text inside the settings
            // block.
            importSettingsBlock.Controls.Add(CreateKeywordPanel());

            HtmlGenericControl keywordPanelResetText = new HtmlGenericControl("DIV");
            keywordPanelResetText.Attributes.Add("class", "keywordPanelResetText js-keywordPanelResetText");
            keywordPanelResetText.InnerHtml = Localize("STR_RC_IMPORT_HIDDENKW_CLEAR", EscapeType.None);
            importSettingsBlock.Controls.Add(keywordPanelResetText);

            return importSettingsBlock;
        }

        private Panel CreateKeywordPanel()
        {
            // Wraps keywordPnl in a scroller div that starts with the hide class. Opera gets auto
            // height and other browsers get 100%.
            Panel divKeywordPanel = new Panel();
            divKeywordPanel.Attributes.Add(@"id", "divKeywordPanel" + _instanceID);
            if (Meldanix.Applications.Web.RequestExtensions.GetBrowserType(Context.Request) == BrowserType.Opera)
            {
                divKeywordPanel.Style.Add(HtmlTextWriterStyle.Height, @"auto");
            }
            else
            {
                divKeywordPanel.Style.Add(HtmlTextWriterStyle.Height, @"100%");
            }
            divKeywordPanel.CssClass = @"importKWPScroller hide";

            HtmlGenericControl divKeyInnerPanel = new HtmlGenericControl("div");
            divKeyInnerPanel.Attributes.Add("id", "importKeywordPanel" + _instanceID);

            divKeywordPanel.Controls.Add(keywordPnl);

            return divKeywordPanel;
        }

        private Panel CreateButtonBar()
        {
            // Container panel - does not use a table
            Panel pnlContainer = new Panel();
            // The import button comes first, then the icon group. The clear-imported button is
            // added only outside Scan and VirtualPrint, but its ClientID is still sent to the
            // client as ImgClearImported.
            pnlContainer.ID = "footer" + _instanceID;
            pnlContainer.Attributes.Add("class", @"btnGroup btnGroup-mixed");

            HtmlGenericControl footerButtons = new HtmlGenericControl("DIV");
            footerButtons.Attributes.Add("class", @"btnGroup_icons");

            if ((_uploadContext & (FileUploadType2.Scan | FileUploadType2.VirtualPrint)) == 0)
            {
                HtmlGenericControl clearImportedImg = new HtmlGenericControl("img");
                // Each icon button embeds an img whose dark or light URL follows _isDarkmode, and
                // uses type "button" so a click does not submit the form.
                clearImportedImg.Attributes.Add("src", (_isDarkmode) ? _clearDocumentsDarkIconUrl : _clearDocumentsIconUrl);

                clearImportedButton.Attributes.Add("class", "btn-svg");
                clearImportedButton.Attributes.Add("type", "button");
                clearImportedButton.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").ClearImportedDocs();");
                clearImportedButton.Attributes.Add("title", Localize("STR_RC_CLEAR_IMPORTED_DOCS", EscapeType.Default));
                clearImportedButton.Controls.Add(clearImportedImg);

                footerButtons.Controls.Add(clearImportedButton);
            }

            HtmlGenericControl clearAllImg = new HtmlGenericControl("img");
            clearAllImg.Attributes.Add("src", (_isDarkmode) ? _clearAllDarkIconUrl : _clearAllIconUrl);

            clearAllButton.Attributes.Add("class", "btn-svg");
            clearAllButton.Attributes.Add("type", "button");
            clearAllButton.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").ClearAll();");
            clearAllButton.Attributes.Add("title", Localize("STR_RC_CLEARALL", EscapeType.Default));
            clearAllButton.Controls.Add(clearAllImg);

            footerButtons.Controls.Add(clearAllButton);

            HtmlGenericControl clearKeywordsImg = new HtmlGenericControl("img");
            clearKeywordsImg.Attributes.Add("src", (_isDarkmode) ? _clearKeywordsDarkIconUrl : _clearKeywordsIconUrl);

            clearKeywordsButton.Attributes.Add("class", "btn-svg");
            clearKeywordsButton.Attributes.Add("type", "button");
            clearKeywordsButton.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").ClearKeywords();");
            clearKeywordsButton.Attributes.Add("title", Localize("STR_RC_CLEARKEYWORDS", EscapeType.Default));
            clearKeywordsButton.Controls.Add(clearKeywordsImg);

            footerButtons.Controls.Add(clearKeywordsButton);


            // The id is set as a raw attribute with the instance suffix, e.g. "imgUploadFile0".
            importButton.Attributes.Add(@"id", @"imgUploadFile" + (_instanceID).ToString());
            importButton.Attributes.Add("class", "btn btn-primary importbtn");
            importButton.Attributes.Add("type", "button");
            importButton.Attributes.Add("onclick", @"document.getElementById(""" + ClientID + @""").ImportFile();");
            importButton.Attributes.Add("title", Localize("STR_RC_IMPORT", EscapeType.Default));
            importButton.InnerHtml = Localize("STR_RC_IMPORT", EscapeType.None);

            pnlContainer.Controls.Add(importButton);
            pnlContainer.Controls.Add(footerButtons);

            return pnlContainer;
        }

        // Protected overrides: 

        protected override void OnPreRender(EventArgs e)
        {
            // Registers the control script and two shared scripts from embedded resources, then
            // the startup script. The script is built here, after OnLoad, so values set late such
            // as DocID or OracleQueryString are included.
            Page.ClientScript.RegisterClientScriptResource(GetType(), @"Meldanix.Controls.Web.FileUploadEnhanced.Scripts.FileUploadEnhanced.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBStorage.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.WindowActions.js");

            string startupScript = CreateStartupScript();
            // The startup script is keyed by this control's ClientID, so each instance on a page
            // registers its own block.
            if (!Page.ClientScript.IsStartupScriptRegistered(ClientID))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID, startupScript, true);
            }

            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // base.Render writes the outer div and its children. The hidden inputs are written
            // after its closing tag, outside the div.
            base.Render(writer);
            RenderFileUploadInput(writer);
        }

        private void RenderFileUploadInput(HtmlTextWriter writer)
        {
            //these are used to support falback of file upload without JS
            RenderHiddenField(writer, @"actiontype", @"fileUpload");
            // These ids and names are fixed and carry no InstanceID suffix.
            RenderHiddenField(writer, @"doctypeid", @"");
            RenderHiddenField(writer, @"doctypegroupid", @"");
            RenderHiddenField(writer, @"filetypeid", @"");
            RenderHiddenField(writer, @"documentdate", @"");
            RenderHiddenField(writer, @"keywordpanelxml", @"");

            // Non-positive IDs render as empty values. The same local is reused for the document
            // ID.
            string defaultDocTypeID = (DefaultDocumentTypeID > 0) ? DefaultDocumentTypeID.ToString() : "";
            RenderHiddenField(writer, @"defaultdocumenttype", defaultDocTypeID);

            defaultDocTypeID = (_docID > 0) ? _docID.ToString() : "";
            RenderHiddenField(writer, @"hdndocid", defaultDocTypeID);

            RenderHiddenField(writer, @"fromFolders", FromFolders.ToString().ToLower());
            RenderHiddenField(writer, @"fromWV", FromWV.ToString().ToLower());

            // True whenever the Workflow bit is set, even alongside other flags.
            string fromWF = ((_uploadContext & FileUploadType2.Workflow) > 0) ? "true" : "false";
            RenderHiddenField(writer, @"fromwf", fromWF);

            RenderHiddenField(writer, @"fromOracle", _oracleQueryString);

            // Fixed starting values: add to workflow true, OCR false, and empty revision fields.
            RenderHiddenField(writer, @"adddocumenttoworkflow", "true");
            RenderHiddenField(writer, @"queueForOCR", "false");
            RenderHiddenField(writer, @"revRenParentDocID", "");
            RenderHiddenField(writer, @"revisionComment", "");
            RenderHiddenField(writer, @"revRenSaveType", "");
        }

        private void RenderHiddenField(HtmlTextWriter writer, string id, string fieldValue)
        {
            // AddAttribute queues attributes for the next RenderBeginTag, so all four must come
            // before it. RenderEndTag must still pair with RenderBeginTag to keep the writer's tag
            // stack balanced.
            writer.AddAttribute(HtmlTextWriterAttribute.Type, @"hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, id);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, id);
            // The writer HTML-encodes the value when it goes into the attribute.
            writer.AddAttribute(HtmlTextWriterAttribute.Value, fieldValue);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }


    }
}
