/*
 * Builds a server-side composite control that renders a document import form: a file picker,
 * document type and file type selectors, a document date, initiate-workflow and OCR options, a
 * keyword panel and a button bar. During OnLoad, CreateChildControls makes one batched service
 * call for file types, plus extra settings when the Workflow or OracleDatabase bit of
 * UploadContext is set, and then builds the table layout from those results. In PreRender it emits
 * a startup script holding child client IDs, localized strings and settings, and passes them to
 * the client-side __fileUpload object. Render then appends hidden inputs that the client fills
 * before posting. Properties such as UploadContext, InstanceID, CssClass and DefaultDocumentTypeID
 * must be set before the children are built, because construction reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.IO;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;

using Meldanix.Core;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Controls.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.BriskSelect;
using Meldanix.Controls.Web.DocumentTypeSelect;
using Meldanix.Controls.Web.KeywordPanel;
using Newtonsoft.Json;
using Element = Meldanix.Types.Element;

namespace Meldanix.Controls.Web.FileUpload
{
    /// <summary>
    /// Provides custom controls for HTML pages.
    /// </summary>
    public class FileUpload : MeldanixCompositeControl
    {
        /// <summary>
        /// Icon URLs for the light and dark themes. The static constructor fills them once and
        /// every instance shares them; each instance picks one of each pair through _isDarkmode
        /// while building its children.
        /// </summary>
        private static string _calendarIconUrl;
        private static string _clearAllIconUrl;
        private static string _clearKeywordsIconUrl;
        private static string _lockedIconUrl;
        private static string _unlockedIconUrl;
        private static string _keysetIconUrl;
        private static string _calendarDarkIconUrl;
        private static string _clearAllDarkIconUrl;
        private static string _clearKeywordsDarkIconUrl;
        private static string _lockedDarkIconUrl;
        private static string _unlockedDarkIconUrl;
        private static string _keysetDarkIconUrl;

        /// <summary>
        /// Read from appSettings when each instance is constructed and written unescaped into the
        /// startup script as VirtualRoot, WebTheme and Version. A missing key leaves null, which
        /// AppendFormat writes as an empty string.
        /// </summary>
        private string _virtualRoot = ConfigurationManager.AppSettings["dmsVirtualRoot"];
        private string _webTheme = ConfigurationManager.AppSettings["webtheme"];
        private string _version = ConfigurationManager.AppSettings["version_num"];

        //display instance of this FileUpload control
        private bool _isDarkmode = false;
        /// <summary>
        /// Body of the client-side extension-to-file-type-ID object, without braces, built by
        /// InitFileTypeSelector, e.g. "pdf":"1","txt":"2". CreateStartupScript wraps it in braces.
        /// </summary>
        private string _fileExtensionMap = "";
        /// <summary>
        /// Appended to most element ids and hidden-field names so several instances can share one
        /// page. It is read while the children are built, so it has to be set before OnLoad.
        /// </summary>
        private long _instanceID = 0;

        //field table can be structured in workflow context, workview context, or default stand alone context
        private FileUploadType _uploadContext = FileUploadType.Default;

        /// <summary>
        /// Stays -1 unless the setter receives a positive value. Only positive values reach the doc
        /// type selector and the defaultdocumenttype hidden field.
        /// </summary>
        private long _defaultDocumentTypeID = -1;

        //only valid when parsed in this control from workview context
        private long _wvClassId = 0;

        //docID is not -1 when the control is used to open a locked import
        private long _docID = -1;

        //the result of file upload
        private string _action = "";

        //indicate if this FileUpload control is instanciated in workview page (3Panels or default) or if it's from DocumentProperties
        private bool _fromWV = false;

        //Indicates the cssClass applied to the control. It can be set by developers.
        private string _CssClass = "";

        // initiate workflow checkbox check/uncheck status and selectable status from a hidden field
        //(hdnInitWorkflowOption.Value = bDisableInitiateWorkflowCheckBox; hdnInitWorkflowStatus.Value = bDefaultInitiateWorkflow)
        private bool _initWorkflowOptionCheckable = true;
        /// <summary>
        /// Both come from the service responses. _initWorkflowChecked is the default checked state
        /// from the task info. _initWorkflow comes from forceAddtoWorkflow in the first response;
        /// when set, it hides the checkbox cell and forces the box checked in Workflow.
        /// </summary>
        private bool _initWorkflowChecked = true;
        private bool _initWorkflow = false;

        // If the form has cancel button, the form Id to submit, default value is frmWFTaskExecutor
        private string _formWFTaskExecutorCancelID = "frmWFTaskExecutorCancel";

        //the use interface key in workflow, required for Workflow enabled keywords
        private string _wfUserInterfaceKey = null;

        //the keyword xml when importing in Workflow context, which is not empty if this import is re-importing on a returned queue
        private string _workflowKeywordXml = "";
        //indicate if the keyword values are editable (true - editable, false - read only) when importing in Workflow context
        private bool _workflowEnableKeywordInput = true;

        //passed in from the WV grid import dropdown
        private long _wvObjectID = -1;
        private string _wvDocTypeID = "-1";
        private ElementList _predefinedDocTypeIds = null;
        /// <summary>
        /// State for the OracleDatabase context. The query string goes to the fromOracle hidden
        /// field, the envelope type ID is sent with the GetOracleDocTypeIDs request, and
        /// InitOracleValues sets the doc index. All three are written into the startup script.
        /// </summary>
        private string _oracleQueryString = string.Empty;
        private long _oracleEnvelopeTypeID = -1;
        private long _oracleDocIndex = -1;

        /// <summary>
        /// Child controls created in CreateChildControls and its helpers. CreateStartupScript reads
        /// their ClientIDs, so they must exist before PreRender.
        /// </summary>
        private Panel buttonBar;
        private DocumentTypeSelect.DocumentTypeSelect docTypeSelector;
        private KeywordPanel.KeywordPanel keywordPnl;
        private BriskSelect.DropDownList fileTypeSelector;
        private HtmlInputFile fileNameText;
        private CheckBox initWFCheckBox;
        private TableRow OCRRow;
        private CheckBox OCRCheckbox;

        /// <summary>
        /// Runs once per application domain. A throwaway Page instance supplies ClientScript so
        /// GetWebResourceUrl can resolve the embedded icons outside any request's page.
        /// </summary>
        static FileUpload()
        {
            _calendarIconUrl = String.Empty;
            _clearAllIconUrl = String.Empty;
            _clearKeywordsIconUrl = String.Empty;
            _lockedIconUrl = String.Empty;
            _unlockedIconUrl = String.Empty;
            _keysetIconUrl = String.Empty;
            _calendarDarkIconUrl = String.Empty;
            _clearAllDarkIconUrl = String.Empty;
            _clearKeywordsDarkIconUrl = String.Empty;
            _lockedDarkIconUrl = String.Empty;
            _unlockedDarkIconUrl = String.Empty;
            _keysetDarkIconUrl = String.Empty;

            // http://stackoverflow.com/questions/12456231/ultimate-getwebresourceurl-problem
            // register script based on http://bytes.com/topic/asp-net/answers/532828-howto-use-page-clientscript-getwebresourceurl-outside-page-handler-i-e-event-handler
            Page page = new Page();

            _calendarIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Calendar_20.png");
            _clearAllIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.ClearAll_24.png");
            _clearKeywordsIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.ClearKeywords_24.png");
            _lockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Locked_16.png");
            _unlockedIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Unlocked_16.png");
            _keysetIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Keyset_24.png");
            _calendarDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.Calendar_20.png");
            _clearAllDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.ClearAll_24.png");
            _clearKeywordsDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.ClearKeywords_24.png");
            _lockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.Locked_16.png");
            _unlockedDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.Unlocked_16.png");
            _keysetDarkIconUrl = page.ClientScript.GetWebResourceUrl(typeof(FileUpload), "Meldanix.Controls.Web.CommonIcons.Darkmode.Keyset_24.png");
        }

        /// <summary>
        /// Makes the control's outer element a div. The hidden inputs written in Render follow
        /// after this div closes.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }


        /// <summary>
        /// When true, the file type and document type selectors and both date rows are hidden with
        /// inline styles, and no Calendar control is added. The flag is also passed to the client
        /// script.
        /// </summary>
        public bool ShowKeywordPanelOnly { get; set; } = false;

        public long InstanceID
        {
            get { return _instanceID; }
            set { _instanceID = value; }
        }

        /// <summary>
        /// This is a flags value. Most checks test single bits with &amp;, but some compare with
        /// ==, so they apply only when the value is exactly that one flag; examples are the Scan
        /// filter in InitFileTypeSelector and the date lock in CreateDocInfoTable.
        /// </summary>
        public FileUploadType UploadContext
        {
            get { return _uploadContext; }
            set { _uploadContext = value; }
        }


        /// <summary>
        /// add this for the ability to unique upload button ID, be able to upload multiple files
        /// </summary>
        private string _formID;
        /// <summary>
        /// Written unchanged into the startup script as FormID; null yields an empty string there.
        /// </summary>
        public string FormID
        {
            get { return _formID; }
            set { _formID = value; }
        }

        public long DefaultDocumentTypeID
        {
            get { return _defaultDocumentTypeID; }
            set
            {
                // Zero and negative values are ignored rather than stored, so the field can only
                // move from -1 to a positive ID.
                if (value > 0)
                {
                    _defaultDocumentTypeID = value;
                }
            }
        }

        public long WVClassID
        {
            get { return _wvClassId; }
            set { _wvClassId = value; }
        }


        /// <summary>
        /// Write-only. A positive value marks a locked import being reopened and reaches the script
        /// as DocID and the hdndocid hidden field; that field stays empty while _docID is -1.
        /// </summary>
        public long DocID
        {
            set
            {
                if (value > 0)
                {
                    _docID = value;
                }
            }
        }

        private string _errorMessage;
        /// <summary>
        /// Computed on first read and cached. ErrorType is mapped to a localized message only when
        /// Action equals "status", compared case-insensitively. An empty result is not cached, so a
        /// later read computes it again.
        /// </summary>
        private string ErrorMessage
        {
            get
            {
                if (string.IsNullOrEmpty(_errorMessage))
                {
                    if (string.Compare(_action, "status", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        _errorMessage = GetErrorMessage(_errorType);
                    else
                        _errorMessage = "";
                }

                return _errorMessage;
            }
        }


        private string _errorType;
        public string ErrorType
        {
            get { return _errorType; }
            set
            {
                // Null and empty are both stored as an empty string. If the setter is never
                // called, the field stays null, and JavaScriptStringEncode writes null as an empty
                // string.
                if (!String.IsNullOrEmpty(value))
                {
                    _errorType = value;
                }
                else
                {
                    _errorType = "";
                }
            }
        }


        public string Action
        {
            get { return _action; }
            set
            {
                // Same normalization as ErrorType, with null or empty stored as "". Action drives
                // the result message row and ErrorMessage.
                if (!String.IsNullOrEmpty(value))
                {
                    _action = value;
                }
                else
                {
                    _action = "";
                }
            }
        }


        public bool FromWV
        {
            get
            {
                // Returns true whenever UploadContext has the WorkView bit, whatever was assigned;
                // otherwise it returns the assigned value.
                if ((_uploadContext & FileUploadType.WorkView) > 0)
                    return true;
                return _fromWV;
            }
            set { _fromWV = value; }
        }


        public override string CssClass
        {
            get { return _CssClass; }
            set
            {
                // Null or empty values are ignored and keep the previous class. The value is
                // copied into many child elements' class attributes during construction, so it
                // must be set before the children are built.
                if (!String.IsNullOrEmpty(value))
                {
                    _CssClass = value;
                }
            }
        }


        /// <summary>
        /// Returns null until the child controls have been built; this getter does not build them.
        /// </summary>
        public DocumentTypeSelect.DocumentTypeSelect DocumentTypeSelector
        {
            get { return docTypeSelector; }
        }


        /// <summary>
        /// Like DocumentTypeSelector, this is null before CreateChildControls runs.
        /// </summary>
        public KeywordPanel.KeywordPanel KeywordPanel
        {
            get { return keywordPnl; }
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


        /// <summary>
        /// Write-only; null or empty values are ignored. The ID is placed into the Cancel button's
        /// onclick, and that button exists only in the Workflow context.
        /// </summary>
        public string FormWFTaskExecutorCancelID
        {
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    _formWFTaskExecutorCancelID = value;
                }
            }
        }

        /// <summary>
        /// Sent as userInterfaceKey with the workflow task info request, handed to the keyword
        /// panel and doc type selector in Workflow, and encoded into the script.
        /// </summary>
        public string WFUserInterfaceKey
        {
            get { return _wfUserInterfaceKey; }
            set { _wfUserInterfaceKey = value; }
        }


        /// <summary>
        /// Write-only. Empty values keep the previous XML, which starts empty, and the value is
        /// emitted script-encoded as WorkflowKeywordXml.
        /// </summary>
        private string WorkflowKeywordXml
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                    _workflowKeywordXml = value;
            }
        }


        /// <summary>
        /// Defaults to true, and InitWorkflowValues sets it from bDisableKeywords. When false in
        /// Workflow, the keyword panel inputs and the Clear Keywords button are disabled; the date
        /// box is disabled only when the context is exactly Workflow.
        /// </summary>
        private bool WorkflowEnableKeywordInput
        {
            get { return _workflowEnableKeywordInput; }
            set { _workflowEnableKeywordInput = value; }
        }


        /// <summary>
        /// Get and instantiate the security token from parent page.
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// Emitted into the startup script as wvObjectIDParam, and the default -1 is written as is.
        /// </summary>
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


        private ElementList PredefinedDocTypeIds
        {
            get { return _predefinedDocTypeIds; }
            set { _predefinedDocTypeIds = value; }
        }


        /// <summary>
        /// Write-only; empty values keep the empty default. It is rendered into the fromOracle
        /// hidden field and the script.
        /// </summary>
        public string OracleQueryString
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                    _oracleQueryString = value;
            }
        }

        /// <summary>
        /// Only positive values replace the -1 default, and the value is sent with the
        /// GetOracleDocTypeIDs request.
        /// </summary>
        public long OracleEnvelopeTypeID
        {
            set
            {
                if (value > 0)
                    _oracleEnvelopeTypeID = value;
            }
        }


        #region Control Creation

        protected override void OnLoad(EventArgs e)
        {
            // Children are built before base.OnLoad, so the service calls in GetInitialValues have
            // already run by the time load handling continues.
            // A missing session value converts to false, giving the light icons.
            _isDarkmode = Convert.ToBoolean(Context.Session["darkmode"]);
            // _isDarkmode must be set before this call, because icon URLs are chosen while the
            // children are built. Children already built earlier would keep the icons chosen with
            // the flag's previous value.
            this.EnsureChildControls();

            base.OnLoad(e);

            //set a controls' styles based on if it's in workview context
            SetWorkviewProperties();
        }



        /// <summary>
        /// add HTML code in this method
        /// ***Any method or property that requires SOA/WS call should not be instantiated here since this method is always called before OnLoad (workview timing issue)
        /// </summary>

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // DocumentTypeSelect receives UploadContext in its constructor, so the context must
            // already be set at this point.
            docTypeSelector = new DocumentTypeSelect.DocumentTypeSelect(UploadContext);
            fileTypeSelector = new BriskSelect.DropDownList();
            keywordPnl = new Meldanix.Controls.Web.KeywordPanel.KeywordPanel();
            // This ID is overwritten below with "keywordPnl" plus InstanceID, which is the value
            // the panel keeps.
            keywordPnl.ID = "tblKeywordPanel" + InstanceID.ToString();
            keywordPnl.CssClassName = "fileUploadKWP";
            initWFCheckBox = new CheckBox();
            OCRCheckbox = new CheckBox();

            // Runs the service requests after the selectors and panel exist but before any layout
            // code. InitiateWorkflow, WorkflowEnableKeywordInput and the checkbox settings are
            // therefore known when CreateDocInfoTable and AddButtonsToButtonBar read them.
            GetInitialValues();

            ////  Configure the doc type selector
            docTypeSelector.ID = "docType" + InstanceID.ToString();
            docTypeSelector.InstanceID = InstanceID;
            docTypeSelector.Width = Unit.Percentage(100);

            docTypeSelector.Mode = DocumentTypeListMode.DocumentTypeWithGroup;
            docTypeSelector.CssClass = CssClass;
            docTypeSelector.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");

            // Configure the File Type drop down selector
            fileTypeSelector.ID = "fileType" + InstanceID.ToString();
            fileTypeSelector.Width = Unit.Percentage(100);

            // Configure the keywordPanel
            keywordPnl.ID = "keywordPnl" + InstanceID.ToString();

            // KeywordPanelViewType comes straight from appSettings, and a missing key passes null.
            keywordPnl.Configuration.ViewType = ConfigurationManager.AppSettings["KeywordPanelViewType"];

            //Set the execution mode to File Upload
            keywordPnl.Mode = KeywordPanelMode.FileUpload;

            // Focus inside the keyword panel calls OnSetFocus on this control's outer div, found
            // by its ClientID.
            keywordPnl.Configuration.OnFocus = "document.getElementById(\"" + this.ClientID + "\").OnSetFocus(this);";
            // The selectors stay in the tree so their ClientIDs still reach the script. They are
            // only hidden, and the file type selector is also disabled.
            if (ShowKeywordPanelOnly)
            {
                fileTypeSelector.Attributes.Add("style", "display:none");
                fileTypeSelector.Enabled = false;
                docTypeSelector.Attributes.Add("style", "display:none");
            }
            else
            {
                var calendar = new Calendar.Calendar();
                Controls.Add(calendar);
            }

            // Child order is the optional Calendar, then the input-field panel holding the outer
            // table, then the footer button bar.
            var fileUploadFields = new Panel { CssClass = "file-upload-input-fields" };
            fileUploadFields.Controls.Add(CreateOuterTable());
            Controls.Add(fileUploadFields);
            Controls.Add(CreateButtonBar());
        }


        private Table CreateOuterTable()
        {
            // The table has three parts: the result message row, the document info table and the
            // keyword panel. With the Workflow bit the keyword panel shares the document info row
            // as a second cell; otherwise it gets its own full-height row below.
            Table outerTable = new Table();
            outerTable.ID = "outerTable";
            outerTable.Width = Unit.Percentage(100);
            outerTable.Height = Unit.Percentage(100);
            outerTable.Attributes.Add("align", "left");
            outerTable.Style.Add("padding", "0");

            TableRow tr = CreateResultMessageTableRow();
            outerTable.Controls.Add(tr);

            TableRow tr1 = new TableRow();
            TableCell td1 = new TableCell();
            Table docInfoTable = CreateDocInfoTable();
            td1.Controls.Add(docInfoTable);
            tr1.Controls.Add(td1);
            outerTable.Controls.Add(tr1);

            TableCell td2 = new TableCell();
            Panel keywordPanel = CreateKeywordPanel();
            td2.Controls.Add(keywordPanel);

            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                //In workflow case, show the keyword panel at the right side of the fileTypeTable                
                td1.Width = Unit.Percentage(40);
                td1.Style["vertical-align"] = "top";
                td2.Style.Add("width", "100%");
                // In right-to-left locales the gap goes on the keyword cell's right side, so it
                // still separates the cell from the document info cell.
                if (Locale.IsRTL)
                {
                    td2.Style.Add("padding-right", "30px");
                }
                else
                {
                    td2.Style.Add("padding-left", "30px");
                }
                td2.Style.Add("vertical-align", "top");
                tr1.Controls.Add(td2);
            }
            else
            {
                //in other cases (workview or standalone), keyword panel needs to display at below of the fileTypeTable, thus use a new row
                TableRow tr2 = new TableRow();
                tr2.Height = Unit.Percentage(100);
                tr2.ID = "keywordPanelRow";
                tr2.Style["vertical-align"] = "text-top";
                tr2.Controls.Add(td2);
                outerTable.Controls.Add(tr2);
            }

            return outerTable;
        }


        private void GetInitialValues()
        {
            // Sends one batched request list: the file type request first, then at most one more,
            // for Workflow or else OracleDatabase, so Workflow wins when both bits are set.
            // Responses are read by position: [0] is the file type response and [1] the extra one,
            // so the two branches below must match the ones above.
            IRequestList requestList = Soa.CreateRequestList();
            IRequest fileTypeRequest = Soa.CreateRequest("OnBase\\Client", "DocumentImport\\GetFileTypes", Convert.ToString(Context.Session["sessionId"]));
            requestList.Add(fileTypeRequest);

            //get initial workflow values
            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                // Added only with the Workflow bit; WFUserInterfaceKey may still be null here.
                IRequest workflowInfoRequest = Soa.CreateRequest("OnBase\\Workflow", "Workflow\\GetWorkflowTaskInfo", Convert.ToString(Context.Session["sessionId"]));
                workflowInfoRequest.AddParameter("userInterfaceKey", WFUserInterfaceKey);
                requestList.Add(workflowInfoRequest);
            }
            else if ((_uploadContext & FileUploadType.OracleDatabase) > 0)
            {
                // Added only when the Workflow bit is clear. The envelope type stays -1 unless a
                // positive value was set.
                IRequest oracleRequest = Soa.CreateRequest("ORACLE", "Oracle\\Attachments\\GetOracleDocTypeIDs", Convert.ToString(Context.Session["sessionId"]));
                oracleRequest.AddParameter("oracleEnvelopeTypeID", _oracleEnvelopeTypeID);
                requestList.Add(oracleRequest);
            }

            //for all cases, get parameter forceAddtoWorkflow
            IResponseList responseList = Soa.ExecuteRequestList(requestList);

            //parse the force workflow parameter boolean value
            //forceAddtoWorkflow is initiated from EWM default import method or from a returned workflow queue
            //if this parameter is true, document will be initated to workflow on import (by disabling the Ininitiate Workflow Radio button and set the value to be "checked")
            IResponse forceWFResponse = responseList[0];
            // forceAddtoWorkflow is read from the file type response, the first one, and a missing
            // value converts to false.
            this.InitiateWorkflow = Convert.ToBoolean(forceWFResponse.Parameters.Values["forceAddtoWorkflow"]);

            //parse the supported file type parameters
            InitFileTypeSelector(forceWFResponse);

            //parse the initial values for the workflow import
            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                IResponse workflowInfoResponse = responseList[1];
                InitWorkflowValues(workflowInfoResponse);
            }
            else if ((_uploadContext & FileUploadType.OracleDatabase) > 0)
            {
                IResponse oracleResponse = responseList[1];
                InitOracleValues(oracleResponse);
            }
        }


        /// <summary>
        /// Parses the returned oracle parameters.  There will only ever be one item and it will contain a kind/type name of SUPPLIER_NAME and default value of a name.
        /// The client user can edit the default value to look up the supplier.
        /// </summary>
        /// <param name="responseOracle"></param>
        private void InitOracleValues(IResponse responseOracle)
        {
            // The returned IDs become the selector's predefined list. GetIndex records where
            // defaultDocTypeID sits in that list for the script's OracleDefaultIndex, and the
            // selector default is set only for positive IDs.
            ElementList docIDs = new ElementList();
            docIDs.ReadXml(responseOracle.Parameters.Values["docTypeIDs"]);

            //retrieve the EWS Oracle configuration value for this envelope type that identifies the document type ID that will be 
            //used as a default ID value for counterparty import.
            long defaultDocTypeID = Convert.ToInt64(responseOracle.Parameters.Values["defaultDocTypeID"]);

            _oracleDocIndex = GetIndex(docIDs, defaultDocTypeID);
            //show the document type selector
            docTypeSelector.PredefinedDocTypeIds = docIDs;
            if (defaultDocTypeID > 0)
            {
                docTypeSelector.DefaultDocTypeID = defaultDocTypeID;
            }
        }

        private long GetIndex(ElementList docTypeIds, long defaultID)
        {
            // Maps each element's ID string to its zero-based position and then looks up
            // defaultID. Example: IDs 12, 40, 7 with defaultID 40 give 1. An absent defaultID
            // yields null, which Convert.ToInt64 turns into 0, the same as the first item. A
            // repeated ID makes Hashtable.Add throw.
            Hashtable df = new Hashtable();
            int index = 0;
            foreach (Element e in docTypeIds)
            {
                df.Add(Convert.ToString(e["ID"]), index);
                index++;
            }
            return Convert.ToInt64(df[defaultID.ToString()]);
        }


        /// <summary>
        /// Parses the workflow initial values
        /// </summary>
        /// <param name="responseWorkflowInfo"></param>
        private void InitWorkflowValues(IResponse responseWorkflowInfo)
        {
            // Empty or missing XML leaves the previous value, because the private setter ignores
            // empty strings.
            WorkflowKeywordXml = Convert.ToString(responseWorkflowInfo.Parameters.Values["keywordXml"]);

            //get the initial value of WorkflowEnableKeywordInput
            //bDisableKeywords indicates if the keyword inputs are enabled or not 
            WorkflowEnableKeywordInput = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableKeywords"]);
            // Read-only keywords also turn off duplicate entries in the panel.
            keywordPnl.Configuration.EnableInputs = WorkflowEnableKeywordInput;
            keywordPnl.Configuration.DisableDuplicate = !WorkflowEnableKeywordInput;
            keywordPnl.Configuration.SecurityToken = SecurityToken;
            keywordPnl.Configuration.WFUserInterfaceKey = WFUserInterfaceKey;

            InitWorkflowOptionCheckable = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableInitiateWorkflowCheckBox"]);
            InitWorkflowChecked = Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDefaultInitiateWorkflow"]);

            long docTypeID = Convert.ToInt64(responseWorkflowInfo.Parameters.Values["defaultDocTypeID"]);

            // The selector starts enabled. bDisableDocTypeCombo is applied only when a positive
            // default doc type is supplied, so the lock flag alone does nothing.
            docTypeSelector.Enabled = true;
            docTypeSelector.WFUserInterfaceKey = WFUserInterfaceKey;
            if (docTypeID > 0)
            {
                docTypeSelector.DefaultDocTypeID = docTypeID;

                docTypeSelector.Enabled = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableDocTypeCombo"]);
            }

            fileTypeSelector.Enabled = !Convert.ToBoolean(responseWorkflowInfo.Parameters.Values["bDisableFileTypeCombo"]);

            Element restrictedDocType = new Element();
            restrictedDocType.ReadXml(responseWorkflowInfo.Parameters.Values["restrictedDocType"]);
            // The restricted doc type is applied only when the parsed element carries an ID.
            if (restrictedDocType["ID"] != null)
            {
                docTypeSelector.RestrictedDocType = restrictedDocType;
            }
        }

        private void InitFileTypeSelector(IResponse responseFileTypes)
        {
            // Fills the drop-down with a leading "select file type" item valued -1, then one item
            // per returned type, labelled like "Adobe PDF (.pdf)" with the type ID as value.
            // _fileExtensionMap is built alongside. In the exact Scan context only file types
            // whose DisplayType is Text are kept.
            ElementList fileTypeElementList = new ElementList();
            fileTypeElementList.ReadXml(responseFileTypes.Parameters.Values["fileTypeElementList"]);

            //Populate the file types selector
            ListItemCollection sourceOfFileTypeSelectorListItems = null;
            sourceOfFileTypeSelectorListItems = new ListItemCollection();
            //add the <Select file type> option
            sourceOfFileTypeSelectorListItems.Add(new ListItem(Localization.Format("<{STR_RC_SELECTFILETYPE2}>"), "-1"));

            // The capacity is only a hint of about ten characters per entry; the builder grows as
            // needed.
            StringBuilder sbFileExtensionMap = new StringBuilder(fileTypeElementList.Count * 10);
            foreach (Element current in fileTypeElementList)
            {
                //For InsertAndIndex, only add the file type have DisplayType == 2 (text)
                bool addFileType = true;
                if (_uploadContext == FileUploadType.Scan)
                {
                    DisplayType displayType = (DisplayType)Convert.ToInt64(current["DisplayType"]);
                    if (displayType != DisplayType.Text)
                        addFileType = false;
                }
                if (!addFileType)
                    continue;

                string fileTypeName = Convert.ToString(current["Name"]);
                string fileTypeID = Convert.ToString(current["ID"]);
                // Extensions are lower-cased with the invariant culture, so the map's keys are
                // lower case; a missing Extension converts to an empty string.
                string fileTypeExtension = Convert.ToString(current["Extension"]).ToLowerInvariant();

                // This local StringBuilder shadows the fileNameText file input field and only
                // holds the list item's caption.
                StringBuilder fileNameText = new StringBuilder();
                fileNameText.Append(fileTypeName);
                fileNameText.Append(" (.");
                fileNameText.Append(fileTypeExtension);
                fileNameText.Append(")");

                ListItem newListItem = new ListItem(fileNameText.ToString(), fileTypeID);

                sourceOfFileTypeSelectorListItems.Add(newListItem);

                //Build the file extension map javascript object which should look like this: { \"pdf\":\"1\" }
                sbFileExtensionMap.Append("\"");
                sbFileExtensionMap.Append(fileTypeExtension);
                sbFileExtensionMap.Append("\"");
                sbFileExtensionMap.Append(":");
                sbFileExtensionMap.Append("\"");
                sbFileExtensionMap.Append(fileTypeID);
                sbFileExtensionMap.Append("\"");
                sbFileExtensionMap.Append(",");
            }

            //Remove the last comma from the string, if it is there.
            if (sbFileExtensionMap.Length > 1)
            {
                // A non-empty map always ends with a comma, which is removed here. With no file
                // types the builder stays empty, giving {} on the client.
                sbFileExtensionMap.Remove(sbFileExtensionMap.Length - 1, 1);
            }

            _fileExtensionMap = sbFileExtensionMap.ToString();

            //Bind the file types to the drop-down.
            fileTypeSelector.DataSource = sourceOfFileTypeSelectorListItems;
            fileTypeSelector.DataTextField = "Text";
            fileTypeSelector.DataValueField = "Value";
            // Binding reads each ListItem's Text and Value, and the -1 placeholder stays first
            // because it was added first.
            fileTypeSelector.DataBind();
        }



        /// <summary>
        /// To create startup script for the document import
        /// </summary>
        private string CreateStartupScript()
        {
            // In the StatusView context the global names codeBehindValues, fileExtensionMap and
            // initFileUpload get ClientID as a prefix, so several instances on one page keep
            // separate names. Elsewhere the names are bare. Example: ClientID "ctl00_up" yields
            // ctl00_upcodeBehindValues.
            string codeBehindPrefix = (_uploadContext & FileUploadType.StatusView) > 0 ? this.ClientID : string.Empty;
            StringBuilder script = new StringBuilder();

            // Doubled braces are format escapes for literal { and }. Free-text values pass through
            // JavaScriptStringEncode or Localize with JavaScript escaping, while IDs, numbers and
            // appSettings values are written as they are.
            script.AppendFormat("{0}codeBehindValues = {{", codeBehindPrefix);
            script.AppendFormat("KeywordPanel: \"{0}\",", keywordPnl.ClientID);
            script.AppendFormat("DocTypeSelector: \"{0}\",", docTypeSelector.ClientID);
            script.AppendFormat("DocTypeGroupList: \"{0}_docTypeGroups\",", docTypeSelector.ClientID);
            script.AppendFormat("DocTypeList: \"{0}_docTypes\",", docTypeSelector.ClientID);
            script.AppendFormat("FileSelector: \"{0}\",", fileNameText.ClientID);
            script.AppendFormat("DocID: \"{0}\",", _docID);
            // Reading ErrorMessage here may compute and cache it, and the bool is written inside
            // quotes as True or False.
            script.AppendFormat("HasErrorMessage: \"{0}\",", !string.IsNullOrEmpty(ErrorMessage));
            script.AppendFormat("StrDocDate: \"{0}\",", Localize("STR_RC_DOCUMENTDATE", EscapeType.JavaScript));
            // The saved date comes from the session, and a missing entry encodes to an empty
            // string.
            script.AppendFormat("SavedDate: \"{0}\",", HttpUtility.JavaScriptStringEncode(Context.Session["LockedImportDocumentDate"] as string));
            script.AppendFormat("FileTypeSelector: \"{0}\",", fileTypeSelector.ClientID);
            script.AppendFormat("InitWFCheckBox: \"{0}\",", initWFCheckBox.ClientID);
            script.AppendFormat("OCRCheckbox: \"{0}\",", OCRCheckbox.ClientID);
            // OCRRow is assigned in CreateFullPageOCRTableRow, so the children must have been
            // built before this runs.
            script.AppendFormat("OCRRow: \"{0}\",", OCRRow.ClientID);
            script.AppendFormat("StrInvalidDocType: \"{0}\",", Localize("STR_RC_INVALIDDOCUMENTTYPECAPTION", EscapeType.JavaScript));
            script.AppendFormat("ErrorType: \"{0}\",", HttpUtility.JavaScriptStringEncode(_errorType));
            script.AppendFormat("Action: \"{0}\",", HttpUtility.JavaScriptStringEncode(_action));
            script.AppendFormat("StrErrorUploadingFile: \"{0}\",", Localize("STR_RC_ERRORUPLOADINGFILE", EscapeType.JavaScript));
            script.AppendFormat("DefaultDocTypeID: {0},", DefaultDocumentTypeID);
            // Booleans are lower-cased so they read as script literals true or false.
            script.AppendFormat("FromWV: {0},", FromWV.ToString().ToLower());
            script.AppendFormat("StrSelectFileType: \"{0}\",", Localize("STR_RC_SELECTFILETYPE2", EscapeType.JavaScript));
            script.AppendFormat("StrEFormDenied: \"{0}\",", Localize("STR_RC_EFORMDENIED", EscapeType.JavaScript));
            script.AppendFormat("StrSelectFileUpload: \"{0}\",", Localize("STR_RC_SELECTFILEUPLOAD", EscapeType.JavaScript));
            script.AppendFormat("StrSelectValidDocType: \"{0}\",", Localize("STR_RC_SELECTVALIDDOCTYPE", EscapeType.JavaScript));
            script.AppendFormat("StrEnterDateFormat: \"{0}\",", Localize("STR_RC_ENTERDATEFORMAT", EscapeType.JavaScript));
            script.AppendFormat("StrPleaseWait: \"{0}\",", Localize("STR_RC_PLEASEWAITUPLOADING", EscapeType.JavaScript));
            script.AppendFormat("StrRimItemsNotAutofoldered: \"{0}\",", Localize("STR_RC_RIM_ITEMS_NOT_AUTOFOLDERED", EscapeType.JavaScript));
            script.AppendFormat("VirtualRoot: \"{0}\",", _virtualRoot);
            script.AppendFormat("WebTheme: \"{0}\",", _webTheme);
            script.AppendFormat("Version: \"{0}\",", _version);
            script.AppendFormat("FormID: \"{0}\",", FormID);
            // GetContext returns a query-string fragment, which is quoted into the script as
            // UploadContext.
            script.AppendFormat("UploadContext: \"{0}\",", GetContext(_uploadContext));
            script.AppendFormat("InstanceID: {0},", InstanceID);
            script.AppendFormat("WorkflowKeywordXml: \"{0}\",", HttpUtility.JavaScriptStringEncode(_workflowKeywordXml));
            script.AppendFormat("WorkflowEnableKeywordInput: {0},", WorkflowEnableKeywordInput.ToString().ToLower());
            script.AppendFormat("WFUserInterfaceKey: \"{0}\",", HttpUtility.JavaScriptStringEncode(WFUserInterfaceKey));
            script.AppendFormat("SecurityToken: \"{0}\",", HttpUtility.JavaScriptStringEncode(SecurityToken));
            script.AppendFormat("OracleEnvelopeTypeID: {0},", _oracleEnvelopeTypeID);
            script.AppendFormat("OracleQueryString: \"{0}\",", HttpUtility.JavaScriptStringEncode(_oracleQueryString));
            script.AppendFormat("OracleDefaultIndex: {0},", _oracleDocIndex);
            script.AppendFormat("NoReverseAutofillFilter: {0},", Convert.ToBoolean(Context.Session["NoReverseAutofillFilter"]).ToString().ToLower());
            script.AppendFormat("ShowKeywordPanelOnly: {0},", ShowKeywordPanelOnly.ToString().ToLower());
            // These two flags are written as quoted strings "true" or "false", unlike the unquoted
            // booleans above; a missing key converts to false.
            script.AppendFormat("ClearDocumentTypeAfterImport: \"{0}\",", Convert.ToBoolean(ConfigurationManager.AppSettings["ClearDocumentTypeAfterImport"]).ToString().ToLower());
            script.AppendFormat("ClearKeywordsAfterImport: \"{0}\",", Convert.ToBoolean(ConfigurationManager.AppSettings["ClearKeywordsAfterImport"]).ToString().ToLower());

            script.AppendFormat("wvObjectIDParam: {0},", wvObjectID);
            script.AppendFormat("wvClassIDParam: {0},", WVClassID);

            script.AppendFormat("StrRcDocTypeNoOCRFormat: \"{0}\",", Localize("STR_RC_DOCTYPE_NO_OCR_FORMAT", EscapeType.JavaScript));
            script.AppendFormat("StrRcContinue: \"{0}\",", Localize("STR_RC_CONTINUE", EscapeType.JavaScript));
            script.AppendFormat("StrRcStop: \"{0}\",", Localize("STR_RC_STOP", EscapeType.JavaScript));

            script.AppendFormat("}};");

            // Example: a map body "pdf":"1" becomes var fileExtensionMap = {"pdf":"1"};
            script.AppendFormat("var {0}fileExtensionMap = {{{1}}};", codeBehindPrefix, _fileExtensionMap);

            // Hands the settings object, the extension map and this control's ClientID to the
            // client-side __fileUpload object.
            script.AppendFormat("__fileUpload.create({0}codeBehindValues, {0}fileExtensionMap, \"{1}\");", codeBehindPrefix, ClientID);

            // Initialization waits for the window load event. It calls SetUpDocSelectControl, then
            // OnSelectDocumentType, and InitValues runs only after the promise that call returns
            // resolves.
            script.AppendFormat("$OB(window).addEvent('load', {0}initFileUpload);", codeBehindPrefix);
            script.AppendFormat("function {0}initFileUpload() {{", codeBehindPrefix);
            script.AppendFormat("document.getElementById(\"{0}\").SetUpDocSelectControl();", this.ClientID);
            script.AppendFormat("document.getElementById(\"{0}\").OnSelectDocumentType().then(function() {{", this.ClientID);
            script.AppendFormat("document.getElementById(\"{0}\").InitValues();", this.ClientID);
            script.AppendFormat("}});");
            script.AppendFormat("}}");

            return script.ToString();
        }


        /// <summary>
        /// This is to create the context parameter for uploadFinish.aspx
        /// </summary>
        /// <param name="contextType"></param>
        /// <returns></returns>
        private string GetContext(FileUploadType contextType)
        {
            // Exactly Default returns early. Otherwise each set bit adds a key=true pair,
            // InstanceID is always appended, and a leading & is dropped. Example: WorkView plus
            // StatusView with InstanceID 3 builds "&WorkView=true&StatusView=true&InstanceID=3"
            // and returns it without the first &. The Scan bit adds nothing.
            string context = string.Empty;

            if (contextType == FileUploadType.Default)
            {
                return "DefaultImport=true&InstanceID=" + InstanceID.ToString();
            }

            if ((contextType & FileUploadType.Workflow) > 0)
            {
                context = "Workflow=true";
            }
            if ((contextType & FileUploadType.WorkView) > 0)
            {
                context += "&WorkView=true";
            }
            if ((contextType & FileUploadType.StatusView) > 0)
            {
                context += "&StatusView=true";
            }
            if ((contextType & FileUploadType.SharePoint) > 0)
            {
                context += "&SharePoint=true";
            }
            if ((contextType & FileUploadType.OracleDatabase) > 0)
            {
                context += "&Oracle=true";
            }
            context += "&InstanceID=" + InstanceID.ToString();

            if (context.StartsWith("&"))
                context = context.Substring(1);

            return context;
        }


        private string GetErrorMessage(string errorType)
        {
            // Maps a known error type to localized text without escaping, comparing
            // case-insensitively with the invariant culture. Null or unknown types give "", so the
            // message row stays empty.
            string errorMessage = "";

            if (string.Compare(errorType, "successful", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_IMPORTSUCCEEDED", EscapeType.None);
            }
            else if (string.Compare(errorType, "exceededmaxrequestlength", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_FAILEXCEEDBUFFER", EscapeType.None);
            }
            else if (string.Compare(errorType, "failfileformat", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_FAILFILEFORMAT", EscapeType.None);
            }
            else if (string.Compare(errorType, "failedfindingfile", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_FAILFINDINGFILE", EscapeType.None);
            }
            else if (string.Compare(errorType, "fileuploadfailed", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_UPLOADFAILED", EscapeType.None);
            }
            else if (string.Compare(errorType, "commitsecondarycopiesfailed", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_COMMITSECONDARYCOPIESFAILED", EscapeType.None);
            }
            else if (string.Compare(errorType, "filenotaddedtomanagedfolder", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_RIM_ITEMS_NOT_AUTOFOLDERED", EscapeType.None);
            }
            else if (string.Compare(errorType, "documentlocked", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_IMPORT_ABORTED_DOCUMENT_LOCKED", EscapeType.None);
            }
            else if (string.Compare(errorType, "platterexception", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                errorMessage = Localize("STR_RC_PLATTERUNAVAILABLE", EscapeType.None);
            }
            return errorMessage;
        }


        /// <summary>
        /// Passes preset workview properties to document type selector
        /// </summary>
        private void SetWorkviewProperties()
        {
            //pass in the default doc type and preset file name is available
            //only apply for WV context, the default document type may have been set from InitWorkflowValues in Workflow context
            if (docTypeSelector.DefaultDocTypeID == 0 && DefaultDocumentTypeID > 0)
            {
                // Fills the selector default only when neither workflow nor Oracle setup has set
                // one, so it still reads 0, and a positive default was supplied.
                docTypeSelector.DefaultDocTypeID = DefaultDocumentTypeID;
            }

            // WVClassID is passed every time, including the default 0.
            docTypeSelector.WVClassID = WVClassID;
        }


        /// <summary>
        /// Creates the document info row: includes file path, document type selector, supported file type, document date inputs
        /// </summary>
        /// <returns></returns>
        private Table CreateDocInfoTable()
        {
            // Builds the left-hand table in this row order: hidden wait message, file path label
            // and picker (not in Scan), document type, file type label and selector,
            // initiate-workflow row (only with the picker), OCR row, date label and input, hidden
            // keyset rows, and a Workflow filler row. Many elements get plain id attributes with
            // InstanceID, so the client script finds them by fixed names.
            bool addedFileTypeRow = false;

            var tbl = new Table();
            tbl.Style.Add("width", "100%");
            tbl.Style.Add("height", "100%");
            tbl.Attributes.Add("align", "left");

            TableRow trMessage = new TableRow();
            TableCell tdMessage = new TableCell();
            tdMessage.Attributes.Add("class", CssClass);
            tdMessage.Style.Add("width", "100%");

            // WaitBox
            Panel divWaitBox = new Panel();
            divWaitBox.Attributes.Add("id", "divmessage" + InstanceID.ToString());
            divWaitBox.Attributes.Add("class", "bold");
            // Hidden through visibility rather than display, so the message keeps its layout space
            // while hidden.
            divWaitBox.Style.Add("visibility", "hidden");

            Literal lbWaitBox = new Literal();
            lbWaitBox.Text = Localize("STR_RC_PLEASEWAITUPLOADING", EscapeType.None);
            divWaitBox.Controls.Add(lbWaitBox);

            tdMessage.Controls.Add(divWaitBox);
            trMessage.Controls.Add(tdMessage);
            tbl.Controls.Add(trMessage);

            //Create the File Picker Input HTML control.
            fileNameText = new HtmlInputFile();

            // The file input was created above in every context, because CreateStartupScript reads
            // its ClientID. It is added to the table only when the Scan bit is clear.
            if ((_uploadContext & FileUploadType.Scan) == 0)
            {
                // Show and setup input html control for File path
                TableRow filePathTableRow = new TableRow();
                TableCell filePathTableCell = new TableCell();
                filePathTableCell.Attributes.Add("class", CssClass);

                HtmlGenericControl filePathLabel = new HtmlGenericControl("label");
                filePathLabel.InnerHtml = Localize("STR_RC_FILEPATH", EscapeType.None);
                filePathLabel.Attributes.Add("class", "elementTitle");

                filePathTableCell.Controls.Add(filePathLabel);
                filePathTableRow.Controls.Add(filePathTableCell);
                tbl.Controls.Add(filePathTableRow);

                TableRow fileNameRow = new TableRow();
                TableCell fileNameTableCell = new TableCell();
                // Name and ID both get the InstanceID suffix, so the posted form field is named
                // like uploadfile2.
                fileNameText.Name = "uploadfile" + InstanceID.ToString();
                fileNameText.ID = "uploadfile" + InstanceID.ToString();
                // Each handler calls a method on this control's outer div, found by ClientID.
                fileNameText.Attributes.Add("onchange", "document.getElementById(\"" + this.ClientID + "\").HandlePropertyChange();");
                fileNameText.Attributes.Add("ondeactivate", "document.getElementById(\"" + this.ClientID + "\").HandleDeactivate()");
                fileNameText.Attributes.Add("onkeydown", "document.getElementById(\"" + this.ClientID + "\").HandleKeyDown()");
                fileNameText.Attributes.Add("class", CssClass);

                fileNameTableCell.Controls.Add(fileNameText);
                fileNameRow.Controls.Add(fileNameTableCell);
                tbl.Controls.Add(fileNameRow);
                // Marks that the picker row exists. The initiate-workflow row below is added only
                // then, so Scan contexts get neither.
                addedFileTypeRow = true;
            }

            // Document Type
            TableRow docTypesTableRow = new TableRow();
            TableCell docTypesTableCell = new TableCell();
            docTypesTableCell.Controls.Add(docTypeSelector);
            docTypesTableRow.Controls.Add(docTypesTableCell);
            tbl.Controls.Add(docTypesTableRow);

            //Show supported file type and file type dropdown selector
            TableRow supportedFileTypeTableRow = new TableRow();
            TableCell supportedFileTypeTableCell = new TableCell();
            supportedFileTypeTableCell.Attributes.Add("class", CssClass);

            if (!ShowKeywordPanelOnly)
            {
                HtmlGenericControl fileTypeLabel = new HtmlGenericControl("label");
                fileTypeLabel.InnerHtml = Localize("STR_RC_FILETYPE", EscapeType.None);
                fileTypeLabel.Attributes.Add("class", "importListLabel");
                supportedFileTypeTableCell.Controls.Add(fileTypeLabel);

                supportedFileTypeTableRow.Controls.Add(supportedFileTypeTableCell);
                tbl.Controls.Add(supportedFileTypeTableRow);
            }


            // The selector row is added even when ShowKeywordPanelOnly hides the selector, keeping
            // its ClientID valid for the script.
            TableRow fileTypeTableRow = new TableRow();
            TableCell fileTypeTableCell = new TableCell();
            fileTypeTableCell.Controls.Add(fileTypeSelector);
            fileTypeTableRow.Controls.Add(fileTypeTableCell);
            tbl.Controls.Add(fileTypeTableRow);

            if (addedFileTypeRow)
            {
                //Add initiate workflow options
                TableRow socOption = CreateInitWFTableRow();
                tbl.Controls.Add(socOption);
            }

            //Auto OCR option
            tbl.Controls.Add(CreateFullPageOCRTableRow());

            // Document Date inputs
            TableRow documentDateRow = new TableRow();
            TableCell docDateLabelCell = new TableCell();

            Panel lblDateDiv = new Panel();
            lblDateDiv.Attributes.Add("id", "lblSingleDate" + InstanceID.ToString());
            lblDateDiv.Attributes.Add("class", CssClass + " importListLabel");
            lblDateDiv.Style.Add("width", "100%");

            Literal lbDate = new Literal();
            lbDate.Text = Localize("STR_RC_DOCUMENTDATE", EscapeType.None);
            lblDateDiv.Controls.Add(lbDate);

            docDateLabelCell.Controls.Add(lblDateDiv);
            documentDateRow.Controls.Add(docDateLabelCell);
            // Both date rows are still rendered in keyword-only mode but hidden with display:none.
            if (ShowKeywordPanelOnly)
            {
                documentDateRow.Attributes.Add("style", "display:none");
            }
            tbl.Controls.Add(documentDateRow);

            TableRow documentDateInputRow = new TableRow();
            TableCell documentDateCell = new TableCell();
            documentDateCell.Attributes.Add("width", "30%");

            TextBox docDateText = new TextBox();
            docDateText.TextMode = TextBoxMode.SingleLine;
            docDateText.CssClass = CssClass;
            // Set through Attributes rather than ID, so the rendered id is the plain
            // txtDocumentDate plus InstanceID, not a naming-container ClientID.
            docDateText.Attributes.Add("id", "txtDocumentDate" + InstanceID.ToString());
            docDateText.Attributes.Add("size", "12");
            // The maximum length comes from the date picker for the current context.
            docDateText.MaxLength = DatePicker.DatePicker.GetDateLength(Context);
            docDateText.Style.Add("margin-bottom", "4px");
            docDateText.Style.Add("margin-top", "3px");
            docDateText.Style.Add("vertical-align", "middle");

            Image imageDocDate = new Image();
            imageDocDate.Attributes.Add("id", "imgDocumentDate" + InstanceID.ToString());
            imageDocDate.Attributes.Add("alt", Localize("STR_RC_CALENDARTOOLTIP"));
            // _isDarkmode was set in OnLoad before the children were built, so the matching
            // calendar icon is used.
            imageDocDate.ImageUrl = _isDarkmode ? _calendarDarkIconUrl : _calendarIconUrl;
            imageDocDate.ToolTip = Localize("STR_RC_CALENDARTOOLTIP");
            imageDocDate.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").DisplayCalendar(this, event);");
            imageDocDate.Style.Add("cursor", "pointer");
            imageDocDate.Style.Add("vertical-align", "middle");
            imageDocDate.Style.Add("width", "20px");
            imageDocDate.Style.Add("height", "20px");

            documentDateCell.Controls.Add(docDateText);
            documentDateCell.Controls.Add(new LiteralControl(" "));
            documentDateCell.Controls.Add(imageDocDate);

            // The lock icon exists only when the context is exactly Default. It carries both
            // locked and unlocked URLs in data attributes, so the client can swap src without a
            // server trip.
            if (UploadContext == FileUploadType.Default)
            {
                Image imageLock = new Image();
                imageLock.Attributes.Add("id", "imgDocDateLock" + InstanceID.ToString());
                imageLock.Attributes.Add("alt", Localize("STR_RC_LOCK_DOCUMENT_DATE"));
                imageLock.Attributes.Add("src", _isDarkmode ? _unlockedDarkIconUrl : _unlockedIconUrl);
                imageLock.Attributes.Add("data-srcunlocked", _isDarkmode ? _unlockedDarkIconUrl : _unlockedIconUrl);
                imageLock.Attributes.Add("data-srclocked", _isDarkmode ? _lockedDarkIconUrl : _lockedIconUrl);
                imageLock.ToolTip = Localize("STR_RC_LOCK_DOCUMENT_DATE");
                imageLock.Attributes.Add("tabindex", "0");
                // tabindex 0 with onkeypress makes the lock reachable and usable from the
                // keyboard, not only by click.
                imageLock.Attributes.Add("onkeypress", "document.getElementById(\"" + this.ClientID + "\").KeyPressLockDate(event);");
                imageLock.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").LockDate();");
                imageLock.Style.Add("width", "26px");
                imageLock.Style.Add("height", "21px");
                imageLock.Style.Add("cursor", "pointer");
                imageLock.Style.Add("vertical-align", "middle");
                documentDateCell.Controls.Add(imageLock);
            }
            //for workflow context, if the keyword values are read only (user doesn't have manual indexing rights), the picture needs a style change
            else if (UploadContext == FileUploadType.Workflow && !WorkflowEnableKeywordInput)
            {
                // Only the exact Workflow context with read-only keywords disables the date box.
                // It also shifts the calendar icon with relative positioning instead of
                // vertical-align.
                docDateText.Enabled = false;
                imageDocDate.Style.Remove("vertical-align");
                imageDocDate.Style.Add("position", "relative");
                imageDocDate.Style.Add("top", "6px");
                imageDocDate.Style.Add("width", "20px");
                imageDocDate.Style.Add("height", "20px");
            }

            documentDateInputRow.Controls.Add(documentDateCell);
            if (ShowKeywordPanelOnly)
            {
                documentDateInputRow.Attributes.Add("style", "display:none");
            }
            tbl.Controls.Add(documentDateInputRow);

            //Add keyset lookup section
            TableRow keysetLookupLabelRow = new TableRow();
            keysetLookupLabelRow.Attributes.Add("id", "keysetLookupLabelRow" + InstanceID.ToString());
            // Both keyset lookup rows start with display:none and carry fixed ids with InstanceID,
            // so the client can reveal them.
            keysetLookupLabelRow.Style.Add(HtmlTextWriterStyle.Display, "none");

            TableCell keysetLookupLabelCell = new TableCell();

            Panel keysetLookupDiv = new Panel();
            keysetLookupDiv.Attributes.Add("class", CssClass);
            keysetLookupDiv.Style.Add("width", "100%");

            Literal keysetLookupLabel = new Literal();
            keysetLookupLabel.Text = Localize("STR_RC_KEYSET_LOOKUP", EscapeType.None);
            keysetLookupDiv.Controls.Add(keysetLookupLabel);

            keysetLookupLabelCell.Controls.Add(keysetLookupDiv);
            keysetLookupLabelRow.Controls.Add(keysetLookupLabelCell);
            tbl.Controls.Add(keysetLookupLabelRow);

            TableRow keysetLookupRow = new TableRow();
            keysetLookupRow.Attributes.Add("id", "keysetLookupDropDownRow" + InstanceID.ToString());
            keysetLookupRow.Style.Add(HtmlTextWriterStyle.Display, "none");

            TableCell keysetLookupCell = new TableCell();

            Label keysetLookupDropDownContainer = new Label();
            keysetLookupDropDownContainer.Attributes.Add("id", "keysetLookupDropDownContainer" + InstanceID.ToString());
            keysetLookupDropDownContainer.Attributes.Add("class", CssClass);

            Image keysetLookupIcon = new Image();
            // Like the lock icon, the keyset icon takes focus through tabindex and answers
            // Enter-style key presses as well as clicks.
            keysetLookupIcon.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").ShowKeysetLookupDialog();");
            keysetLookupIcon.Attributes.Add("onkeypress", "document.getElementById(\"" + this.ClientID + "\").KeyPressKeysetLookupDialog(event);");
            keysetLookupIcon.Attributes.Add("tabindex", "0");
            keysetLookupIcon.Attributes.Add("src", _isDarkmode ? _keysetDarkIconUrl : _keysetIconUrl);
            keysetLookupIcon.Style.Add("cursor", "pointer");
            keysetLookupIcon.Style.Add("vertical-align", "middle");
            keysetLookupIcon.Style.Add("width", "24px");
            keysetLookupIcon.Style.Add("height", "24px");
            keysetLookupIcon.Attributes.Add("title", Localize("STR_RC_KEYSET_LOOKUP"));
            keysetLookupIcon.Attributes.Add("alt", Localize("STR_RC_KEYSET_LOOKUP"));

            keysetLookupCell.Controls.Add(keysetLookupDropDownContainer);
            keysetLookupCell.Controls.Add(new LiteralControl(" "));
            keysetLookupCell.Controls.Add(keysetLookupIcon);
            keysetLookupRow.Controls.Add(keysetLookupCell);
            tbl.Controls.Add(keysetLookupRow);

            // The HTML is not XHTML compliant if row does not have a child, this row is optional
            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                TableRow fillInSpaceRow = new TableRow();
                fillInSpaceRow.Attributes.Add("height", "100%");
                TableCell fillInSpaceCell = new TableCell();
                fillInSpaceRow.Controls.Add(fillInSpaceCell);
                tbl.Controls.Add(fillInSpaceRow);
            }

            return tbl;
        }


        private TableRow CreateInitWFTableRow()
        {
            // In Workflow, the task info decides whether the box is enabled and whether it starts
            // checked, and a forced workflow checks the box and hides the cell. Example:
            // forceAddtoWorkflow false, bDefaultInitiateWorkflow false and
            // bDisableInitiateWorkflowCheckBox true give an unchecked, disabled box with a gray
            // caption.
            TableRow tableRow = new TableRow();

            TableCell checkboxCell = new TableCell();
            checkboxCell.Attributes.Add("nowrap", "nowrap");
            checkboxCell.Style.Add("display", InitiateWorkflow ? "none" : "");//if InitiateWorkflow is true, disable the initWFCheckBox
            checkboxCell.Style.Add("padding", "5px 0 5px 0"); //needed vertical space between the element caption and  the file type selector
            // The fixed ID cbInitiateWF is made unique by the naming container, and the script
            // receives the full ClientID.
            initWFCheckBox.ID = "cbInitiateWF";
            initWFCheckBox.Style.Add("position", "relative");
            initWFCheckBox.Style.Add("top", "2px");
            checkboxCell.Attributes.Add("class", CssClass);

            Literal labelInitWFCheckBox = new Literal();
            labelInitWFCheckBox.Text = Localize("STR_RC_INITIATEWORKFLOW", EscapeType.None);

            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                initWFCheckBox.Enabled = InitWorkflowOptionCheckable;
                initWFCheckBox.Checked = InitiateWorkflow || InitWorkflowChecked;

                Panel panelInitWF = new Panel();
                panelInitWF.Attributes.Add("class", CssClass);
                panelInitWF.Style.Add("display", "inline");
                panelInitWF.ForeColor = InitWorkflowOptionCheckable ? System.Drawing.Color.Black : System.Drawing.Color.Gray;
                panelInitWF.Controls.Add(labelInitWFCheckBox);
                checkboxCell.Controls.Add(initWFCheckBox);
                checkboxCell.Controls.Add(panelInitWF);
            }
            else
            {
                // Outside Workflow the box is always checked, but hiding the cell for a forced
                // workflow still applies.
                initWFCheckBox.Checked = true;
                checkboxCell.Controls.Add(initWFCheckBox);
                checkboxCell.Controls.Add(labelInitWFCheckBox);
            }

            tableRow.Controls.Add(checkboxCell);

            return tableRow;
        }


        private TableRow CreateFullPageOCRTableRow()
        {
            // The row is kept in a field because the script needs its ClientID, and it starts
            // hidden through the hide class.
            OCRRow = new TableRow();
            OCRRow.Attributes.Add("class", "hide");

            TableCell ocrCheckboxCell = new TableCell();
            ocrCheckboxCell.Attributes.Add("nowrap", "nowrap");
            ocrCheckboxCell.Style.Add("padding", "5px 0 5px 0"); //needed vertical space between the element caption and  the file type selector

            OCRCheckbox.ID = "cbInitiateOCR";
            OCRCheckbox.Checked = false;
            OCRCheckbox.Enabled = true;
            OCRCheckbox.Style.Add("position", "relative");
            OCRCheckbox.Style.Add("top", "2px");

            Label ocrCheckboxLabel = new Label();
            // AssociatedControlID renders the label with for= pointing at the checkbox, so
            // clicking the caption toggles it.
            ocrCheckboxLabel.AssociatedControlID = "cbInitiateOCR";
            ocrCheckboxLabel.Text = Localize("STR_RC_QUEUE_FULL_PAGE_OCR", EscapeType.None);
            ocrCheckboxLabel.Style.Add("white-space", "normal");

            ocrCheckboxCell.Controls.Add(OCRCheckbox);
            ocrCheckboxCell.Controls.Add(ocrCheckboxLabel);
            OCRRow.Controls.Add(ocrCheckboxCell);
            return OCRRow;
        }


        private Panel CreateKeywordPanel()
        {
            // Wraps keywordPnl in a div that starts with display:none, and in Workflow a Keywords
            // caption row comes first.
            Panel dp = new Panel();
            dp.Attributes.Add("id", "divKeywordPanel" + InstanceID.ToString());
            dp.Style["margin-left"] = "0";
            dp.Style["margin-right"] = "0";
            dp.Style["width"] = "100%";
            dp.Style["border"] = "0px";
            dp.Style["position"] = "relative";
            dp.Style.Add("display", "none");

            Table tbl = new Table();
            tbl.Attributes.Add("align", "left");
            tbl.Attributes.Add("width", "100%");

            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                TableRow keywordLabelContainer = new TableRow();
                TableCell keywordLabelCell = new TableCell();

                Panel keywordLabelDiv = new Panel();

                HtmlGenericControl llblKeywords = new HtmlGenericControl("label");
                llblKeywords.InnerHtml = Localize("STR_RC_KEYWORDS", EscapeType.None);
                llblKeywords.Attributes.Add("class", "elementTitle");
                keywordLabelDiv.Controls.Add(llblKeywords);

                keywordLabelCell.Controls.Add(keywordLabelDiv);
                keywordLabelContainer.Controls.Add(keywordLabelCell);
                tbl.Controls.Add(keywordLabelContainer);
            }

            TableRow panelContainer = new TableRow();
            panelContainer.Style.Add("width", "100%");//It's important that this stay 100%, otherwise the control doesn't bind correctly

            TableCell panelCell = new TableCell();
            panelCell.Attributes.Add("width", "100%");
            panelCell.Controls.Add(keywordPnl);

            panelContainer.Controls.Add(panelCell);
            tbl.Controls.Add(panelContainer);

            dp.Controls.Add(tbl);
            return dp;
        }

        //Build the Control TreeView
        private Panel CreateButtonBar()
        {
            // The footer is absolutely positioned at the bottom-left and stacked with z-index 99
            // over the input fields.
            Panel footer = new Panel()
            {
                CssClass = "footer",
                Width = new Unit(100, UnitType.Percentage)
            };
            footer.ID = "footer";
            footer.Style["position"] = "absolute";
            footer.Style["bottom"] = "0px";
            footer.Style["left"] = "0px";
            footer.Style["z-index"] = "99";

            // buttonBar must be assigned before AddButtonsToButtonBar, which adds its groups to
            // it.
            buttonBar = new Panel() { CssClass = "btnGroup btnGroup-mixed" };
            AddButtonsToButtonBar();

            footer.Controls.Add(buttonBar);

            return footer;
        }

        private void AddButtonsToButtonBar()
        {
            // Builds two groups: text buttons (Import, plus Cancel in Workflow) and icon buttons
            // (Clear Keywords and Clear All). Every button is type=button so it doesn't submit the
            // form, and each onclick calls a method on this control's div.
            HtmlGenericControl btnGroupImport = new HtmlGenericControl("div");
            btnGroupImport.Attributes.Add("class", "btnGroup_textDuo");

            HtmlGenericControl importBtn = new HtmlGenericControl("button");
            importBtn.Attributes.Add("type", "button");
            importBtn.Attributes.Add("class", "btn btn-primary");
            importBtn.Attributes.Add("id", "btnImport" + InstanceID.ToString());
            importBtn.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").UploadFile();");
            importBtn.InnerHtml = Localize("STR_RC_IMPORT");
            btnGroupImport.Controls.Add(importBtn);

            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                HtmlGenericControl cancelBtn = new HtmlGenericControl("button");
                cancelBtn.Attributes.Add("type", "button");
                cancelBtn.Attributes.Add("class", "btn btn-ghost-primary");
                cancelBtn.Attributes.Add("id", "imgBack" + InstanceID.ToString());
                // Cancel submits the form whose ID was set through FormWFTaskExecutorCancelID,
                // defaulting to frmWFTaskExecutorCancel.
                cancelBtn.Attributes.Add("onclick", "$OB('#" + _formWFTaskExecutorCancelID + "').submitForm();");
                cancelBtn.InnerHtml = Localize("STR_RC_CANCEL");
                btnGroupImport.Controls.Add(cancelBtn);
            }

            HtmlGenericControl btnGroupIcons = new HtmlGenericControl("div");
            btnGroupIcons.Attributes.Add("class", "btnGroup_icons");

            HtmlGenericControl clearKeywordsImage = new HtmlGenericControl("img");
            clearKeywordsImage.Attributes.Add("src", _isDarkmode ? _clearKeywordsDarkIconUrl : _clearKeywordsIconUrl);

            HtmlGenericControl clearKeywordsButton = new HtmlGenericControl("button");
            clearKeywordsButton.Attributes.Add("type", "button");
            clearKeywordsButton.Attributes.Add("class", "btn-svg");
            clearKeywordsButton.Attributes.Add("title", Localize("STR_RC_CLEARKEYWORDS"));
            clearKeywordsButton.Controls.Add(clearKeywordsImage);

            // With read-only workflow keywords, Clear Keywords is rendered disabled with an empty
            // onclick, while Clear All stays active.
            if ((_uploadContext & FileUploadType.Workflow) > 0 && !WorkflowEnableKeywordInput)
            {
                clearKeywordsButton.Attributes.Add("onclick", string.Empty);
                clearKeywordsButton.Attributes.Add("disabled", "disabled");
            }
            else
            {
                clearKeywordsButton.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").ClearKeywords();");
            }
            btnGroupIcons.Controls.Add(clearKeywordsButton);

            HtmlGenericControl clearAllImage = new HtmlGenericControl("img");
            clearAllImage.Attributes.Add("src", _isDarkmode ? _clearAllDarkIconUrl : _clearAllIconUrl);

            HtmlGenericControl clearAllButton = new HtmlGenericControl("button");
            clearAllButton.Attributes.Add("type", "button");
            clearAllButton.Attributes.Add("class", "btn-svg");
            clearAllButton.Attributes.Add("onclick", "document.getElementById(\"" + this.ClientID + "\").ClearAll();");
            clearAllButton.Attributes.Add("title", Localize("STR_RC_CLEARALL"));
            clearAllButton.Controls.Add(clearAllImage);
            btnGroupIcons.Controls.Add(clearAllButton);

            buttonBar.Controls.Add(btnGroupImport);
            buttonBar.Controls.Add(btnGroupIcons);
        }

        private TableRow CreateResultMessageTableRow()
        {
            TableRow tr;

            // Black is used when Action is fileUpload or ErrorType is successful, red when Action
            // is status, and otherwise an empty black row. Example: Action status with ErrorType
            // successful matches the first test and shows the success text in black. Action status
            // with failfileformat shows red. Action fileUpload shows nothing, since ErrorMessage
            // is empty unless Action is status.
            if (string.Compare(_action, "fileUpload", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                string.Compare(_errorType, "successful", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                tr = CreateMessageTableRowWithMessageAndColor(ErrorMessage, "black");
            }
            else if (string.Compare(_action, "status", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                tr = CreateMessageTableRowWithMessageAndColor(ErrorMessage, "red");
            }
            else
            {
                tr = CreateMessageTableRowWithMessageAndColor("", "black");
            }

            return tr;
        }


        private TableRow CreateMessageTableRowWithMessageAndColor(string message, string textColor)
        {
            TableRow tr = new TableRow();
            TableCell td = new TableCell();

            // The cell gets a fixed tdMessage id and starts with display:none. In Workflow it
            // spans both columns of the side-by-side layout.
            td.Attributes.Add("id", "tdMessage" + InstanceID.ToString());
            td.Attributes.Add("class", CssClass);
            td.Attributes.Add("align", "center");
            td.Style.Add("display", "none");
            td.Style.Add("width", "100%");
            td.Style.Add("font-weight", "bold");
            td.Style.Add("color", textColor);

            if ((_uploadContext & FileUploadType.Workflow) > 0)
            {
                td.ColumnSpan = 2;
            }

            Literal lt = new Literal();
            lt.Text = message;
            td.Controls.Add(lt);
            tr.Controls.Add(td);

            return tr;
        }

        #endregion


        /// <summary>
        /// registers javascript file here
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            // Registers the control's own embedded script and two shared scripts, then the startup
            // script keyed by ClientID with script tags added.
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.FileUpload.Scripts.FileUpload.js");
            Meldanix.Applications.Web.EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBStorage.js");
            Meldanix.Applications.Web.EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.WindowActions.js");

            // Built here, after OnLoad, so child ClientIDs, ErrorMessage and all values from the
            // service calls are in place.
            var startupScript = CreateStartupScript();

            if (!Page.ClientScript.IsStartupScriptRegistered(ClientID))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID, startupScript, true);
            }

            base.OnPreRender(e);
        }


        /// <summary>
        /// renders panel HTML
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // The hidden inputs are written after base.Render closes the outer div, so they are
            // siblings of the control's element, not inside it.
            base.Render(writer);

            // render a hidden input for passing in extra parameters
            RenderFileUploadInput(writer);
        }


        /// <summary>
        /// renders one hidden HTML input for the file upload
        /// </summary>
        private void RenderFileUploadInput(HtmlTextWriter writer)
        {
            //the type of action
            //this input i sfor uploading file, this is the initial value
            RenderHiddenField(writer, "actiontype", "fileUpload", useInstanceId: false);

            //document type IDs and document group IDs
            RenderHiddenField(writer, "doctypeid", "");
            // These selection fields start empty, and the client fills them before posting. With
            // InstanceID 2 they render as doctypeid2, doctypegroupid2 and so on, while actiontype
            // has no suffix.
            RenderHiddenField(writer, "doctypegroupid", "");
            RenderHiddenField(writer, "filetypeid", "");
            RenderHiddenField(writer, "documentdate", ""); //selected document date
            RenderHiddenField(writer, "keywordpanelxml", "");

            // Non-positive values render as empty, so the field stays empty while
            // DefaultDocumentTypeID is still -1.
            string defaultDocumentType = DefaultDocumentTypeID > 0 ? DefaultDocumentTypeID.ToString() : "";
            RenderHiddenField(writer, "defaultdocumenttype", defaultDocumentType); //(WIV and workflow cases) passed in default docType value from parent page

            string docid = _docID > 0 ? _docID.ToString() : "";
            RenderHiddenField(writer, "hdndocid", docid);

            // True for any context with the WorkView bit, as the FromWV getter decides.
            RenderHiddenField(writer, "fromWV", FromWV.ToString().ToLower());

            string fromWFString = (_uploadContext & FileUploadType.Workflow) > 0 ? "true" : "false";
            RenderHiddenField(writer, "fromwf", fromWFString);

            // Carries OracleQueryString, which is empty unless a non-empty value was set.
            RenderHiddenField(writer, "fromOracle", _oracleQueryString);

            // Both option fields start as "true" in the markup whatever the checkboxes show.
            RenderHiddenField(writer, "adddocumenttoworkflow", "true");

            RenderHiddenField(writer, "queueForOCR", "true");

            // The three revision fields start empty.
            RenderHiddenField(writer, "revRenParentDocID", "");
            RenderHiddenField(writer, "revisionComment", "");
            RenderHiddenField(writer, "revRenSaveType", "");
        }

        private void RenderHiddenField(HtmlTextWriter writer, string id, string fieldValue, bool useInstanceId = true)
        {
            // Writes one hidden input whose id and name are the same, with InstanceID appended
            // unless useInstanceId is false. AddAttribute queues attributes that RenderBeginTag
            // consumes, so they must come first, and RenderEndTag closes the input.
            string postFix = useInstanceId ? InstanceID.ToString() : string.Empty;

            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, id + postFix);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, id + postFix);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, fieldValue);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
