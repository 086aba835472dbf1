using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.ComponentModel;
using Meldanix.Logging;
using System.Collections.Generic;
using Meldanix.WorkView;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;
using BasicControls = Meldanix.Controls.Web.GenericViewer;

namespace Meldanix.Controls.Web.GenericViewer
{
   
  [ToolboxData("<{0}:GenericViewer runat=server></{0}:GenericViewer>")]
    [DefaultProperty("Text")]
    public class GenericViewer: MeldanixWebControl
    {
        #region additional services support
 
        /// <summary>
        /// call other webservice or web api
        /// </summary>
        /// <typeparam name="TResponseType"></typeparam>
        /// <param name="createIRequest"></param>
        /// <param name="parseIResponse"></param>
        /// <param name="onComplete"></param>
        public void AddSOARequest<TResponseType>(Func<IRequest> createIRequest,
            Func<IResponse, TResponseType> parseIResponse, Action<TResponseType, ViewerModel> onComplete)
        {
            // The contract stores untyped delegates. The response is cast back to TResponseType
            // and the viewer model to ViewerModel only when OnModelPopulated fires, so a
            // mismatched type fails at that point and not here. viewerModel is read when the
            // callback runs, not when the request is added, so it refers to the model built in
            // CreateChildControls.
            ExternalServiceContract payload = new ExternalServiceContract
            {
                viewerServiceContract = new ExternalSOAContract(createIRequest, (iResponse) => parseIResponse(iResponse)),
                OnModelPopulated = (parsedRequestObject) => onComplete((TResponseType)parsedRequestObject, (ViewerModel)viewerModel)
            };
            // Requests must be added before CreateChildControls binds them to the model. Anything
            // added after that point is not called for this render.
            this._externalServiceContracts.Add(payload);
        }

        /// <summary>
        /// a managed (i.e., serializable) object. Serialize the data and export for later use in Galleria etc.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="serializableObject"></param>

        public void JSONSerializeObject(string objectName, object serializableObject) 
        {
            // Dictionary.Add throws on a duplicate objectName. Each name can be registered once
            // per control instance, and the names become the keys handed to SetClientSideModels.
            _objectsToJSONSerialize.Add(objectName, serializableObject);
        }



        #endregion

        #region What the Genericviewercontrol should contain
        private string _textHitSearch;
        private bool? _readOnlyNotes;
        private bool _loadFromPrintFormatted;
        private bool? _noteProcessing15not13;
        #endregion

   
        #region Properties

        public long ActiveAnnotationID { get; set; }


        private IViewerModel viewerModel;
        private bool _docTypeHasCrossReferences;
        private string _viewerFit = string.Empty;
        private long _viewerOptions = 0L;
        private bool _viewerGrayscale = true;

        /// <summary> 
        /// This property let the image viewer jump to specific page after load
        /// </summary>
        private long _pageId = -1;

        /// <summary>
        /// A negative value means "not set". The first read falls back to the posted refreshpageid
        /// and caches it, so later reads ignore the form. When nothing was posted the value stays
        /// -1 and the form is checked again on every read.
        /// </summary>
        public long PageId
        {
            get
            {
                if (_pageId < 0)
                {
                    _pageId = RequestPageId;
                }
                return _pageId;
            }
            set
            {
                _pageId = value;
            }
        }

        private long RequestPageId
        {
            get
            {
                // Only presence is checked before conversion. A non-numeric refreshpageid makes
                // Convert.ToInt64 throw a FormatException.
                return StringUtils.IsNotNullOrEmpty(HttpContext.Current.Request.Form["refreshpageid"])
                    ? Convert.ToInt64(HttpContext.Current.Request.Form["refreshpageid"])
                    : -1;
            }
        }

        public string ViewerFit
        {
            get
            {
                // The query string is read on every call and overrides any earlier value. Without
                // the parameter, the last parsed value or the string.Empty default is returned.
                if (HttpContext.Current.Request.QueryString["viewerFit"] != null)
                {
                    _viewerFit = Convert.ToString(HttpContext.Current.Request.QueryString["viewerFit"]);
                }
                return _viewerFit;
            }
        }
        public long ViewerOptions
        {
            get
            {
                if (HttpContext.Current.Request.QueryString["viewerOptions"] != null)
                {
                    // A non-numeric viewerOptions value throws from Convert.ToInt64 while the
                    // viewer configuration is being built.
                    _viewerOptions = Convert.ToInt64(HttpContext.Current.Request.QueryString["viewerOptions"]);
                }
             
                return _viewerOptions;
            }
        }
        public bool ViewerGrayscale
        {
            get
            {
                if (HttpContext.Current.Request.QueryString["grayscale"] != null)
                {
                    // Convert.ToBoolean accepts only "True" or "False", in any case. Other text
                    // such as "1" throws a FormatException.
                    _viewerGrayscale = Convert.ToBoolean(HttpContext.Current.Request.QueryString["grayscale"]);
                }
             
                return _viewerGrayscale;
            }
        }

        /// <summary>
        /// Return the document Handle
        /// </summary>
        private long _docHandle = 0;
        public long DocHandle
        {
            get { return _docHandle; }
            set
            {
                _docHandle = value;
            }
        }

        /// <summary> 
        /// This property specifies the type of the file -- jpg, tif or enc
        /// </summary>
        private long _fileType = Convert.ToInt64(FileTypes.Undefined);
        public long FileType
        {
            get { return _fileType; }
            set
            {
                _fileType = value;
            }
        }

        /// <summary>
        /// Allows the filetype to be overriden in the API, 
        /// for example sent by a serialized object
        /// </summary>
        public Meldanix.FileTypes OverrideFileType
        {
            get { return _overrideFileType; }
            set { _overrideFileType = value; }
        }
        private Meldanix.FileTypes _overrideFileType = default(Meldanix.FileTypes);



        /// <summary>
        /// This property controls whether the legacy ImageViewer javascript source is used when displaying certain types of documents.
        /// If true, then server-side code will determine whether to use it.
        /// If false, then server-side code will not use the viewer and always return a response for the client to use a PDFButton.
        /// Set to true by default. If true, then the EnableLightweightPdfViewer controls if PDF's will always use the Button.
        /// </summary>    
        public bool EnableBrowserPdfViewer
        {
            get { return _enableBrowserPdfViewer; }
            set { _enableBrowserPdfViewer = value; }
        }
        private bool _enableBrowserPdfViewer = true;
        
        /// <summary>
        /// This property is used when displaying a document via the OfficeAddin and the DLL require a rendId. This 
        /// property is only used when DocType is set to an external document type.
        /// </summary>
        private long _revisionId = -1;
        public long RevisionId
        {
            get
            {
                return _revisionId;
            }
            set
            {
                _revisionId = value;
            }
        }


       /// <summary>
       /// These next properties are used for lucene hits highlighted in the document like the hitHighlight param in the viewer.aspx
       /// These properties affect the ImageViewer when its used in the old Web but is also used in the GenericViewer Control (new Document View).
       /// These are serialized for the ImageViewers use.
       /// </summary>
        private long? _textHitXPos = null;
        /// <summary>
        /// Unset hit coordinates are reported as -1. The nullable backing field tells "never set"
        /// apart from a value the caller assigned.
        /// </summary>
        public long TextHitXPos
        {
            get { return _textHitXPos.HasValue ? _textHitXPos.Value : -1; }
            set { _textHitXPos = value; }
        }
        private long? _textHitYPos = null;
        public long TextHitYPos
        {
            get { return _textHitYPos.HasValue ? _textHitYPos.Value : -1;}
            set { _textHitYPos = value; }
        }
        private long? _textHitHeight = null;
        public long TextHitHeight
        {
            get { return _textHitHeight.HasValue ? _textHitHeight.Value : -1;}
            set { _textHitHeight = value; }
        }
        private long? _textHitWidth = null;
        public long TextHitWidth
        {
            get { return _textHitWidth.HasValue ? _textHitWidth.Value : -1;}
            set { _textHitWidth = value; }
        }
        private long? _textHitPage = null;
        public long TextHitPage
        {
            get { return _textHitPage.HasValue ? _textHitPage.Value : -1;}
            set { _textHitPage = value; }
        }
        public string TextHitSearch {
            get {return _textHitSearch; }
            set { _textHitSearch = value; }
        }

        /// <summary>
        /// undefined marks "not resolved yet". The getter resolves it on first read, and a setter
        /// value other than undefined stops that lookup.
        /// </summary>
        private Core.ServiceHandlers.Enumerations.Contexts _contextLocation = Core.ServiceHandlers.Enumerations.Contexts.undefined;
        public Core.ServiceHandlers.Enumerations.Contexts ContextLocation
        {
            get
            {
                if (_contextLocation == Core.ServiceHandlers.Enumerations.Contexts.undefined)
                {
                    var instanceConfig = HttpContext.Current.Request.GetInstanceConfig();
                    // A referrer containing "fromDKT" takes priority over the instance
                    // configuration. If neither applies, the value stays undefined and is worked
                    // out again on the next read.
                    if(Context.Request.UrlReferrer != null && Context.Request.UrlReferrer.ToString().Contains("fromDKT"))
                        _contextLocation = Core.ServiceHandlers.Enumerations.Contexts.dktInvokeDkt;
                    else if(instanceConfig.HasValue) 
                        _contextLocation = instanceConfig.Value.Context;
                }
                return _contextLocation;
            }

            set
            {
                _contextLocation = value;
            }
        }

        /// <summary>
        /// Property useful for turning off cross references.
        /// </summary>
        private bool _enableCrossReferences = GetCrossReferencesSetting();
        public bool EnableCrossReferences
        {
            get
            {
                return _enableCrossReferences;
            }
            set
            {
                _enableCrossReferences = value;
            }
        }

        /// <summary>
        /// Property useful for turning off revision renditions.
        /// </summary>
        private bool _enableRevisionRenditions = true;
        public bool EnableRevisionRenditions
        {
            get
            {
                return _enableRevisionRenditions;
            }
            set
            {
                _enableRevisionRenditions = value;
            }
        }

		/// <summary>
		/// Property useful for turning off stapling.
		/// </summary>
		private bool _enableStapling = true;
		public bool EnableStapling
		{
			get
			{
				return _enableStapling;
			}
			set
			{
				_enableStapling = value;
			}
		}

        /// <summary>
        /// Why: The viewerColNTRC assumes the items have been decorated into a nice click-able Html object (ie: Note, IDREF) before this code with
        ///   the viewerNTRC ... it just needs to add separators and create the icons
        /// Essentially in ROW that always happens on the server, in columns it happens sometimes on the client, sometimes on the server 
        /// sometimes on the javascirpt client sometimes in the GenericViewerControl
        /// for the app release this will likely should never happen on the client or a the gvc should check for the refresh pageId in the case of postback...
        /// columns happen on the client and need different things
        /// 
        /// After much debate, I voted to not put this as a viewstate item as its immedaitely consumed and then it becomes invalid
        /// </summary>
        private bool _htmlOnlyViewer = false;
        public bool HtmlOnlyViewer
        {
            get { return _htmlOnlyViewer; }
            set {
                _htmlOnlyViewer = value;
            }
        }


        /// <summary>
        /// forces some scenarios to use different methods of loading the doc, forcing the use of the image viewer 
        /// so annotations will overlay (especially for document anntoations)
        /// </summary>
        private ForceOverlay _forceOverlay = GetOverlayOverride();
        public ForceOverlay ForceOverlay
        {
            get
            {
                return _forceOverlay;
            }
            set
            {
                _forceOverlay = value;
            }
        }

        /// <summary>
        /// Sets office addin's workaround to lock on name property
        /// </summary>
        private bool _officeAddinXRefWorkaround = false;
        public bool OfficeAddinXRefWorkaround
        {
            get { return _officeAddinXRefWorkaround; }
            set { _officeAddinXRefWorkaround = value; }
        }

        private long _addinTemplateId = -1;
        /// <summary>
        /// sets the template id for the office addin template
        /// </summary>
        public long OfficeAddinTemplateId
        {
            get { return _addinTemplateId; }
            set { _addinTemplateId = value; }
        }

        private bool _addinUseDefaultDocType = false;
        /// <summary>
        /// sets the default document type to lock on the addin to be the first in the list
        /// </summary>
        public bool OfficeAddinUseDefaultDocType
        {
            get { return _addinUseDefaultDocType; }
            set { _addinUseDefaultDocType = value; }
        }

        private bool _addinUseTrustedApi = false;
        /// <summary>
        /// addin to use new trusted api
        /// </summary>
        public bool OfficeAddinUseTrustedApi
        {
            get { return _addinUseTrustedApi; }
            set { _addinUseTrustedApi = value; }
        }

        private bool _addinReadOnly = false;
        /// <summary>
        /// addin to open the document read only
        /// </summary>
        public bool OfficeAddinReadOnly
        {
            get { return _addinReadOnly; }
            set { _addinReadOnly = value; }
        }

        /// <summary>
        /// Sets the read only mode of the DKT so the user is not allowed to modify or move the 
        /// doc from one dkt zone to another.
        /// If the DKT's ReadOnly Property has been set to true, or the posted EFormReadOnly value is true, it can't be modified
        /// </summary>
        private bool _readOnly = false;

        public bool ReadOnly
        {
            get
            {
                bool ordEFormReadOnly=false;
                // An EFormReadOnly form value that is missing or not a boolean parses as false.
                // The posted value can only turn read-only on, never off.
                bool.TryParse(HttpContext.Current.Request.Form["EFormReadOnly"],out ordEFormReadOnly);
           
                return _readOnly || ordEFormReadOnly;

            }


            set { _readOnly = value; }
        }
        /// <summary>
        /// Sets the Notes to Read Only (does not allow saving)
        /// </summary>
        public bool? ReadOnlyNotes { 
            get => _readOnlyNotes; 
            set => _readOnlyNotes = value; 
        }


        public bool LoadFromPrintFormatted
        {
            get => _loadFromPrintFormatted;
            set => _loadFromPrintFormatted = value;
        }

        /// <summary>
        /// Sets switch for processing note annotations (Default: 15+)
        /// </summary>
        public bool NoteProcessing15not13
        {
            get {
                if (_noteProcessing15not13 == null)
                {
                    // Anything other than exactly "format13", including a missing setting, selects
                    // the 15+ note processing. The comparison is case-sensitive.
                    _noteProcessing15not13 = "format13" != WebConfigurationManager.AppSettings["NoteProcessing"];
                }
                // The cast cannot fail here, because the field has just been set when it was null.
                return (bool)_noteProcessing15not13;
            }

            set
            {
                _noteProcessing15not13 = value;
            }
        }


        /// <summary>
        /// Specify the virtual root for the application
        /// If set to null, this is default. Do NOT set to empty string!
        /// </summary>
        private string _virtualRoot = null;
        public string VirtualRoot
        {
            get
            {
                // Default
                if (_virtualRoot == null)
                {
                    string virtualRootConfigVal = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
                    if (virtualRootConfigVal != null)
                    {
                        _virtualRoot = virtualRootConfigVal;
                    }
                }
                return _virtualRoot;
            }
            set
            {
                _virtualRoot = value;
            }
        }

        /// <summary>
        /// Specify the version number of the webserver for resolving the controls.
        /// </summary>
        private string _version = null;
        public string Version
        {
            get
            {
                // Default
                if (_version == null)
                {
                    string versionConfigVal = WebConfigurationManager.AppSettings["version_num"];
                    if (versionConfigVal != null)
                    {
                        _version = versionConfigVal;
                    }
                }
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Specify the path for the active x controls to use
        /// </summary>
        private string _viewerCodeBase = null;
        public string ViewerCodeBase
        {
            get
            {
                // Default
                if (_viewerCodeBase == null)
                {
                    _viewerCodeBase = Meldanix.Applications.Web.Configuration.ActiveXControlsCodeBasePath;
                }
                return _viewerCodeBase;
            }
            set
            {
                _viewerCodeBase = value;
            }
        }

        /// <summary>
        /// Specify the virtual root for the form proc
        /// If set to null, this is default. Do NOT set to empty string!
        /// </summary>
        private string _pathToFormProc = null;
        public string PathToFormProc
        {
            get
            {
                // Default
                if (_pathToFormProc == null)
                {
                    string pathToFormProc = WebConfigurationManager.AppSettings["PathFormProc"];
                    if (pathToFormProc != null)
                    {
                        // The PathFormProc setting is appended to VirtualRoot as-is. For example,
                        // "/app" plus "/custom.ashx" gives "/app/custom.ashx". If VirtualRoot is
                        // null, only the setting's text remains.
                        _pathToFormProc = this.VirtualRoot + pathToFormProc;
                    }
                    else
                    {
                        _pathToFormProc = this.VirtualRoot + "/formproc.ashx";
                    }

                }
                return _pathToFormProc;
            }
            set
            {
                _pathToFormProc = value;
            }
        }

        /// <summary>
        /// Specify the virtual root for the file service activeX control.
        /// </summary>
        private string _fileServiceCodeBase = null;
        public string FileServiceCodeBase
        {
            get
            {
                // Default
                if (_fileServiceCodeBase == null)
                {
                    _fileServiceCodeBase = Meldanix.Applications.Web.Configuration.ActiveXControlsCodeBasePath;
                }
                return _fileServiceCodeBase;
            }
            set
            {
                _fileServiceCodeBase = value;
            }
        }

        /// <summary>
        /// Specify the languageId to use for localized strings
        /// </summary>
        private long _languageId = -1;
        public long LanguageId
        {
            get
            {
                // -1 marks "not loaded". If languageUIParam is missing from the session, the id
                // stays -1 and the session is read again on every access.
                if (_languageId == -1)
                {
                    object sessVar = this.Context.Session["languageUIParam"];
                    // Getting from session up
                    if (sessVar != null)
                    {
                        _languageId = Convert.ToInt64(sessVar);
                    }
                }
                return _languageId;
            }
            set
            {
                _languageId = value;
            }
        }

        /// <summary>
        /// Disable the context menu settings.
        /// </summary>
        private ContextMenus? _contextMenu = null;
        public ContextMenus ContextMenu
        {
            get
            {
                if (_contextMenu == null)
                {
                    _contextMenu = this.GetContextMenuSetting();
                }
                // The cast cannot fail, because the field was filled above when it was null.
                return (ContextMenus)_contextMenu;
            }
            set
            {
                _contextMenu = value;
            }
        }

        /// <summary>
        /// Enable the thumbnail in the UI.
        /// </summary>
        private bool _thumbnails = true;
        public bool DisplayThumbnails
        {
            get { return _thumbnails; }
            set { _thumbnails = value; }
        }

        /// <summary>
        /// Show or Hide the Annotations Toolbar
        /// </summary>
        private bool _showAnnotationsToolbar = true;
        public bool ShowAnnotationsToolbar
        {
            get { return _showAnnotationsToolbar; }
            set { _showAnnotationsToolbar = value; }
        }

        /// <summary>
        /// Show or Hide the Viewer Toolbar
        /// </summary>
        private bool _toolbar = true;
        public bool DisplayToolbar
        {
            get { return _toolbar; }
            set { _toolbar = value; }
        }

        /// <summary>
        /// Change what is shown inside the status bar
        /// </summary>
        private StatusBarDisplayProperties _statusBarProps = null;
        public StatusBarDisplayProperties StatusBarProperties
        {
            get
            {
                if(_statusBarProps == null)
                {
                    _statusBarProps = new StatusBarDisplayProperties();
                }
                return _statusBarProps;
            }
        }


        /// <summary>
        /// Show or Hide the Notes Tab
        /// </summary>
        private bool _displayNotes = true;
        public bool DisplayNotes
        {
            get { return _displayNotes; }
            set { _displayNotes = value; }
        }

        /// <summary>
        /// Show or Hide the Bottom Status Bar
        /// </summary>
        private bool _displayStatusBar = true;
        public bool DisplayStatusBar
        {
            get { return _displayStatusBar; }
            set { _displayStatusBar = value; }
        }

        /// <summary>
        /// Consume the QueryString to remove it from the URL so reloading the page
        /// does not cause this parameters to be reapplied
        /// </summary>
        private bool _consumeQuery = false;
        public bool ConsumeQuery
        {
            get { return _consumeQuery; }
            set { _consumeQuery = value; }
        }

        /// <summary>
        /// Virtual path for the Anonymous Website
        /// </summary>
        private string _postRedactionURL = string.Empty;
        /// <summary>
        /// Gets or sets the Post-Redaction URL. If null use virtual path + "/PostRedactionPage.aspx"
        /// </summary>
        /// <value>The post redaction URL.</value>
        public string PostRedactionURL
        {
            get
            {
                // Empty also counts as unset, so assigning "" restores the default VirtualRoot +
                // "/PostRedactionPage.aspx".
                if (string.IsNullOrEmpty(_postRedactionURL))
                {
                    _postRedactionURL = VirtualRoot + "/PostRedactionPage.aspx";
                }
                return _postRedactionURL;
            }
            set
            {
                _postRedactionURL = value;
            }
        }

        /// <summary>
        /// Display the toolbar in a modal dialog box.
        /// </summary>
        private bool _printAsDialog = false;
        public bool PrintAsDialog
        {
            get { return _printAsDialog; }
            set { _printAsDialog = value;}
        }


        /// <summary>
        /// This property specifies whether Viewer Controls are shown in the case of the DKT.
        /// </summary>
        public bool FocusViewer
        {
            get
            {
                bool focusViewer = true;
                // This getter has a side effect. For an embedded docPop it also turns
                // PrintAsDialog on. GetViewerConfiguration reads PrintAsDialog before FocusViewer,
                // so the config passed to the viewer does not yet include this change on the first
                // build.
                switch (ContextLocation)
                {
                    case Core.ServiceHandlers.Enumerations.Contexts.planView:
                        focusViewer = false; // Display like we are top level
                        break;
                    case Core.ServiceHandlers.Enumerations.Contexts.docPop:
                        // This if statement allows adjusting FocusViewer for the document popup
                        if (DocPopConfigSection.GetDocPopSettings().Embedded.Value)
                        {
                            focusViewer = false; // Display the "Contents" tab like we are top level
                            _printAsDialog = true;
                        }
                        break;
                }
                return focusViewer;
            }
        }

        /// <summary>
        /// Display the Full Text of the Document.
        /// </summary>
        public bool DisplayFullText
        {
            // Full text is shown only when hitHighlight equals "true" (case-insensitive) and
            // bypassFT is not "true". A missing parameter compares as unequal, so it counts as
            // false.
            get { return !BypassFullText && String.Compare(Context.Request.QueryString["hitHighlight"], System.Boolean.TrueString, true, System.Globalization.CultureInfo.InvariantCulture) == 0; }
        }

        /// <summary>
        /// Bypass the Full Text Parent in the Query String.
        /// </summary>
        public bool BypassFullText
        {
            get{ return String.Compare(Context.Request.QueryString["bypassFT"], System.Boolean.TrueString, true, System.Globalization.CultureInfo.InvariantCulture) == 0; }
        }

        public bool InvertButtonVisible { get; set; }

        internal string AllowMarkupsWithoutRevisionStamp => (this.Context.Session["allowMarkupsWithoutRevisionStamp"] == null)
            ? null
            : Convert.ToString(this.Context.Session["allowMarkupsWithoutRevisionStamp"]);
        public bool UseModalDialogs { get; set; } = false;
        #endregion
        private long _EnvelopeId = -1;
        private long EnvelopeId
        {
            get
            {
                // A value that is present but fails to parse leaves the field at 0 through
                // TryParse. After that the -1 check fails and the query is not read again.
                if (_EnvelopeId == -1 && Context.Request.QueryString["envelopeid"] != null)
                {
                    long.TryParse(Context.Request.QueryString["envelopeid"], out _EnvelopeId);
                }
                return _EnvelopeId;
            }
        }


        /// <summary>
        /// External services to be called by jsonModel
        /// </summary>
        private HashSet<ExternalServiceContract> _externalServiceContracts = new HashSet<ExternalServiceContract>();
        private Dictionary<string, object> _objectsToJSONSerialize = new Dictionary<string, object>();

        #region Read only properties
        public string DocumentName => this._documentName;

        private string _documentName = string.Empty;

        public string DocumentTypeName => this._documentTypeName;

        private string _documentTypeName = string.Empty;

        public bool DocTypeHasCrossReferences => _docTypeHasCrossReferences;
        #endregion

        /// <summary>
        /// Constructor Override
        /// Default Width/Height is 100%
        /// </summary>
        public GenericViewer()
            : base()
        {
            // The viewer fills its container by default. Callers can still override this in
            // markup.
            Width = new System.Web.UI.WebControls.Unit("100%");
            Height = new System.Web.UI.WebControls.Unit("100%");
        }

        /// <summary>
        /// Determines whether to wire up all the viewer javascript files
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // These scripts are registered on every PreRender, including on error pages, so the
            // client scripts always exist whichever viewer control was rendered.
            Page.ClientScript.RegisterClientScriptResource(typeof(BasicControls.GenericViewer), typeof(BasicControls.GenericViewer).Namespace + ".Scripts.GenericViewer.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.json2.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.DocumentActions.js");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Child controls are built before the base OnLoad, so the viewer exists before any
            // load handlers or postback data processing run.
            this.EnsureChildControls();
            base.OnLoad(e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Register the control to have state kept between postbacks
            Page.RegisterRequiresControlState(this);
        }

        /// <summary>
        /// Save Local Control State between postbacks
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // The layout is a fixed pair: slot 0 holds the base state and slot 1 holds DocHandle.
            // LoadControlState reads the same indexes, so the two must change together.
            object[] state = new object[2];
            state[0] = base.SaveControlState();
            state[1] = this.DocHandle;

            return (state);
        }

        protected void AddRefreshPageIdInput()
        {
            // The client writes the current page into this hidden field. On postback,
            // RequestPageId reads it so the viewer reopens on the same page.
            LiteralControl refreshPageControl = new LiteralControl("<input type=\"hidden\" name=\"refreshpageid\" id=\"refreshpageid\" />");
            this.Controls.Add(refreshPageControl);
        }

        /// <summary>
        /// Load Local Control State Between Postbacks
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadControlState(object savedState)
        {
            object[] state = (object[])savedState;
            base.LoadControlState(state[0]);
            // This restores DocHandle before CreateChildControls runs on postback, which lets
            // CheckRequiredProperties pass without the page setting the value again.
            this.DocHandle = Convert.ToInt64(state[1]);
        }

        private static SoaDataProvider soaDataProvider = new SoaDataProvider();
        protected override void CreateChildControls()
        {
            try
            {
                // CreateChildControls can be reached more than once (EnsureChildControls in
                // OnLoad, plus ASP.NET's own calls). This guard keeps the viewer, and the hidden
                // refreshpageid input, from being added twice.
                if (!base.ChildControlsCreated)
                {
                    // This throws before any child controls exist. The catch below then renders
                    // the generic localized error rather than a blank control.
                    CheckRequiredProperties();

                    AddRefreshPageIdInput();

                    DocumentRequest documentRequest = GetDocumentRequest();
                    ViewerConfiguration viewerConfig = GetViewerConfiguration();
                    DocumentValidationResponse validation = ViewerFactory.ValidateDocumentRequest(documentRequest);

                    // If no plugin for PDF exists, always disable the lightweight pdf viewer.
                    if (!validation.CanLoadDocument && !viewerConfig.EnableBrowserPdfViewer)
                    {
                        viewerConfig.EnableBrowserPdfViewer = true;
                        viewerConfig.FallBackToBrowserPdfViewer = true;
                    }

                    MeldanixWebControl viewerControl;

                    // The model steps run in a fixed order. External service contracts are bound
                    // before Populate, so their requests go out with the main data load.
                    // Client-side objects are handed over after population. The viewer control is
                    // chosen only once the model is complete. The read-only name properties are
                    // set last and stay empty when validation fails.
                    if (validation.IsValid)
                    {
                        viewerModel = ViewerFactory.GetViewerModel(documentRequest, viewerConfig);
                        viewerModel.BindAdditionalServices(this._externalServiceContracts);
                        viewerModel.Populate(soaDataProvider);
                        viewerModel.SetClientSideModels(this._objectsToJSONSerialize);
                        viewerControl = ViewerFactory.GetViewerControl(viewerModel);
                        SetReadOnlyProperties(viewerModel);
                    }
                    else
                    {
                        ErrorViewerControl control = new ErrorViewerControl(validation.ErrorMessage);
                        control.isPopPage = InPopPageContext();
                        viewerControl = control;
                    }

                    this.Controls.Add(viewerControl);
                }

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                ErrorViewerControl control = new ErrorViewerControl(
                    Localization.Localize("STR_RC_ERRORPROCESSINGREQUEST"));
                control.isPopPage = InPopPageContext();
                this.Controls.Add(control);
            }
            // This is called on both the success and the error path, so the base class always
            // finishes child control creation.
            base.CreateChildControls();
        }

        /// <summary>
        /// This method determines whether the viewer is viewed from a context that has a superior close button to perform a dispose of the viewer
        /// </summary>
        /// <returns></returns>
        public bool InPopPageContext()
        {
            var inPopPageContext = false;
            // This reads the backing field, not ContextLocation, so it returns false if the
            // context was never resolved or set. The exception path may reach this before the
            // property getter has run.
            if (_contextLocation == Core.ServiceHandlers.Enumerations.Contexts.docPop
                || _contextLocation == Core.ServiceHandlers.Enumerations.Contexts.asyncBatchThumbnail
                || _contextLocation == Core.ServiceHandlers.Enumerations.Contexts.iApp)
            {
                inPopPageContext = true;
            }
            return inPopPageContext;
        }

        private void SetReadOnlyProperties(IViewerModel viewerModel)
        {
            // DefaultDataModel.Document must be filled by Populate. These values back the
            // read-only DocumentName, DocumentTypeName and DocTypeHasCrossReferences properties.
            this._documentName = viewerModel.DefaultDataModel.Document.DocumentName;
            this._documentTypeName = viewerModel.DefaultDataModel.Document.DocumentTypeLocalizedName;
            this._docTypeHasCrossReferences = viewerModel.DefaultDataModel.Document.DocTypeHasCrossReferences; 
        }

        /// <summary>
        /// The Viewer Configuration is used by the model to adjust the viewer specific settings.
        /// </summary>
        /// <returns></returns>
        private ViewerConfiguration GetViewerConfiguration()
        {
            var viewerConfig = new ViewerConfiguration()
            {
                ActiveAnnotationID = this.ActiveAnnotationID,
                AllowMarkupsWithoutRevisionStamp = this.AllowMarkupsWithoutRevisionStamp, //From WVCIPingInstance
                AppLoadBalancingCookie = Soa.ServiceClient is SoapServiceClient ? (Soa.ServiceClient as SoapServiceClient).Cookie : null,
                ClientID = this.ClientID,
                DisplayNotes = this.DisplayNotes,
                DisplayStatusBar = this.DisplayStatusBar,
                DisplayThumbnails = this.DisplayThumbnails,
                ShowAnnotationsToolbar = this.ShowAnnotationsToolbar,
                DisplayToolbar = this.DisplayToolbar,
                EnableContextMenu = this.ContextMenu,
                FocusViewer = this.FocusViewer,
                ForceNative = (Context.Request.QueryString["forceNative"] != null)
                                  ? Convert.ToBoolean(Context.Request.QueryString["forceNative"])
                                  : false,
                LanguageId = this.LanguageId,
                PathToFormProc = this.PathToFormProc,
                PostRedactionURL = this.PostRedactionURL,
                PrintAsDialog = this.PrintAsDialog,
                ReadOnlyNotes = this.ReadOnlyNotes,
                EnableCrossReferences = this.EnableCrossReferences,
                SessionId = this.Context.Session["sessionId"].ToString(),
                StatusBarDisplayProperties = this.StatusBarProperties,
                TextSearchPosition = new TextSearchPosition()
                {
                    X = this.TextHitXPos,
                    Y = this.TextHitYPos,
                    TextHitHeight = this.TextHitHeight,
                    TextHitWidth = this.TextHitWidth,
                    PageId = this.TextHitPage - 1,
                    TextHitSearch = this.TextHitSearch
                },
                UseModalDialogs = this.UseModalDialogs,
                Version = this.Version,
                ViewerCodeBase = this.ViewerCodeBase,
                VirtualRoot = this.VirtualRoot,
                FileServiceCodeBase = this.FileServiceCodeBase,
                FileTypeOverride = (FileTypes)Enum.Parse(typeof(FileTypes), this._overrideFileType.ToString()),
                HTMLOnlyViewer = this.HtmlOnlyViewer,
                DisplayFullText = DisplayFullText,
                LoadFromPrintFormatted = this.LoadFromPrintFormatted,
                InvertButtonVisible = this.InvertButtonVisible,
                EnableRevisionRenditions = this.EnableRevisionRenditions,
                EnableStapling = this.EnableStapling,
                NoteProcessing15not13 = this.NoteProcessing15not13,
                ViewerFit = this.ViewerFit,
                ViewerOptions = this.ViewerOptions,
                ViewerGrayscale = this.ViewerGrayscale,
                EnableBrowserPdfViewer = this.EnableBrowserPdfViewer
            };

			// Stapling switched off also disables the status bar's staple drag-drop area, so the
			// status bar offers no drop target that the rest of the viewer will not act on.
			if (!viewerConfig.EnableStapling)
			{
				viewerConfig.StatusBarDisplayProperties.StapleDragDropAreaEnabled = false;
			}

            // Action-execution contexts always disable cross references, whatever
            // EnableCrossReferences or disabledCR say.
            if (ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.executeAction
                || ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.executeActionOnNonOptimizedWorkflowItem)
            {
                // turn off Cross References when coming from OBW
                viewerConfig.EnableCrossReferences = false;
            }


            return viewerConfig;
        }

        /// <summary>
        /// The document request is used by the extractor to retrieve the document information from SOA.
        /// </summary>
        /// <returns></returns>
        private DocumentRequest GetDocumentRequest()
        {
            var documentRequest = new DocumentRequest()
            {
                ContextLocation = ContextLocation,
                DisplayType = DisplayType.Default,
                DocumentId = DocHandle,
                FileType = (FileTypes)Enum.Parse(typeof(FileTypes), this.FileType.ToString()),
                ForceOverlay = this.ForceOverlay,
                PageId = this.PageId,
                ReadOnly = this.ReadOnly,
                RevisionId = this.RevisionId,
                EnvelopeId = this.EnvelopeId,
                ConsumeQuery = this.ConsumeQuery && !Page.IsPostBack,
                LogDocumentView = !Page.IsPostBack && !this._loadFromPrintFormatted,
                WebConfigInputValues = Meldanix.Public.Utility.ToElementList(RetrieveRequiredWebConfigValuesForRequest()),
                VirtualRoot = this.VirtualRoot,
                OfficeAddinUseDefaultDocType = this.OfficeAddinUseDefaultDocType,
                OfficeAddinUseTrustedApi = this.OfficeAddinUseTrustedApi,
                OfficeAddinTemplateId = this.OfficeAddinTemplateId,
                OfficeAddinReadOnly = this.OfficeAddinReadOnly,
                OfficeAddinXRefWorkaround = this.OfficeAddinXRefWorkaround,
            };
            return documentRequest;
        }



        /// <summary>
        /// Checks to see if bare minimum web.config items are present so the control will never have a blank screen
        /// </summary>
        private void CheckRequiredProperties()
        {
            // Zero or negative handles are rejected. 0 is the value when nothing was set or
            // restored.
            if (DocHandle <= 0)
            {
                throw new Exception("Generic Viewer Control could not obtain required Property - DocHandle");
            }
            if (Context.Session["sessionId"] == null)
            {
                throw new Exception("Generic Viewer Control could not obtain required Property - SessionId");
            }
            if (Version == null)
            {
                throw new Exception("Generic Viewer Control could not obtain required Property - Version");
            }
            if (VirtualRoot == null)
            {
               throw new Exception("Generic Viewer Control could not obtain required Property - VirtualRoot.");
            }
        }       

        /// <summary>
        /// Since Activex controls need to be in the ClassHandler object to be called when writing the ActiveX.  
        /// Similar to serialization.
        /// </summary>
        /// <returns></returns>
        private StringDictionary RetrieveRequiredWebConfigValuesForRequest()
        {
            StringDictionary required = new StringDictionary();
            // Missing keys default to "False", so the request always carries all three entries.
            // The dev flag below is included only when it is configured.
            required.Add("RetrieveTransaction", (WebConfigurationManager.AppSettings["RetrieveTransaction"] != null) ? WebConfigurationManager.AppSettings["RetrieveTransaction"] : Convert.ToString(false));
            required.Add("EnableDataMine", (WebConfigurationManager.AppSettings["EnableDataMine"] != null) ? WebConfigurationManager.AppSettings["EnableDataMine"] : Convert.ToString(false));
            required.Add("SendToPrintQueueMenu", (WebConfigurationManager.AppSettings["SendToPrintQueueMenu"] != null) ? WebConfigurationManager.AppSettings["SendToPrintQueueMenu"] : Convert.ToString(false));

            if (WebConfigurationManager.AppSettings["__dev_enableActiveXFormViewing"] != null)
            {
                required.Add("__dev_enableActiveXFormViewing", WebConfigurationManager.AppSettings["__dev_enableActiveXFormViewing"]);
            }

            return required;
        }

        /// <summary>
        /// Determine if the Web Config Exists to change the Overly Settings
        /// </summary>
        /// <returns></returns>
        private static Meldanix.Controls.Web.ForceOverlay GetOverlayOverride()
        {
            string overriddenOverlay = WebConfigurationManager.AppSettings["overlayOR"];
            Meldanix.Controls.Web.ForceOverlay forceOverlay = Meldanix.Controls.Web.ForceOverlay.Default;
            // The comparison is case-insensitive. Any value other than true or false, including a
            // missing one, leaves Default.
            if (String.Compare(overriddenOverlay, bool.TrueString, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                forceOverlay = Meldanix.Controls.Web.ForceOverlay.On;
            }
            else if (String.Compare(overriddenOverlay, bool.FalseString, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                forceOverlay = Meldanix.Controls.Web.ForceOverlay.Off; 
            }

            return forceOverlay;
        }

        /// <summary>
        /// Determines if the context menu should be enabled by using the web.config settings
        /// </summary>
        /// <returns>Enabled or Disabled</returns>
        private ContextMenus GetContextMenuSetting()
        {
            ContextMenus contextMenu = ContextMenus.Enabled;

            if (WebConfigurationManager.AppSettings["DisableContextMenu"] != null)
            {
                string disableContextMenu = WebConfigurationManager.AppSettings["DisableContextMenu"];
                if (String.Compare(disableContextMenu, bool.TrueString, true, System.Globalization.CultureInfo.InvariantCulture) == 0) // True
                {
                    contextMenu = ContextMenus.Disabled;
                }
            }

            if (contextMenu != ContextMenus.Disabled)
            {
                // The doc-pop DisableContextMenu setting can only disable the menu further. It
                // never re-enables one that the global setting turned off.
                if (ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.docPop && DocPopConfigSection.GetDocPopSettings().DisableContextMenu != null)
                {
                    bool value = (bool)DocPopConfigSection.GetDocPopSettings().DisableContextMenu;
                    if (value)
                    {
                        contextMenu = ContextMenus.Disabled;
                    }
                }
            }

            return contextMenu;
        }

        /// <summary>
        /// Requests may include a disabled param for the cross references.
        /// </summary>
        /// <returns></returns>
        private static bool GetCrossReferencesSetting()
        {
            bool crossReferenceSetting = true;
            // Only disabledCR="true" (case-insensitive) turns cross references off. Any other
            // value leaves them on.
            if (HttpContext.Current.Request.QueryString["disabledCR"] != null)
            {
                string disabledParam = HttpContext.Current.Request.QueryString["disabledCR"];
                if (String.Compare(disabledParam, System.Boolean.TrueString, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    crossReferenceSetting = false;
                }
            }

            return crossReferenceSetting;
        }
    }
}
