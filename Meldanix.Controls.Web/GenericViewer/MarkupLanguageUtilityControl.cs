/*
 * Shows an HTML or markup document as a div holding a table: the first row holds an iframe, an
 * optional second row holds a status bar, and a note control, context menu and encoding field can
 * be added beside it. The constructor reads the viewer model once. It builds the translated
 * strings, the context-menu permissions and the menu settings as StringDictionary fields, and
 * turns off the context menu and notes for MHT documents. CreateChildControls builds the control
 * tree and registers the frame's handler URL as a script variable. OnPreRender then writes the
 * dictionaries and other values into client script blocks and stores a GetHtmlData request in
 * session under _docGuid, the same key sent as docGuid in that URL. For an MHT document outside
 * IE, CreateChildControls adds only an alert script and OnPreRender does none of its work.
 */
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Renders as a div (see TagKey) sized to 100% of its container, and takes all document data,
    /// configuration and permissions from the viewer model passed to the constructor.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:MarkupLanguageUtilityControl runat=server></{0}:MarkupLanguageUtilityControl>")]
    internal class MarkupLanguageUtilityControl : ViewerControlBase
    {

        #region Variable
        /// <summary>
        /// Read throughout the control. The constructor also changes its Configuration for MHT
        /// documents, so later steps such as CreateChildControls and GetClientScriptVarsJson see
        /// the context menu and notes disabled.
        /// </summary>
        private ViewerModel<MarkupViewerDataModel> _viewerModel { get; set; }

        /// <summary>
        /// Holds localization strings.
        /// </summary>
        private StringDictionary _translatedStrings;

        /// <summary>
        /// Holds context menu permission values.
        /// </summary>
        private StringDictionary _ctxMenuValues;

        /// <summary>
        /// Holds Web Config bool values from appSettings section.
        /// </summary>
        private StringDictionary _webConfigBoolValues;

        /// <summary>
        /// Hols whether the document is MHT file.
        /// </summary>
        private bool? _isMHT = null;

        /// <summary>
        /// Created in CreateChildControls only when DisplayStatusBar is set, otherwise null.
        /// noteCtrl_OnNoteDataLoaded checks for null before adding the status bar.
        /// </summary>
        private TableCell statusBarCell;

        /// <summary>
        /// Created only for display types in TEXT_ENCODING_DISPLAYTYPES, so GetClientScriptVarsJson
        /// adds encodinginputid only in that case. ASP.NET runs CreateChildControls before
        /// OnPreRender, so the field exists by the time the script variables are built.
        /// </summary>
        private HtmlInputHidden encodingInput = null;
        #endregion

        /// <summary>
        /// Retrieves the encoding from the _viewerModel.DataModel.Document based on the display type id.
        /// </summary>
        private long _encoding
        {
            get
            {
                // Any display type outside TEXT_ENCODING_DISPLAYTYPES yields 0, which getEncoding
                // treats as no encoding. The value is recomputed on every read, not cached.
                if (ViewerControlBase.TEXT_ENCODING_DISPLAYTYPES.Contains((Meldanix.DisplayType)this._viewerModel.DataModel.Document.DisplayTypeId))
                {
                    return this._viewerModel.DataModel.Document.Encoding;
                }
                return 0;
            }
        }
        /// <summary>
        /// Indicates if page in eform is refreshed and not loaded in workflow inbox or from url hit
        /// </summary>
        private bool _isPageRefresh { get; set; }
        /// <summary>
        /// Cache for LocalEncoding; null means the request has not been read yet.
        /// </summary>
        private long? _localEncoding = null;

        /// <summary>
        /// Retrieves the LocalEncoding from the query string if present or null.
        /// </summary>
        private long LocalEncoding
        {
            get
            {
                // The first read sets the cache to 0 before parsing, so a missing or empty
                // encoding value gives 0. A non-numeric value such as encoding=abc makes
                // Convert.ToInt64 throw FormatException, and because the cache already holds 0,
                // later reads return 0 instead of parsing again.
                if ((this._localEncoding == null))
                {
                    this._localEncoding = 0;
                    if (StringUtils.IsNotNullOrEmpty(MeldanixWebUtility.QueryStringOrForm(HttpContext.Current.Request, "encoding")))
                    {
                        this._localEncoding = System.Convert.ToInt64(MeldanixWebUtility.QueryStringOrForm(HttpContext.Current.Request, "encoding"));
                    }
                }
                return this._localEncoding.Value;
            }
        }

        /// <summary>
        /// Built by the constructor only when DisplayStatusBar is set. CreateStatusBar sets its
        /// NoteCount and wraps it in a panel.
        /// </summary>
        private StatusBarCtrl StatusBarControl { get; set; }

        /// <summary>
        /// Indicates whether the document is an MHT file.
        /// </summary>
        private bool IsMHTDocument
        {
            get
            {
                // Computed once and cached in _isMHT. The extension is compared without a leading
                // dot and ignoring case, so "MHT" matches while ".mht" does not.
                if ((this._isMHT == null))
                {
                    this._isMHT = _viewerModel.DataModel.Document.FileExtension.Equals("mht", StringComparison.InvariantCultureIgnoreCase);
                }
                return this._isMHT.Value;

            }
        }

        /// <summary>
        /// Determines whether to give the sandbox attribute to the iframe.
        /// Modern browsers do not do cross domain checking on iframes pointing to the same site.
        /// This causes some iframes to not load correctly (blank) when Access-Control-Allow-Origin header is set on the backend,
        /// as this causes cross domain checking in the browsers. This attribute and value prevent the cross domain from taking place
        /// all together. When not in use, there is a limitation in that it disables all forms and links from the embedded document.
        /// </summary>
        private bool AddSandboxAttribute
        {
            // Each read can only lower the backing field from true to false. Dynamic document
            // content, or a QPDOC or EPLM display type, turns the sandbox off, and nothing sets it
            // back to true.
            get
            {
                if (_viewerModel.DataModel.Document.EnableDynamicDocumentContent)
                {
                    this._addSandboxAttribute = false;
                }
                else if (_viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_QPDOC ||
                        _viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_EPLM)
                {
                    this._addSandboxAttribute = false;
                }
                return this._addSandboxAttribute;
            }
        }

        private bool _addSandboxAttribute = true;

        /// <summary>
        /// Determines whether the current browser is IE.
        /// </summary>
        private bool IsIE
        {
            // Used together with IsMHTDocument so that MHT documents are shown in a frame only
            // when the browser is IE.
            get { return HttpContext.Current.Request.GetBrowserType() == BrowserType.IE; }
        }

        /// <summary>
        /// Builds all per-instance data up front: a unique _docGuid, the translated strings, the
        /// context-menu permission and menu dictionaries, the MHT configuration overrides and the
        /// status bar. Later lifecycle methods read this state rather than rebuild it, so the MHT
        /// overrides here must come before CreateChildControls checks DisplayNotes and
        /// EnableContextMenu.
        /// </summary>
        internal MarkupLanguageUtilityControl(ViewerModel<MarkupViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            // The key joins the document handle and a fresh GUID. For example, handle 42 gives
            // "eform_42_" followed by a new GUID, so two viewers of the same document in one
            // session get distinct session keys in StoreDataRequest.
            this._docGuid = "eform_" + _viewerModel.DataModel.Document.DocumentHandle.ToString() + '_' + Guid.NewGuid().ToString();
            this.Height = Unit.Percentage(100);
            this.Width = Unit.Percentage(100);

            this._translatedStrings = this.getMarkupTranslatedStrings();
            this._ctxMenuValues = this.GetContextMenuValues();
            this._webConfigBoolValues = new StringDictionary();
            this.BuildHtmlOnlyWebConfigValues(this._webConfigBoolValues);

            // This changes the shared configuration object, which CreateChildControls,
            // GetClientScriptVarsJson and the JSON blocks read later, so MHT documents end up with
            // no context menu and no notes.
            if (IsMHTDocument)
            {
                _viewerModel.Configuration.EnableContextMenu = ContextMenus.Disabled;
                _viewerModel.Configuration.DisplayNotes = false;
            }

            // Built once here. CreateStatusBar later sets its note count and places it, and it is
            // only called under the same DisplayStatusBar condition checked here.
            if (_viewerModel.Configuration.DisplayStatusBar)
            {
                bool bCollaboration = _viewerModel.DataModel.License.Collaboration;
                long cntDiscThreads = _viewerModel.DataModel.Collaboration.ThreadCount;

                // These properties do not need to be displayed for download and HTML viewer.
                _viewerModel.Configuration.StatusBarDisplayProperties.PageCountIndicatorEnabled = false;
                _viewerModel.Configuration.StatusBarDisplayProperties.RevisionInfoEnabled = false;

                StatusBarControl = new StatusBarCtrl(_viewerModel.DocumentRequest.RevisionId,
                                        _viewerModel.DataModel.Document.MaximumRevisionId,
                                        false,
                                        bCollaboration,
                                        cntDiscThreads,
                                        _viewerModel.DataModel.Note.CreateStaple,
                                        _viewerModel.Configuration.StatusBarDisplayProperties);
            }

            //Check if the eForm is refreshed
            if (_viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.tagWF_OPEN_WF_MODE_EFORM_VIEWER)
            {
                // Only the e-form workflow viewer context reads isPageRefresh; elsewhere the flag
                // keeps its default of false. Convert.ToBoolean accepts "true" or "False" in any
                // letter case, while other text such as "1" throws FormatException. The value is
                // passed on in the frame URL built by CreateiFrame.
                this._isPageRefresh = Context.Request.QueryString["isPageRefresh"] != null ? Convert.ToBoolean(Context.Request.QueryString["isPageRefresh"]) : false;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The condition reduces to: not an MHT document, or the browser is IE. For an MHT
            // document in another browser nothing below runs, so no script blocks, session request
            // or styles are added and base.OnPreRender is not called.
            if ((!this.IsMHTDocument || this.IsIE)
                || !this.IsMHTDocument)
            {
                // Everything, including base.OnPreRender, sits inside this try. If any step
                // throws, the remaining registrations, the session request and the styling are
                // skipped, and the exception is only written to the viewer error log.
                try
                {
                    Type markLangUtilType = typeof(MarkupLanguageUtilityControl);

                    // Register stringJson only once
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "stringsJson"))
                    {
                        string stringsJson = null;
                        stringsJson = GetJsonObject("languageStrings", this._translatedStrings);
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "stringsJson", stringsJson, true);
                    }
                    // Register dynVals only once
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "dynVals"))
                    {
                        StringDictionary dynamicValsJsonData = null;
                        // dynamicVals can include encodinginputid, which depends on encodingInput
                        // having been created in CreateChildControls.
                        dynamicValsJsonData = GetClientScriptVarsJson();
                        var dynamicValsJson = GetJsonObject("dynamicVals", dynamicValsJsonData);
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "dynVals", dynamicValsJson, true);
                    }
                    // Register contextMenuPermissions only once
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "contextMenuPermissions"))
                    {
                        string ctxMenuJson = null;
                        ctxMenuJson = GetContextMenuJson();
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "contextMenuPermissions", ctxMenuJson, true);
                    }
                    // Register webConfigValues only once
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "webConfigValues"))
                    {
                        string webConfigJson = null;
                        webConfigJson = this.GetWebConfigJson();
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "webConfigValues", webConfigJson, true);
                    }
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "WorkflowSystemTasks"))
                    {
                        // Serializes the workflow system tasks into a workflowSystemTasks object,
                        // using each element's Name and ID.
                        string workflowSystemTasksJson = MeldanixWebControl.Json.FromElementList("workflowSystemTasks", this._viewerModel.DataModel.Workflow.WorkflowSystemTasks, "Name", "ID");
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "WorkflowSystemTasks", workflowSystemTasksJson, true);
                    }
                    if (!Page.ClientScript.IsClientScriptBlockRegistered(markLangUtilType, "PrintFormattedSetting"))
                    {
                        // Emits a global assignment, didLoadFromPrintFormatted = true or false,
                        // according to LoadFromPrintFormatted.
                        string printFormattedSetting = "didLoadFromPrintFormatted = false;";
                        if (_viewerModel.Configuration.LoadFromPrintFormatted)
                        {
                            printFormattedSetting = "didLoadFromPrintFormatted = true;";
                        }
                        Page.ClientScript.RegisterClientScriptBlock(markLangUtilType, "PrintFormattedSetting", printFormattedSetting, true);
                    }
                    
                    
                    // The resource name is the namespace plus the script path, here
                    // "Meldanix.Controls.Web.GenericViewer.Scripts.MarkupLanguage.MarkupLanguageControlScript.js".
                    // It has to match an embedded resource name exactly.
                    Page.ClientScript.RegisterClientScriptResource(markLangUtilType, (markLangUtilType.Namespace + ".Scripts.MarkupLanguage.MarkupLanguageControlScript.js"));
                    // Runs on every PreRender that is not skipped, storing the GetHtmlData request
                    // under _docGuid.
                    this.StoreDataRequest();

                    // The relatively positioned div is the reference box for the absolutely
                    // positioned content panel. The 5px transparent border insets the content
                    // without drawing a visible line.
                    this.Style.Add(HtmlTextWriterStyle.Position, "relative");
                    this.Style.Add("min-height", "100%");
                    this.Style.Add(HtmlTextWriterStyle.Height, "100%");
                    this.Style.Add(HtmlTextWriterStyle.Width, "100%");
                    this.Style.Add(HtmlTextWriterStyle.BorderWidth, "5px");
                    this.Style.Add(HtmlTextWriterStyle.BorderStyle, "solid");
                    this.Style.Add(HtmlTextWriterStyle.BorderColor, "transparent");
                    // Marks the viewer as a labelled ARIA region; tabindex 0 puts it in the normal
                    // tab order.
                    this.Attributes.Add ("role", "region");
                    this.Attributes.Add ("aria-label", MeldanixWebControl.Localize ("STR_RC_PRIMARY_DOC_VIEWER", EscapeType.None));
                    this.Attributes.Add ("tabindex", "0");
                    base.OnPreRender(e);
                }
                catch (Exception exception)
                {
                    // Errors are logged and swallowed, so the page still renders, possibly without
                    // the viewer's scripts and session request.
                    Logging.ErrorViewerWriter.Write(exception);
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Builds the visible tree. For an MHT document outside IE it adds only the alert script.
        /// Otherwise it adds, in order, the optional note control, the layout table with the frame
        /// and optional status bar row, the optional context menu, the hidden AXControl frame and
        /// the optional encoding field.
        /// </summary>
        protected override void CreateChildControls()
        {
            long fileTypeId = _viewerModel.DataModel.Document.FileTypeId;
            // This checks FileTypeId, while AddSandboxAttribute checks DisplayTypeId against the
            // same two values. The loading cover is registered for QPDOC or EPLM file types even
            // when the MHT message replaces the frame.
            if (fileTypeId == (long)DisplayType.DISPLAY_TYPE_QPDOC
                || fileTypeId == (long)DisplayType.DISPLAY_TYPE_EPLM)
            {
                CreateFormLoadIndicatorScript();
            }

            if (this.IsMHTDocument && !this.IsIE)
            {
                // Create message
                LiteralControl mhtNotSupported = new LiteralControl(this.MHTFileNotSupported());
                // No frame, status bar or note control is created in this case, and OnPreRender
                // also skips its work, so the page shows only the localized alert.
                this.Controls.Add(mhtNotSupported);
            }
            else
            {
                Table tbl = new Table();
                tbl.Height = new Unit(100, UnitType.Percentage);
                tbl.Width = new Unit(100, UnitType.Percentage);
                tbl.CellPadding = 0;
                tbl.CellSpacing = 0;
                tbl.BorderWidth = 0;

                TableRow row1a = new TableRow();
                TableCell col1a = new TableCell();

                // The panel spans from the top of the viewer div down to 25px above its bottom.
                // The 25px is the 24px status bar row plus that row's 1px top border.
                Panel contentFramePanel = new Panel();
                contentFramePanel.ID = "contentFrame";
                contentFramePanel.Style.Add(System.Web.UI.HtmlTextWriterStyle.Position, "absolute");
                contentFramePanel.Style.Add("top", "0px");
                contentFramePanel.Style.Add("width", "100%");

                // bottom - height of statusbar in px.
                // _height - 100% for IE6.
                contentFramePanel.Style.Add("bottom", "25px");
                contentFramePanel.Style.Add("_height", "100%");
                // CreateiFrame also registers the __markupFrameUrl script variable, so building
                // the frame here has that side effect.
                contentFramePanel.Controls.Add(this.CreateiFrame());

                col1a.Controls.Add(contentFramePanel);
                row1a.Cells.Add(col1a);
                tbl.Rows.Add(row1a);

                // The row is 24px high and holds an empty cell. The status bar is added to
                // statusBarCell later: at once in the no-notes branch below, or when the note
                // control reports its data.
                if (this._viewerModel.Configuration.DisplayStatusBar)
                {
                    TableRow statusBarRow = new TableRow();
                    statusBarRow.Height = new Unit(24, UnitType.Pixel);
                    statusBarRow.Style.Add("border-top", "1px solid #ccc");
                    statusBarRow.Style.Add("background-color", "#fff");
                    statusBarCell = new TableCell();

                    statusBarRow.Cells.Add(statusBarCell);
                    tbl.Rows.Add(statusBarRow);
                }

                if (_viewerModel.Configuration.DisplayNotes)
                {
                    // The note control finds the iframe by the name "MarkupFrame" and uses page 0
                    // for the whole document.
                    NoteCtrl noteCtrl = new NoteCtrl();
                    noteCtrl.ID = "noteCtrl";
                    noteCtrl.Configuration.docID = _viewerModel.DataModel.Document.DocumentHandle;
                    noteCtrl.Configuration.pageID = 0;
                    noteCtrl.Configuration.revisionID = _viewerModel.DataModel.Document.RevisionId;
                    noteCtrl.Configuration.frameElement = "MarkupFrame";
                    noteCtrl.Configuration.enableStapling = _viewerModel.Configuration.EnableStapling;
                    noteCtrl.Configuration.IsPrintFormat = _viewerModel.Configuration.LoadFromPrintFormatted;

                    // QPDOC display types are flagged as e-forms and HWXML as XML documents.
                    // ReadOnlyNotes is copied only when it has a value, otherwise the note control
                    // keeps its own default.
                    if (_viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_QPDOC)
                    {
                        noteCtrl.Configuration.isEForm = true;
                    }
                    if (_viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_HWXML)
                    {
                        noteCtrl.Configuration.isXmlDocument = true;
                    }
                    if (_viewerModel.Configuration.ReadOnlyNotes.HasValue)
                    {
                        noteCtrl.Configuration.notesReadOnly = _viewerModel.Configuration.ReadOnlyNotes.Value;
                    }
                    noteCtrl.Configuration.virtualRoot = _viewerModel.Configuration.VirtualRoot;

                    // With notes shown, the status bar waits for this event, so its note count
                    // comes from the loaded notes instead of NumNotesOnDoc.
                    noteCtrl.OnNoteDataLoaded += noteCtrl_OnNoteDataLoaded;
                    this.Controls.Add(noteCtrl);
                }
                else
                {
                    if (_viewerModel.Configuration.DisplayStatusBar)
                    {
                        // Without a note control, the count comes from the document's
                        // NumNotesOnDoc. statusBarCell is non-null here because it was created
                        // above under the same DisplayStatusBar check.
                        this.statusBarCell.Controls.Add(this.CreateStatusBar(_viewerModel.DataModel.Document.NumNotesOnDoc));
                    }

                }

                //viewer main control
                this.Controls.Add(tbl);

                // MHT documents skip the context menu because the constructor set
                // EnableContextMenu to Disabled for them.
                if (this._viewerModel.Configuration.EnableContextMenu != ContextMenus.Disabled)
                {
                    this.Controls.Add(new ContextMenu.ContextMenu() { ID = "contextMenuControl" });
                }

                // A zero-size AXControl frame pointing at blank.aspx is added unless the viewer is
                // HTML-only.
                if (!_viewerModel.Configuration.HTMLOnlyViewer)
                {
                    LiteralControl axControlFrame = new LiteralControl("<iframe id='AXControl' src='" + this._viewerModel.Configuration.VirtualRoot + "/blank.aspx' style='position:absolute;width:0;height:0;'></iframe>");
                    this.Controls.Add(axControlFrame);
                }

                // The hidden field's ID is "encoding", the same name LocalEncoding reads from the
                // query string or form. Its value is getEncoding(), for example "0" when no
                // encoding is known.
                if (ViewerControlBase.TEXT_ENCODING_DISPLAYTYPES.Contains((Meldanix.DisplayType)this._viewerModel.DataModel.Document.DisplayTypeId))
                {
                    this.encodingInput = new HtmlInputHidden();
                    this.encodingInput.ID = "encoding";
                    this.encodingInput.Value = Convert.ToString(getEncoding());
                    this.Controls.Add(this.encodingInput);
                }
            }
            base.CreateChildControls();
        }

        /// <summary>
        /// Prefers the encoding in the request over the document's stored one. Example: encoding=5
        /// in the request gives 5 even if the document stores 7. With no request value, the
        /// document's 7 is used for encoding display types. With neither, the result is 0, and
        /// negative values are treated like 0.
        /// </summary>
        private long getEncoding()
        {
            long encoding = 0;
            if (this.LocalEncoding > 0)
            {
                encoding = this.LocalEncoding;
            }
            else if (_encoding > 0)
            {
                encoding = this._encoding;
            }
            return encoding;
        }

        /// <summary>
        /// The cast requires noteData to be a List&lt;NoteInstance&gt; at run time; its Count
        /// becomes the status bar's note count. When the status bar is off, statusBarCell is null
        /// and the notes are not used here.
        /// </summary>
        private void noteCtrl_OnNoteDataLoaded(IEnumerable<NoteInstance> noteData)
        {
            var notes = (List<NoteInstance>)noteData;
            if (this.statusBarCell != null)
            {
                this.statusBarCell.Controls.Add(this.CreateStatusBar(notes.Count));
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Emits height and width HTML attributes on the div, in addition to the CSS set in
            // OnPreRender.
            writer.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            base.AddAttributesToRender(writer);
        }

        protected override HtmlTextWriterTag TagKey
        {
            // Makes the outer element a div instead of the WebControl default span.
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// Collects the values for the dynamicVals client object. Every value is a string, with
        /// booleans written by Convert.ToString as "True" or "False". StringDictionary stores keys
        /// in lower case, so "contextMenuEnabled" is enumerated as "contextmenuenabled".
        /// </summary>
        private StringDictionary GetClientScriptVarsJson()
        {
            StringDictionary sd = new StringDictionary();
            sd.Add("filetype", Convert.ToString(this._viewerModel.DataModel.Document.FileTypeId));
            // HttpUtility.UrlEncode turns, for example, "/app/form proc" into
            // "%2fapp%2fform+proc".
            sd.Add("pathtoformproc", HttpUtility.UrlEncode(this._viewerModel.Configuration.PathToFormProc));
            sd.Add("fromworkflow", Convert.ToString(this._viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.tagWF_OPEN_WF_MODE_EFORM_VIEWER));
            sd.Add("fromindexing", Convert.ToString(this._viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.INDEXING_CONTEXT));
            // True when the viewer was opened from either the CreateFromScan or the ImportDocument
            // context.
            sd.Add("fromknowledgetransfer", Convert.ToString(this._viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.CreateFromScan ||
                this._viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.ImportDocument));
            sd.Add("contextMenuEnabled", Convert.ToString(this._viewerModel.Configuration.EnableContextMenu != ContextMenus.Disabled));
            sd.Add("usebuiltincontextmenu", Convert.ToString(this._viewerModel.Configuration.EnableContextMenu == ContextMenus.BuiltIn));
            // Cross references are on only when the configuration allows them and the document
            // type has them.
            sd.Add("enablecrossreferences",
                Convert.ToString(this._viewerModel.Configuration.EnableCrossReferences && this._viewerModel.DataModel.Document.DocTypeHasCrossReferences));
            // An unset ReadOnlyNotes counts as false.
            sd.Add("readonlynotes", Convert.ToString(this._viewerModel.Configuration.ReadOnlyNotes.GetValueOrDefault(false)));
            sd.Add("ischangeencodingenabled", Convert.ToString(ViewerControlBase.TEXT_ENCODING_DISPLAYTYPES.Contains((Meldanix.DisplayType)this._viewerModel.DataModel.Document.DisplayTypeId)));
            // ClientID is the rendered id of the hidden encoding field that the client script can
            // look up.
            if (this.encodingInput != null)
            {
                sd.Add("encodinginputid", this.encodingInput.ClientID);
            }
            return sd;
        }

        /// <summary>
        /// Returns context menu permissions in json format.
        /// </summary>
        /// <returns></returns>
        private string GetContextMenuJson()
        {
            // Wraps the permission dictionary built in the constructor in a ContextMenuPermissions
            // object.
            return GetJsonObject("ContextMenuPermissions", this._ctxMenuValues);
        }

        private string GetWebConfigJson()
        {
            // Wraps the menu settings filled by BuildHtmlOnlyWebConfigValues in a WebConfigValues
            // object.
            return GetJsonObject("WebConfigValues", this._webConfigBoolValues);
        }

        private string GetJsonObject(string objName, StringDictionary sd)
        {
            // Every dictionary-based client object goes through this one helper, so they share the
            // same JSON shape.
            return MeldanixWebControl.Json.FromDictionary(objName, sd);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Makes sure the child controls exist before rendering, in case nothing earlier in the
            // lifecycle created them.
            EnsureChildControls();
            base.RenderContents(writer);
        }

        private void StoreDataRequest()
        {
            // An empty key is rejected before anything is stored in session.
            if (string.IsNullOrEmpty(this._docGuid))
            {
                throw new InvalidOperationException("DocGuid is not set.");
            }

            // Builds the request for GenericViewer\GetHtmlData with the document's handle, types,
            // revision, context and settings, and stores it in session; nothing here sends it.
            Public.IRequest markupRequest = MeldanixWebControl.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetHtmlData");
            markupRequest.AddParameter("DocumentHandle", _viewerModel.DataModel.Document.DocumentHandle);
            markupRequest.AddParameter("FileTypeId", _viewerModel.DataModel.Document.FileTypeId);
            markupRequest.AddParameter("Context", Convert.ToInt64(_viewerModel.DocumentRequest.ContextLocation));
            markupRequest.AddParameter("RevisionId", _viewerModel.DataModel.Document.RevisionId);
            markupRequest.AddParameter("PathToFormProc", _viewerModel.Configuration.PathToFormProc);
            markupRequest.AddParameter("DocGuid", _docGuid);
            markupRequest.AddParameter("GetDataOnly", true); // Get document information only
            markupRequest.AddParameter("ReadOnly", _viewerModel.DocumentRequest.ReadOnly || _viewerModel.DataModel.DocumentLockStatus.IsAlreadyLocked); //Turn off saving capabilities by forcing a read only session
            markupRequest.AddParameter("VirtualRoot", this._viewerModel.Configuration.VirtualRoot);

            // Encoding is added only for text-encoding display types, using the same
            // request-then-document preference as the hidden field.
            if (ViewerControlBase.TEXT_ENCODING_DISPLAYTYPES.Contains((Meldanix.DisplayType)this._viewerModel.DataModel.Document.DisplayTypeId))
            {
                markupRequest.AddParameter("Encoding", this.getEncoding());
            }
            // HttpSessionState.Add overwrites an existing item with the same name, so a repeated
            // PreRender replaces the stored request. The frame URL passes this same key as
            // docGuid.
            this.Context.Session.Add(this._docGuid, markupRequest);
        }

        /// <summary>
        /// The iframe first loads blank.aspx and runs InitMarkupFrame() when loaded. The handler
        /// URL for the content is not set as src; it is sent to the page as the script variable
        /// __markupFrameUrl.
        /// </summary>
        private HtmlGenericControl CreateiFrame()
        {
            HtmlGenericControl iframe = new HtmlGenericControl("iframe");
            iframe.ID = "MarkupFrame";
            iframe.Attributes.Add("name", "MarkupFrame");
            iframe.Attributes.Add("title", "MarkupFrame");
            iframe.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#fff");
            iframe.Style.Add(HtmlTextWriterStyle.Height, "100%");
            iframe.Style.Add(HtmlTextWriterStyle.Width, "100%");
            iframe.Style.Add(HtmlTextWriterStyle.Position, "absolute");
            iframe.Style.Add(HtmlTextWriterStyle.Top, "0px");
            iframe.Style.Add(HtmlTextWriterStyle.Left, "0px");
            iframe.Style.Add(HtmlTextWriterStyle.BorderWidth, "0px");

            iframe.Attributes.Add("src", string.Format("{0}/blank.aspx", this._viewerModel.Configuration.VirtualRoot));
            iframe.Attributes.Add("onload", "InitMarkupFrame();");
            // With sandbox="allow-same-origin" and no other tokens, scripts, forms and popups
            // inside the frame are blocked while same-origin access stays allowed.
            if (this.AddSandboxAttribute)
            {
                iframe.Attributes.Add("sandbox", "allow-same-origin");
            }
            // Example: VirtualRoot "/app", MimeType "text/html", handle 42, file type 3 and no
            // refresh give
            // "/app/MarkupLanguageHandler.ashx?contentType=text/html&docId=42&fileTypeId=3&docGuid=eform_42_…&isPageRefresh=False";
            // the bool prints as "False".
            string markupFrameUrl = string.Format(
                "{0}/MarkupLanguageHandler.ashx?contentType={1}&docId={2}&fileTypeId={3}&docGuid={4}&isPageRefresh={5}",
                this._viewerModel.Configuration.VirtualRoot,
                this._viewerModel.DataModel.Document.MimeType,
                Convert.ToString(this._viewerModel.DataModel.Document.DocumentHandle),
                Convert.ToString(this._viewerModel.DataModel.Document.FileTypeId),
                this._docGuid,
                Convert.ToString(this._isPageRefresh));

            // The MIME types are compared ignoring case, so "Message/RFC822" also matches.
            if (string.Compare(this._viewerModel.DataModel.Document.MimeType, "message/rfc822", /* Ignore Case= */ true) == 0
                || string.Compare(this._viewerModel.DataModel.Document.MimeType, "multipart/related", /* Ignore Case */ true) == 0)
            {
                // Force IE to download/open the document as an MHT file by ensuring the query string contains
                // a fake URI that ends with .mht.  Without this, IE 7+ does not recognize the MHT data because
                // the MIME type returned is message/rfc822.  A GUID is placed in the query string so that IE
                // will not cache the page.
                markupFrameUrl = string.Format("{0}&unique={1}&f=temp.mht", markupFrameUrl, Guid.NewGuid().ToString());
            }

            // JavaScriptStringEncode escapes quotes and backslashes so the URL fits in the
            // double-quoted literal. Because the block is keyed by type and "MarkupFrameUrl", only
            // the first viewer on a page registers it.
            this.Page.ClientScript.RegisterClientScriptBlock(typeof(MarkupLanguageUtilityControl), "MarkupFrameUrl", string.Format("var __markupFrameUrl = \"{0}\";", HttpUtility.JavaScriptStringEncode(markupFrameUrl)), true);
            return iframe;
        }

        /// <summary>
        /// Adds a white "loadingState" cover with the localized e-form label to the page body and
        /// removes it on window load. The id check stops a second run from adding another cover,
        /// and string.Format needs the doubled braces to emit literal braces.
        /// </summary>
        private void CreateFormLoadIndicatorScript()
        {
            // The label is JavaScript-encoded because it is inserted inside single quotes in the
            // script below.
            string strEFormLoading = MeldanixWebControl.Localize("STR_RC_EFORM", EscapeType.JavaScriptEncode);

            string loadingIndicatorScript = string.Format(@"
                (function (strRcEForm){{

                if(!document.getElementById('eformLoadingCover'))
                {{
                    var eformLoadingCover = $OB(document.createElement('div'))
                                                .addClass('loadingState')
                                                .css('background-color', 'white')
                                                .attr('id', 'eformLoadingCover')
                                                .firstNode();

                    var icon = $OB(document.createElement('i')).firstNode();
                    var label = $OB(document.createElement('p')).text(strRcEForm).firstNode();

                    eformLoadingCover.appendChild(icon);
                    eformLoadingCover.appendChild(label);
                    document.body.appendChild(eformLoadingCover);

                    $OB(window).addEvent('load', removeLoadingIndicator);
                }}

                function removeLoadingIndicator()
                {{
                    var cover = document.getElementById('eformLoadingCover');
                    if (cover && cover.parentElement)
                    {{
                        cover.parentElement.removeChild(cover);
                    }}
                }}

                }})('{0}');
                ", strEFormLoading);
            this.Page.ClientScript.RegisterClientScriptBlock(typeof(MarkupLanguageUtilityControl), "MarkupLanguageEFormLoading", loadingIndicatorScript, true);
        }

        private Panel CreateStatusBar(long noteCount)
        {
            // Sets the note count on the single StatusBarControl built in the constructor and
            // wraps it in a panel with ID "statusbar".
            this.StatusBarControl.NoteCount = noteCount;
            Panel statusBarPanel = new Panel();
            statusBarPanel.ID = "statusbar";
            statusBarPanel.Controls.Add(this.StatusBarControl);
            return statusBarPanel;
        }

        /// <summary>
        /// Returns a script tag, not plain text, that shows the localized "not supported" message
        /// in an alert after window load. The message is JavaScript-encoded for the single-quoted
        /// literal.
        /// </summary>
        private string MHTFileNotSupported()
        {
            var mhtFileTypeNotSupportedMsg = MeldanixWebControl.Localize("STR_RC_MHT_FILETYPE_NOT_SUPPORTED", EscapeType.JavaScriptEncode);
            var mhtFileTypeNotSupportedMsgDisplayStr = string.Format(@"
                <script type='text/javascript'>
                    $OB(window).addEvent('load', mhtNotSupportedMessage);

                    function mhtNotSupportedMessage()
                    {{
                        $OB.notification.alert('{0}');
                    }}
                </script>
            ", mhtFileTypeNotSupportedMsg);

            return mhtFileTypeNotSupportedMsgDisplayStr;
        }

        /// <summary>
        /// True only when the user has print rights and the file type or display type is QPDOC or
        /// EPLM. A non-empty __EnableEFormStandardPrinting setting then inverts the result: "true"
        /// turns formatted printing off and "false" keeps it on. Any other text makes
        /// Convert.ToBoolean throw FormatException.
        /// </summary>
        private bool IsFormattedPrintingSupported()
        {
            bool isEnabled = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges,
                DocumentPrivilege.Print);

            isEnabled = isEnabled && ((_viewerModel.DataModel.Document.FileTypeId == (long)DisplayType.DISPLAY_TYPE_QPDOC)
                || (_viewerModel.DataModel.Document.FileTypeId == (long)DisplayType.DISPLAY_TYPE_EPLM)
                || (_viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_QPDOC)
                || (_viewerModel.DataModel.Document.DisplayTypeId == (long)DisplayType.DISPLAY_TYPE_EPLM));

            if (isEnabled && !string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__EnableEFormStandardPrinting"]))
            {
                isEnabled = !Convert.ToBoolean(WebConfigurationManager.AppSettings["__EnableEFormStandardPrinting"]);
            }
            return isEnabled;
        }

        /// <summary>
        /// Collects the localized strings for the languageStrings client object.
        /// STR_RC_XREFNOTCONFIGURED alone gets an extra argument, the document type's localized
        /// name.
        /// </summary>
        private StringDictionary getMarkupTranslatedStrings()
        {
            StringDictionary translatedStrings = new StringDictionary();
            AddTranslationToDict(translatedStrings, "STR_RC_NOTES");
            AddTranslationToDict(translatedStrings, "STR_RC_ADDNOTE");
            AddTranslationToDict(translatedStrings, "STR_RC_KEYWORDS");
            AddTranslationToDict(translatedStrings, "STR_RC_HISTORY");
            AddTranslationToDict(translatedStrings, "STR_RC_WORKFLOW");
            AddTranslationToDict(translatedStrings, "STR_RC_EXECUTEWORKFLOW");
            AddTranslationToDict(translatedStrings, "STR_RC_WORKFLOWSYSTEMTASKS");
            AddTranslationToDict(translatedStrings, "STR_RC_OPENWORKFLOW");
            AddTranslationToDict(translatedStrings, "STR_RC_WORKFLOWQUEUES");
            AddTranslationToDict(translatedStrings, "STR_RC_REINDEX");
            AddTranslationToDict(translatedStrings, "STR_RC_PRINT");
            AddTranslationToDict(translatedStrings, "STR_RC_DELETEDOCUMENT");
            AddTranslationToDict(translatedStrings, "STR_RC_GENERATE_PACKET");
            AddTranslationToDict(translatedStrings, "STR_RC_ERRORDISPLAYINGEFORM");
            AddTranslationToDict(translatedStrings, "STR_RC_WORKVIEW");
            AddTranslationToDict(translatedStrings, "STR_RC_CREATEOBJECT");
            AddTranslationToDict(translatedStrings, "STR_RC_EXECUTEFILTER");
            AddTranslationToDict(translatedStrings, "STR_RC_COLLABORATION");
            AddTranslationToDict(translatedStrings, "STR_RC_DISCUSSIONTHREADS");
            AddTranslationToDict(translatedStrings, "STR_RC_VIEWTHREADS");
            AddTranslationToDict(translatedStrings, "STR_RC_CREATENEWTHREAD");
            AddTranslationToDict(translatedStrings, "STR_RC_ADDTOWORKSPACE");
            AddTranslationToDict(translatedStrings, "STR_RC_KNOWLEDGETRANSFER");
            AddTranslationToDict(translatedStrings, "STR_RC_ADDTOREADINGGROUP");
            AddTranslationToDict(translatedStrings, "STR_RC_CROSSREFERENCES");
            AddTranslationToDict(translatedStrings, "STR_RC_ERRORCROSSREF");
            AddTranslationToDict(translatedStrings, "STR_RC_VIEWNOTES");
            AddTranslationToDict(translatedStrings, "STR_RC_XREFNOTCONFIGURED", _viewerModel.DataModel.Document.DocumentTypeLocalizedName);
            AddTranslationToDict(translatedStrings, "STR_RC_PROPERTIES");
            AddTranslationToDict(translatedStrings, "STR_RC_PREVIOUSDOCUMENT");
            AddTranslationToDict(translatedStrings, "STR_RC_NEXTDOCUMENT");
            AddTranslationToDict(translatedStrings, "STR_RC_DIGITALSIGNATURES");
            AddTranslationToDict(translatedStrings, "STR_RC_SIGNDOCUMENT");
            AddTranslationToDict(translatedStrings, "STR_RC_VERIFYDOCUMENT");
            AddTranslationToDict(translatedStrings, "STR_RC_VIEWSIGNATURES");
            AddTranslationToDict(translatedStrings, "STR_RC_PRINT_FORMATTED");            
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_ARABIC");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_CENTRAL_EUROPEAN");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_CHINESE_SIMPLIFIED_GB18030");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_CHINESE_TRADITIONAL_BIG5");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_CYRILLIC");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_GREEK");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_HEBREW");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_JAPANESE");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_KOREAN");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_THAI");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_TURKISH");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_UNICODE_UTF8");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_UNICODE_UTF16LE");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_UNICODE_UTF16BE");
            AddTranslationToDict(translatedStrings, "STR_RC_ENCODING_WESTERN_EUROPEAN");
            AddTranslationToDict(translatedStrings, "STR_RC_SAVE_ENCODING");
            AddTranslationToDict(translatedStrings, "STR_RC_REMOVEFROMENVELOPE");
            AddTranslationToDict(translatedStrings, "STR_RC_ERRORFORMREVISIONCOMMENT");

            return translatedStrings;
        }

        /// <summary>
        /// Builds a dictionary of context menu permission values along with the expected values to use on the client side.
        /// These values are 'true' and 'false' due to client side json is case senstive with 'True' and 'False'.
        /// </summary>
        /// <returns></returns>
        private StringDictionary GetContextMenuValues()
        {
            // Every value is a bool turned into text with ToString, giving "True" or "False".
            // StringDictionary stores keys in lower case, and its Add throws ArgumentException on
            // a repeated key, so each name here must be unique regardless of case.
            StringDictionary ctxMenuvalues = new StringDictionary();

            // Document Permissions
            ctxMenuvalues.Add("documenthistoryrights", _viewerModel.DataModel.UserAccessPermissions.DocumentHistory.ToString());
            // printrights and printformattedrights exclude each other. With print rights on an
            // e-form type (and the setting not disabling it), only printformattedrights is True;
            // on other types only printrights is True; without print rights both are False.
            ctxMenuvalues.Add("printrights",
                (!this.IsFormattedPrintingSupported() &&
                FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.Print)).ToString());
            ctxMenuvalues.Add("printformattedrights", (this.IsFormattedPrintingSupported()).ToString());
            ctxMenuvalues.Add("folderingRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());
            ctxMenuvalues.Add("overlay", _viewerModel.DataModel.Document.IsOverlayConfigured.ToString());
            // Either plain delete or delete-any-revisions privilege allows deletion.
            ctxMenuvalues.Add("deleterights",
                (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.Delete) ||
                FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.DeleteAnyRevisions)).ToString());
            ctxMenuvalues.Add("addnoterights", _viewerModel.DataModel.Note.HasNoteTypes.ToString());
            ctxMenuvalues.Add("readonly", _viewerModel.DataModel.Document.ReadOnly.ToString());
            ctxMenuvalues.Add("readonlyhtml", _viewerModel.DataModel.Document.ReadOnlyHTML.ToString());
            ctxMenuvalues.Add("islockgranted", _viewerModel.DataModel.DocumentLockStatus.IsLockGranted.ToString());
            ctxMenuvalues.Add("reindexrights",
                FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.ReIndex).ToString());
            ctxMenuvalues.Add("workflowrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.Workflow).ToString());
            ctxMenuvalues.Add("workflowrestrictedrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted).ToString());
            // Check-out rights are enough on their own; revision-comment rights count only when
            // the document has a stamped version.
            ctxMenuvalues.Add("hasRevisionRenditionRights", 
                (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.CheckOut)
                || (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.RevisionComment) && _viewerModel.DataModel.Document.HasStampedVersion)).ToString());
            ctxMenuvalues.Add("workviewrights", (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString());
            ctxMenuvalues.Add("fromWorkflow", (_viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.tagWF_OPEN_WF_MODE_EFORM_VIEWER).ToString());
            ctxMenuvalues.Add("isinworkflow", _viewerModel.DataModel.Workflow.IsInWorkflow.ToString());
            ctxMenuvalues.Add("discussionthreadrights", _viewerModel.DataModel.License.Collaboration.ToString());
            ctxMenuvalues.Add("adddoctoworkspacerights", _viewerModel.DataModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());
            ctxMenuvalues.Add("adddoctoreadinggrouprights", _viewerModel.DataModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());
            ctxMenuvalues.Add("viewkeywordsrights",
                FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.ViewDocumentKeywords).ToString());
            ctxMenuvalues.Add("propertiesrights", _viewerModel.DataModel.UserAccessPermissions.DocumentInformation.ToString());
            // Saving an encoding needs create rights and a document that is not read-only HTML.
            ctxMenuvalues.Add("saveencoding",
                (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges._Privileges, DocumentPrivilege.Create)
                && !_viewerModel.DataModel.Document.ReadOnlyHTML).ToString());

            // Certificate signatures are offered only in the HTML-only viewer with the matching
            // license.
            ctxMenuvalues.Add("SystemCertificateBasedUserSignatures", (_viewerModel.Configuration.HTMLOnlyViewer && _viewerModel.DataModel.License.CertificateBasedUserSignatures).ToString());
            ctxMenuvalues.Add("documentpacketsrights", this.HasDocumentPacketsRights(_viewerModel.DataModel.License, _viewerModel.DataModel.UserAccessPermissionsWithOverrides).ToString());

            // Example: an envelope owner with EnvelopeId -1 gets False, because the id must be
            // above -1. With id 0, either ownership or the EnvelopeRemove flag gives True.
            ctxMenuvalues.Add("removefromenvelope", ((_viewerModel.DataModel.Envelope.IsEnvelopeOwner || FlagUtility.IsFlagSet(_viewerModel.DataModel.Envelope.EnvelopePermissions, Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags.EnvelopeRemove)) && _viewerModel.DataModel.Envelope.EnvelopeId > -1).ToString());
            return ctxMenuvalues;
        }

        /// <summary>
        /// Returns script that attaches a SaveNotes function to the element with the configured
        /// ClientID. The function calls OBNoteControl.saveNotes() only when that object and method
        /// exist, so calling it before the note script loads does nothing.
        /// </summary>
        protected override string GetSaveNotesScript()
        {
            StringBuilder script = new StringBuilder(128);
            script.AppendFormat("document.getElementById(\"{0}\").SaveNotes = function(){1}", _viewerModel.Configuration.ClientID, Environment.NewLine);
            script.AppendLine("{");
            script.AppendLine("if (typeof(OBNoteControl) !== 'undefined' && typeof(OBNoteControl.saveNotes) === 'function')");
            script.AppendLine("{");
            script.AppendLine("OBNoteControl.saveNotes();");
            script.AppendLine("}");
            script.AppendLine("}");
            return script.ToString();
        }

        /// <summary>
        /// Adds Key with value to Web Config String Dictionary.
        /// </summary>
        /// <param name="webConfigValues"></param>
        private void BuildHtmlOnlyWebConfigValues(StringDictionary webConfigValues)
        {
            // Passes eight menu names, each with the string "true", to
            // AddWebConfigValueToDictionary; the dictionary then feeds the WebConfigValues client
            // object.
            AddWebConfigValueToDictionary(webConfigValues, "addNoteMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "documentPropertiesMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "fileMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "historyMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "keywordsMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "printMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "reindexMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "workflowMenu", "true");
        }
    }
}
