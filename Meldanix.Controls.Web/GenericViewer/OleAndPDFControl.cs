/*
 * Renders a document viewer as a div holding a layout table whose main content is one of three
 * things: an embedded OLE/Office object, a WOPI frame, or a PDF frame, chosen by the Format a
 * subclass sets. The constructor stores the viewer and data models and builds, once per instance,
 * the localized string set, the context-menu permission flags and the status bar.
 * CreateChildControls later registers scripts, copies out the localized labels, builds the content
 * literal for the format and assembles the notice, menu, open-in-Office, viewer and status bar
 * rows. Settings reach the browser as JSON script blocks, chiefly window.initializationParams, and
 * the document stream is stored in session state under a key that depends on the format. Several
 * steps in CreateChildControls rely on side effects of earlier ones, such as the WOPI read-only
 * flag being set before the notification markup is built.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using static Meldanix.Applications.Web.MeldanixWebControl;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Represents the base class to render the OLE Viewer in Unity Client applications.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:OleAndPdfControl runat=server></{0}:OleAndPdfControl>")]
    internal abstract class OleAndPDFControl : ViewerControlBase
    {
        /// <summary>The WebDataMenu control that displays mutli level context menus.</summary>
        private Infragistics.Web.UI.NavigationControls.WebDataMenu webMenu = null;

        /// <summary>The localized "loading" label.</summary>
        private string rcLoading = null;

        /// <summary>The localized "External OLE Document" label.</summary>
        private string rcExternalOleDocument = null;

        /// <summary>The localized "Revision Number" label.</summary>
        private string rcRevNum = null;

        /// <summary>The localized "of " label.</summary>
        private string rcOf = null;

        /// <summary>The localized "Word Document" label.</summary>
        private string rcWordDocument = null;

        /// <summary>The localized "Excel Document" label.</summary>
        private string rcExcelDocument = null;

        /// <summary>The localized "PowerPoint Document" label.</summary>
        private string rcPowerPointDocument = null;

        /// <summary>The session access token</summary>
        protected string sessionAccessToken = string.Empty;

        /// <summary>The document access token</summary>
        protected string documentAccessToken = string.Empty;

        /// <summary>The userID.</summary>
        protected string userID = string.Empty;

        /// <summary>The file type name.</summary>
        private string _fileTypeName = null;
        /// <summary>The URL for the file type icon.</summary>
        private string _documentIconUrl = null;
        /// <summary>The localized strings.</summary>
        private StringDictionary _localizedStrings = null;
        /// <summary>The query string to refresh the Office session.</summary>
        private string _officeQueryString = null;
        /// <summary>The query string to refresh the OLE session.</summary>
        private string _oleHandlerQueryString = null;
        /// <summary>The document stream.</summary>
        private StreamedFile _docStream = null;

        /// <summary>The context menu values.</summary>
        private StringDictionary _ctxMenuVals;

        /// <summary>
        /// True only when the configuration enables the context menu and the request context is not
        /// WorkView. It is decided once in the constructor, and CreateChildControls also requires a
        /// non-null webMenu and a left-to-right locale before it adds the menu row.
        /// </summary>
        private bool _contextMenuEnabled { get; set; }
        /// <summary>
        /// Set from the IsReadOnly value of the WOPI discovery response inside
        /// CreateOleContLiteral, so it stays false for PDF and OLE views. CreateChildControls reads
        /// it to add the office-notification--readonly class, which works only because
        /// CreateOleContLiteral runs earlier in that method.
        /// </summary>
        private bool wopiReadonly { get; set; }

        /// <summary>Gets or sets the file type name.</summary>
        /// <value>The file type name.</value>
        private string FileTypeName
        {
            // The constructor already assigns the data model's FileTypeName, so the FileTypeId
            // switch below runs only when that value was null.
            get
            {
                // Once a non-null name is computed or assigned it is kept, so later changes to the
                // rc labels are not reflected.
                if (_fileTypeName == null)
                {
                    // The cast accepts any integer, so an id with no matching FileTypes member
                    // reaches the default branch.
                    var fileTypeId = (FileTypes)_serviceModel.Document.FileTypeId;

                    switch (fileTypeId)
                    {
                        case FileTypes.WordDoc:
                            // rcWordDocument and its siblings are filled by GetStrings, so reading
                            // this getter before GetStrings would yield null. GetMessage, the only
                            // reader in this class, is called after GetStrings.
                            _fileTypeName = rcWordDocument;
                            break;
                        case FileTypes.Excel:
                            _fileTypeName = rcExcelDocument;
                            break;
                        case FileTypes.PowerPoint:
                            _fileTypeName = rcPowerPointDocument;
                            break;
                        default:
                            // Word2007 has no case here, unlike in DocumentIconUrl, so it falls
                            // through to the enum member name "Word2007". An id with no member
                            // yields its number as text, for example "42".
                            _fileTypeName = fileTypeId.ToString();
                            break;
                    }
                }
                return _fileTypeName;
            }
            set
            {
                _fileTypeName = value;
            }
        }

        /// <summary>Gets the URL to the file type icon.</summary>
        /// <value>The URL to the file type icon.</value>
        private string DocumentIconUrl
        {
            get
            {
                // Cached per instance after the first read. It needs Page, so it is only usable
                // during the page life cycle; CreateOleContLiteral reads it.
                if (_documentIconUrl == null)
                {
                    var fileTypeId = (FileTypes)_serviceModel.Document.FileTypeId;

                    switch (fileTypeId)
                    {
                        case FileTypes.WordDoc:
                        case FileTypes.Word2007:
                            // The resource name is built by inserting IconLocationPathSuffix right
                            // after "Images", so the suffix selects which embedded image set is
                            // used. Word and Word2007 share the Word icon.
                            _documentIconUrl = Page.ClientScript.GetWebResourceUrl(GetType(), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.Images{0}.Word.jpg", IconLocationPathSuffix));
                            break;
                        case FileTypes.Excel:
                            _documentIconUrl = Page.ClientScript.GetWebResourceUrl(GetType(), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.Images{0}.Excel.jpg", IconLocationPathSuffix));
                            break;
                        case FileTypes.PowerPoint:
                            _documentIconUrl = Page.ClientScript.GetWebResourceUrl(GetType(), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.Images{0}.PowerPoint.jpg", IconLocationPathSuffix));
                            break;
                        default:
                            // Every other file type, including any id with no enum member, gets
                            // the generic document image, which is a png rather than a jpg.
                            _documentIconUrl = Page.ClientScript.GetWebResourceUrl(GetType(), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.Images{0}.GenericDocument.png", IconLocationPathSuffix));
                            break;
                    }
                }
                return _documentIconUrl;
            }
        }

        /// <summary>
        /// Built once in the constructor by getOleAndPdfTranslatedStringsDictionary. GetStrings
        /// reads single labels from it, and RegisterClientScripts sends the whole dictionary to the
        /// client as languageStrings.
        /// </summary>
        private StringDictionary LocalizedStrings
        {
            get { return _localizedStrings; }
            set { _localizedStrings = value; }
        }

        /// <summary>Gets or sets the query string to refresh the Office session.</summary>
        /// <value>The query string to refresh the Office session.</value>
        protected string OfficeQueryString
        {
            get { return _officeQueryString; }
            set { _officeQueryString = value; }
        }

        /// <summary>Gets or sets the query string to refresh the OLE session.</summary>
        /// <value>The query string to refresh the OLE session.</value>
        protected string OleHandlerQueryString
        {
            get { return _oleHandlerQueryString; }
            set { _oleHandlerQueryString = value; }
        }

        /// <summary>Gets or sets the document stream.</summary>
        /// <value>The document stream.</value>
        protected Meldanix.Types.StreamedFile docStream
        {
            get { return _docStream; }
            set { _docStream = value; }
        }

        /// <summary>Gets a value indicating whether [request to open in office].</summary>
        /// <value><c>true</c> if [request to open in office]; otherwise, <c>false</c>.</value>
        protected bool RequestToOpenInOffice
        {
            // Re-read from the query string on every access. Convert.ToBoolean returns false when
            // the OpenInOBA parameter is missing and accepts "true" in any letter case, but a
            // value such as "1" or "yes" throws FormatException.
            get { return Convert.ToBoolean(HttpContext.Current.Request.QueryString.Get("OpenInOBA")); }
        }

        /// <summary>Gets or sets the display format.</summary>
        /// <value>The display format.</value>
        protected DisplayFormat Format { get; set; }

        /// <summary>
        /// Created in the constructor. CreateChildControls sets its NoteCount from the data model
        /// just before placing it in the status bar row.
        /// </summary>
        private StatusBarCtrl StatusBarControl { get; set; }

        /// <summary>Gets a value indicating whether this instance is an iOS device.</summary>
        /// <value><c>true</c> if this instance is iOS device; otherwise, <c>false</c>.</value>
        private bool IsIOSDevice
        {
            get
            {
                // Matches "ipad", "iphone" or "ipod" anywhere in the user agent, ignoring case. A
                // match switches both the outer container and the PDF frame to scrollable
                // overflow.
                return StringUtils.Contains(HttpContext.Current.Request.UserAgent, "ipad", StringComparison.OrdinalIgnoreCase) ||
                        StringUtils.Contains(HttpContext.Current.Request.UserAgent, "iphone", StringComparison.OrdinalIgnoreCase) ||
                        StringUtils.Contains(HttpContext.Current.Request.UserAgent, "ipod", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Backing stringly typed property to get to the OLE Viewer configuration settings for this viewer.
        /// </summary>
        private ViewerModel _viewerModel { get; set; }

        /// <summary>
        /// The DataModel for the Document/Note/etc. 
        /// </summary>
        private OlePDFWopiViewerDataModel _serviceModel { get; set; }

        /// <summary>
        /// Determines whether this instance is an ActiveX viewer.
        /// </summary>
        /// <value><c>true</c> if this instance is an ActiveX viewer; otherwise, <c>false</c>.</value>
        private bool? _isActiveX = null;
        /// <summary>
        /// Reads the session's WebClientType once per instance and caches the answer in _isActiveX.
        /// A missing session value converts to an empty string and so yields false; any casing of
        /// "activex" yields true.
        /// </summary>
        protected bool IsActiveX
        {
            get
            {
                if (!_isActiveX.HasValue)
                {
                    _isActiveX = StringUtils.EqualsIgnoreCultureIgnoreCase(Convert.ToString(this.Context.Session["WebClientType"]), "activex");
                }

                return _isActiveX.Value;
            }
        }

        /// <summary>
        /// Stylesheet link
        /// </summary>
        private static string _stylesheetLink = string.Empty;

        /// <summary>
        /// Builds the stylesheet link, preferring an OEM stylesheet when one is available.
        /// </summary>
        static OleAndPDFControl()
        {
            // Runs once per application domain, so every instance shares one link. An OEM
            // stylesheet returned by tryGetOEMCssFile takes precedence over the embedded one.
            string stylesheetUrl = MeldanixBasePage.tryGetOEMCssFile("OleAndPdfControl_17.css");
            if (StringUtils.IsNullOrEmpty(stylesheetUrl))
            {
                // A static constructor has no request page, so a throwaway Page is created only to
                // reach ClientScript.GetWebResourceUrl for the embedded stylesheet.
                System.Web.UI.Page resourcePage = new System.Web.UI.Page();
                stylesheetUrl = resourcePage.ClientScript.GetWebResourceUrl(typeof(OleAndPDFControl), "Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl_17.css");
            }
            // RegisterClientScripts later adds this link to each instance as a literal child.
            _stylesheetLink = string.Format("<link id='OleAndPdfControl' rel='stylesheet' href='{0}' />", stylesheetUrl);
        }

        /// <summary>
        /// OleAndPDFControl constructor.
        /// </summary>
        protected OleAndPDFControl(ViewerModel viewerModel, OlePDFWopiViewerDataModel serviceModel) : base(viewerModel, serviceModel)
        {
            // Both models are stored before the calls below because SetContextMenuValues reads
            // _viewerModel for the digital signatures flag.
            _viewerModel = viewerModel;
            _serviceModel = serviceModel;

            // This sets the flag on the configuration's StatusBarDisplayProperties, the same
            // object passed to CreateStatusBar a few lines below, so the status bar is always
            // built with the page count indicator off.
            _viewerModel.Configuration.StatusBarDisplayProperties.PageCountIndicatorEnabled = false;

            // WorkView contexts never get the context menu, whatever the configuration says.
            _contextMenuEnabled = _viewerModel.Configuration.EnableContextMenu == ContextMenus.Enabled
                    && _viewerModel.DocumentRequest.ContextLocation != Contexts.WorkView;

            // The document type's localized name is passed in because the cross-reference "not
            // configured" message is formatted with it.
            LocalizedStrings = getOleAndPdfTranslatedStringsDictionary(serviceModel.Document.DocumentTypeLocalizedName);
            // These permission flags are later passed to WebDataMenuControl.CreateWebMenu in
            // CreateChildControls.
            _ctxMenuVals = SetContextMenuValues(serviceModel, _viewerModel.DocumentRequest.ContextLocation);
            // Assigning the model's name here means the FileTypeId switch in the getter runs only
            // when the data model supplies null.
            FileTypeName = serviceModel.Document.FileTypeName;
            // CreateStatusBar may hide the collaboration indicator and turn off the staple drop
            // area on this same properties object before it constructs the control.
            StatusBarControl = CreateStatusBar(serviceModel, _viewerModel.Configuration.StatusBarDisplayProperties);
        }

        /// <summary>
        /// Raises the <see cref="Control.OnInit"/> event to initialize the control.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // A page may hold only one ScriptManager, so one is added only when GetCurrent finds
            // none. It is inserted at index 0 so that it comes before every other child of this
            // control.
            if (ScriptManager.GetCurrent(Page) == null)
                this.Controls.AddAt(0, new ScriptManager());
        }

        protected override void CreateChildControls()
        {
            // When the request asks to open in Office, connect tokens are fetched first so that
            // CreateOleContLiteral can pass them to the client as sessiontoken, documenttoken and
            // userid. Otherwise those stay empty strings.
            if (RequestToOpenInOffice)
            {
                GetAccessTokensForOBA(_serviceModel.Document.DocumentHandle, _serviceModel.Document.RevisionId, _serviceModel.Document.FileTypeId);
            }

            // RegisterClientScripts also adds the stylesheet literal as a child, so it comes
            // before the table added at the end.
            RegisterClientScripts();
            // GetStrings must run before the content literal is built, because GetMessage reads
            // FileTypeName, whose fallback uses the rc labels set here.
            GetStrings();

            // Work tab and work tab search contexts get no web menu. webMenu then stays null and
            // the menu row below is skipped.
            bool isContextWorkTab = _viewerModel.DocumentRequest.ContextLocation == Contexts.WorkTab || _viewerModel.DocumentRequest.ContextLocation == Contexts.WorkTabSearch;
            if (!isContextWorkTab)
            {
                // Format is passed on as two booleans, one for PDF and one for WOPI; OLE is the
                // case where both are false.
                webMenu = WebDataMenuControl.CreateWebMenu(Controls, _viewerModel, _serviceModel, _serviceModel.Workflow, _ctxMenuVals, Format == DisplayFormat.Pdf, Format == DisplayFormat.Wopi, true);
            }

            var contentWrapper = new HtmlGenericControl("div");
            contentWrapper.Attributes.Add("class", "js-olePdfIFrameWrapper");
            LiteralControl contLiteral = null;
            // OLE and WOPI share the same client container. Building it also makes the WOPI
            // discovery call that sets wopiReadonly, which the open-in-Office row reads further
            // down.
            if (Format == DisplayFormat.Ole || Format == DisplayFormat.Wopi)
            {
                contLiteral = CreateOleContLiteral();
                // The stream is stored in session under "streamid_" plus its Id, the same Id sent
                // to the client as StreamId in endframesrc. docStream must already be assigned for
                // these formats because its Id is read. Session.Add overwrites any earlier value
                // under the same key.
                Context.Session.Add("streamid_" + docStream.Id.ToString(), docStream);
            }
            else if (Format == DisplayFormat.Pdf)
            {
                contLiteral = CreatePdfLiteral();
                // For PDF the stream is keyed by document handle instead, the same docId placed in
                // the PdfHandler.ashx frame source. A second PDF view of the same document in one
                // session therefore overwrites the first entry.
                Context.Session.Add("pageStream_" + Convert.ToString(_serviceModel.Document.DocumentHandle), docStream);
            }
            // The wrapper is not placed in the table yet; it is nested into the viewer container
            // panel further down.
            contentWrapper.Controls.Add(contLiteral);

            // Rows are added in a fixed order: fallback notice, menu, open-in-Office notification,
            // viewer, and status bar. The presentation role marks the table as layout only.
            Table tab = new Table();
            tab.Attributes.Add("role", "presentation");
            tab.Width = Unit.Percentage(100.0);
            tab.CellPadding = 0;
            tab.CellSpacing = 0;

            //For Browser PDF fall back
            if (_viewerModel.Configuration.FallBackToBrowserPdfViewer)
            {
                // This highlighted notice row appears only when the configuration falls back to
                // the browser's PDF viewer. The localized notice text is inserted into the span as
                // it is.
                TableRow oleNoticeRow = new TableRow();
                oleNoticeRow.ID = "NoticeRow";
                oleNoticeRow.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#fffcc7");
                oleNoticeRow.Style.Add(HtmlTextWriterStyle.FontSize, "12px");
                oleNoticeRow.Style.Add(HtmlTextWriterStyle.Color, "#333");
                TableCell oleNoticeCell = new TableCell();
                oleNoticeCell.ID = "NoticeCell";
                // Add fall back notice
                oleNoticeCell.Controls.Add(new LiteralControl(string.Format(@"
                    <div style='padding: 5px 0 2px 7px'>
                        <span>{0}</span>
                    </div>", Localize("STR_RC_FALL_BACK_TO_BROWSER_PDF_VIEWER_NOTICE"))));

                oleNoticeRow.Cells.Add(oleNoticeCell);
                tab.Rows.Add(oleNoticeRow);
            }

            // Right-to-left locales never get this row, even when a menu was built and is enabled.
            if (webMenu != null && _contextMenuEnabled && !Locale.IsRTL)
            {
                TableRow menuRow = new TableRow();
                menuRow.Attributes.Add("class", "oleAndPdfControlMenu");
                menuRow.Style.Add(HtmlTextWriterStyle.Width, "100%");
                menuRow.ID = "MenuRow";
                TableCell menuCell = new TableCell();
                menuCell.Attributes.Add("class", "MenuRow_cell");
                menuCell.Controls.Add(webMenu);
                menuRow.Cells.Add(menuCell);
                tab.Rows.Add(menuRow);

                // The cover frames and text div are added only for Internet Explorer, and only
                // when showing a PDF or when Office documents are not opened in a separate window.
                // A missing openOfficeDocumentsInSeparateWindow setting converts to false, so the
                // frames are added in that case too.
                if (HttpContext.Current.Request.GetBrowserType() == BrowserType.IE &&
                    (Format == DisplayFormat.Pdf || !Convert.ToBoolean(WebConfigurationManager.AppSettings["openOfficeDocumentsInSeparateWindow"])))
                {
                    string virtualRoot = _viewerModel.Configuration.VirtualRoot;
                    // Both frames start hidden at height 0 and load blank.aspx from the virtual
                    // root. They differ only in id and z-index, 2000 versus 1. Like the text div,
                    // they go straight into Controls rather than the table, so they render before
                    // it.
                    LiteralControl firstCoverFrame = new LiteralControl("<iframe id='coverFrame' src='" + virtualRoot + "/blank.aspx' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:2000' scrolling='no'></iframe>");
                    LiteralControl secondCoverFrame = new LiteralControl("<iframe id='subCoverFrame' src='" + virtualRoot + "/blank.aspx' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:1' scrolling='no'></iframe>");
                    LiteralControl textDiv = new LiteralControl("<div id='menuTextDiv' class='igdm_MenuGroupVertical igdm_MenuItemVertical SubMenuItemStyle ProcessSubMenuItemStyle ChildProcessItem' style='position:absolute; border:none!important; visibility:hidden'></div>");
                    Controls.Add(firstCoverFrame);
                    Controls.Add(secondCoverFrame);
                    Controls.Add(textDiv);
                }
                // The AXControl frame is added unless the viewer is HTML-only, and only inside
                // this menu branch, so a view without a menu row never gets it.
                if (!_viewerModel.Configuration.HTMLOnlyViewer)
                {
                    LiteralControl mike = new LiteralControl("<iframe id='AXControl' src='" + _viewerModel.Configuration.VirtualRoot + "/blank.aspx' style='position:absolute;width:0;height:0;'></iframe>");
                    Controls.Add(mike);
                }
            }

            // The open-in-Office row is always built, but it starts with display:none.
            TableRow openInOfficeRow = new TableRow();
            openInOfficeRow.ID = "openInOfficeRow";
            openInOfficeRow.Style.Add("display", "none");
            TableCell openInOfficeCell = new TableCell();
            openInOfficeCell.ID = "openInOfficeCell";
            // The placeholders are filled as follows: {0} is the info icon URL, {1} the read-only
            // viewer text, {2} the button label, and {3} the readonly modifier class when
            // wopiReadonly is set, or empty otherwise.
            openInOfficeCell.Controls.Add(new LiteralControl(string.Format(@"
                                <div class='office-notification {3}'>
                                    <span>
                                        <img src='{0}'/>
                                        <span id='openInOfficeMsg'>{1}</span>
                                    </span>
                                    <button type='button' class='office-notification__openDoc btn btn-success'>{2}</button>
                                <div>",
                                    Page.ClientScript.GetWebResourceUrl(GetType(), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.Images{0}.Info_16x16.png", IconLocationPathSuffix)),
                                    Localize("STR_RC_READ_ONLY_VIEWER"),
                                    Localize("STR_RC_VIEW_IN_NATIVE_APP"),
                                    wopiReadonly ? "office-notification--readonly" : string.Empty
                                )));

            openInOfficeRow.Cells.Add(openInOfficeCell);
            tab.Rows.Add(openInOfficeRow);

            TableRow viewerRow = new TableRow();
            viewerRow.ID = "ViewerRow";
            TableCell viewerCell = new TableCell();
            viewerCell.ID = "ViewerCell";
            // The content wrapper and, when notes are shown, the note viewer markup share one
            // container panel inside the viewer cell.
            Panel viewerContainerPanel = ViewerContainerPanel();
            viewerContainerPanel.Controls.Add(contentWrapper);

            if (_viewerModel.Configuration.DisplayNotes)
            {
                viewerContainerPanel.Controls.Add(CreateNoteViewerContainerLiteral());
            }

            viewerCell.Controls.Add(viewerContainerPanel);
            viewerRow.Cells.Add(viewerCell);
            viewerRow.Style.Add("position", "relative");
            tab.Rows.Add(viewerRow);

            TableRow statBarRow = new TableRow();
            statBarRow.ID = "StatusBarRow";
            statBarRow.Attributes.Add("class", "statusBarRow");
            statBarRow.Width = Unit.Percentage(100.0);
            statBarRow.Style.Add("overflow", "hidden");
            TableCell statBarCell = new TableCell();
            statBarCell.ID = "StatusBarCell";
            // The note count is copied at this point, so it reflects the data model as loaded for
            // this request.
            StatusBarControl.NoteCount = _serviceModel.Document.NoteCount;
            statBarCell.Controls.Add(StatusBarControl);
            statBarRow.Cells.Add(statBarCell);
            tab.Rows.Add(statBarRow);

            // The table is added last, after the ScriptManager, the stylesheet literal and any
            // cover frames. base.CreateChildControls runs only after all of these children exist.
            Controls.Add(tab);
            base.CreateChildControls();
        }
        /// <summary>
        /// Adds a document locked message if document is locked for review.
        /// </summary>
        protected override void AddDocumentLockedMessage()
        {
            // The locked message is shown only for PDF and WOPI views, and only when the request
            // is not an open-in-Office request.
            if (Format != OleAndPDFControl.DisplayFormat.Ole && RequestToOpenInOffice == false)
            {
                base.AddDocumentLockedMessage();
            }
        }

        /// <summary>
        /// Add custom css styles to the html tag.
        /// </summary>
        /// <param name="writer">Writes HTML Text to be render by the HtmlTextWriter object.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The fixed id and js- class are written on the outer div that TagKey selects.
            writer.AddAttribute("id", "OleAndPdfContainer");
            writer.AddAttribute("class", "js-OleAndPdfContainer");
            if (IsIOSDevice)
            {
                // iOS devices get scrollable overflow on the outer div, matching the scroll
                // overflow given to the PDF frame.
                writer.AddStyleAttribute("overflow", "scroll");
            }

            base.AddAttributesToRender(writer);
        }

        /// <summary>
        ///  Gets the tag key, rendered as a div tag.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        private void GetStrings()
        {
            // StringDictionary stores keys in lower case and looks them up case-insensitively, so
            // "str_rc_loading" finds the "STR_RC_LOADING" entry. A key that is not present returns
            // null rather than throwing.
            rcLoading = LocalizedStrings["str_rc_loading"];
            rcExternalOleDocument = LocalizedStrings["str_rc_loading_ole_document"];
            rcRevNum = LocalizedStrings["str_rc_revisionnumber"];
            rcOf = LocalizedStrings["str_rc_of"];
            rcWordDocument = LocalizedStrings["str_rc_word_document"];
            rcExcelDocument = LocalizedStrings["str_rc_excel_document"];
            rcPowerPointDocument = LocalizedStrings["str_rc_powerpoint_document"];
        }

        private void RegisterClientScripts()
        {
            Type type = typeof(OleAndPDFControl);

            // The guard skips building the JSON when a block with this type and key is already on
            // the page. ClientScriptManager would also ignore a second block with the same type
            // and key.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(type, "DynamicScriptVals"))
            {
                string dynamicScriptVals = GetClientSideDynamicValuesJSON();
                Page.ClientScript.RegisterClientScriptBlock(type, "DynamicScriptVals", dynamicScriptVals, true);
            }

            if (!Page.ClientScript.IsClientScriptBlockRegistered(type, "languageStrings"))
            {
                string languageStrings = Json.FromDictionary("languageStrings", LocalizedStrings);
                Page.ClientScript.RegisterClientScriptBlock(type, "languageStrings", languageStrings, true);
            }

            if (!Page.ClientScript.IsClientScriptBlockRegistered(type, "WorkflowSystemTasks"))
            {
                // Workflow system tasks are serialized using their Name and ID members. This reads
                // _serviceModel.Workflow, so the data model must carry a workflow object.
                string workflowSystemTasks = Json.FromElementList("workflowSystemTasks", _serviceModel.Workflow.WorkflowSystemTasks, "Name", "ID");
                Page.ClientScript.RegisterClientScriptBlock(type, "WorkflowSystemTasks", workflowSystemTasks, true);
            }

            // The main control script and the menu event script load for every format; the WOPI
            // script below is added only for the WOPI format.
            Page.ClientScript.RegisterClientScriptResource(typeof(OleAndPDFControl), "Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl.js");
            embeddedResourceManager.Scripts.Include<OleAndPDFControl>(type.Namespace + ".Scripts.WebMenuEvents.js");


            embeddedResourceManager.Styles.Include<OleAndPDFControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl_17.css");

            if (Format == DisplayFormat.Wopi)//Add wopi script for office online.
            {
                embeddedResourceManager.Scripts.Include<OleAndPDFControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.WOPIViewer.js");
            }

            // Note viewer scripts and styles load only when notes are shown, which matches the
            // note container markup added in CreateChildControls.
            if (_viewerModel.Configuration.DisplayNotes)
            {
                Meldanix.Applications.Web.EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.FilterBox.js");
                Page.ClientScript.RegisterClientScriptResource(typeof(OleAndPDFControl), "Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.NoteViewerControl.js");
                embeddedResourceManager.Styles.Include<OleAndPDFControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.NoteViewerControl.css");
            }

            // Mustache is added through the same embedded resource manager as the scripts and
            // styles above.
            WebControlsScripts.AddMustache(embeddedResourceManager);

            // The stylesheet link built once in the static constructor is added as a literal child
            // of this instance.
            this.Controls.Add(new LiteralControl(_stylesheetLink));
            Meldanix.Applications.Web.EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.FlexResize.js");
        }

        private string GetClientSideDynamicValuesJSON()
        {
            // ReadOnlyNotes is nullable, and a null value is sent as "False". Convert.ToString of
            // a bool gives "True" or "False".
            StringDictionary dynamicVals = new StringDictionary() {
                    {"readonlynotes", Convert.ToString(_viewerModel.Configuration.ReadOnlyNotes.GetValueOrDefault(false)) }
                };

            return Json.FromDictionary("DynamicScriptVals", dynamicVals);
        }

        /// <summary>
        /// Creates the ole cont literal.
        /// </summary>
        /// <returns>A Literal control that will execute the specialized client logic of rendering the OLE object.</returns>
        private LiteralControl CreateOleContLiteral()
        {
            LiteralControl litOleCont = new LiteralControl();
            // The cache id built from document handle, revision and file type is exchanged through
            // SecurityTokenMap for uniqueKey. The client receives that key in endframesrc rather
            // than the cache id itself.
            CacheIdHandler cacheIdHandler = new CacheIdHandler();

            cacheIdHandler.DocumentId = _serviceModel.Document.DocumentHandle;
            cacheIdHandler.RevisionId = _serviceModel.Document.RevisionId;
            cacheIdHandler.FileTypeId = _serviceModel.Document.FileTypeId;
            string uniqueKey = SecurityTokenMap.CreateToken(cacheIdHandler.GetCacheId(false));

            if (Locale.AsciiCharactersOnly())
            {
                // The document name is stored in session under uniqueKey plus "_name" only when
                // Locale.AsciiCharactersOnly() returns true.
                this.Context.Session[uniqueKey + "_name"] = _serviceModel.Document.DocumentName;
            }

            // Every value is a string. Dictionary.Add throws on a repeated key, so each key added
            // here and in the WOPI block must be distinct.
            Dictionary<string, string> initializationValues = new Dictionary<string, string>();
            initializationValues.Add("sessionid", Convert.ToString(HttpContext.Current.Session["sessionID"]));
            initializationValues.Add("docid", _serviceModel.Document.DocumentHandle.ToString());
            initializationValues.Add("revisionid", _serviceModel.Document.RevisionId.ToString());
            initializationValues.Add("filetypeid", _serviceModel.Document.FileTypeId.ToString());
            initializationValues.Add("serviceurl", _viewerModel.Configuration.VirtualRoot + "/Service.asmx");
            initializationValues.Add("datasource", Convert.ToString(HttpContext.Current.Session["datasource"]));
            initializationValues.Add("officequerystring", OfficeQueryString);
            initializationValues.Add("appserverurl", ServiceClientConfiguration.Instance.Url);
            // The frame address is split into three parts. startframesrc ends with the handler's
            // query string, while endframesrc and fileextensionsrc begin with '&' so they can be
            // appended to it. With StreamId 7, for example, the middle part reads
            // "&uniqueKey=<key>&MimeType=<type>&StreamId=7".
            initializationValues.Add("startframesrc", _viewerModel.Configuration.VirtualRoot + "/OleHandler.ashx?" + OleHandlerQueryString);
            initializationValues.Add("endframesrc", "&uniqueKey=" + uniqueKey + "&MimeType=" + _serviceModel.Document.MimeType + "&StreamId=" + docStream.Id);
            initializationValues.Add("fileextensionsrc", "&FileExtension=" + _serviceModel.Document.FileExtension);
            // loadingmessage is HTML with <br/> breaks and a link that calls the reloadDocument
            // function registered below.
            initializationValues.Add("loadingmessage", GetMessage());
            initializationValues.Add("iconsrc", DocumentIconUrl);
            initializationValues.Add("apploadbalancingcookie", _viewerModel.Configuration.AppLoadBalancingCookie);
            initializationValues.Add("aspnetsessionid", HttpContext.Current.Session.SessionID);
            // IsActiveX reads session state on its first access, which may be this one.
            initializationValues.Add("isactivex", Convert.ToString(IsActiveX));
            initializationValues.Add("autodisplaynotepanelpdfoffice", WebConfig.Instance.AutoDisplayNotePanelPdfOffice.ToString());
            // These three values are empty strings unless GetAccessTokensForOBA ran and succeeded
            // earlier in CreateChildControls.
            initializationValues.Add("sessiontoken", sessionAccessToken);
            initializationValues.Add("documenttoken", documentAccessToken);
            initializationValues.Add("userid", userID);
            // The client receives "True" only for the WOPI format; OLE sends "False".
            initializationValues.Add("usewopi", Convert.ToString(Format == DisplayFormat.Wopi));

            //Wopi Things.
            if (Format == DisplayFormat.Wopi)
            {
                // These entries are added only for WOPI. They pass revision, save and comment
                // settings and the create privilege as "True"/"False" strings.
                initializationValues.Add("revisable", _serviceModel.Document.Revisable.ToString());
                initializationValues.Add("docCreate", _serviceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentCreate).ToString());
                initializationValues.Add("saveChangeModify", _serviceModel.Document.SaveChangeModify.ToString());
                initializationValues.Add("assumeRevision", _serviceModel.Document.AssumeRevision.ToString());
                initializationValues.Add("forceComment", _serviceModel.Document.ForceComments.ToString());
                initializationValues.Add("allowComments", _serviceModel.Document.AllowComments.ToString());
                initializationValues.Add("documentTypeID", _serviceModel.Document.DocTypeId.ToString());
                // DocumentName must be non-null here because ToString is called on it.
                initializationValues.Add("documentName", _serviceModel.Document.DocumentName.ToString());
                initializationValues.Add("isRtl", Locale.IsRTL.ToString());

                //Discovery request for the FWOPI action.
                IRequest wopiDiscoveryRequest = Soa.CreateRequest("Meldanix\\Wopi", @"Discovery\GetUrl");
                wopiDiscoveryRequest.AddParameter("docID", _serviceModel.Document.DocumentHandle);
                wopiDiscoveryRequest.AddParameter("revisionID", _serviceModel.Document.RevisionId);
                wopiDiscoveryRequest.AddParameter("renditionID", _serviceModel.Document.FileTypeId);

                //Response from the request
                Response wopiDiscoveryResponse = Soa.ExecuteRequest(wopiDiscoveryRequest) as Response;

                // A null WopiUri becomes an empty string, and a null IsReadOnly becomes false.
                var wopiURI = Convert.ToString(wopiDiscoveryResponse.Parameters.Values["WopiUri"]);
                wopiReadonly = Convert.ToBoolean(wopiDiscoveryResponse.Parameters.Values["IsReadOnly"]);
                initializationValues.Add("wopiuri", wopiURI);
                // When these app settings are missing, literal defaults are used: no separate
                // window, auto refresh after edit disabled, and 2 refresh attempts.
                initializationValues.Add("openwopiinseparatewindow", WebConfigurationManager.AppSettings["openWopiDocumentsInSeparateWindow"] ?? "false");
                initializationValues.Add("disableautorefreshafteredit", WebConfigurationManager.AppSettings["disableWopiAutoRefreshAfterEdit"] ?? "true");
                initializationValues.Add("wopirefreshattemptsforrevisionedits", WebConfigurationManager.AppSettings["wopiRefreshAttemptsAfterEdit"] ?? "2");
                initializationValues.Add("wopiseparatewindowmessage", GetWopiSeparateWindowMessage());
            }

            Meldanix.Applications.Web.EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.MeldanixInterop.js");

            // The values are serialized into window.initializationParams. CreatePdfLiteral
            // registers under the same type and key, and only one of the two runs for a given
            // Format.
            Page.ClientScript.RegisterClientScriptBlock(typeof(OleAndPDFControl), "initializationParams", string.Format("window.initializationParams = {0};", Json.SerializeObject(initializationValues)), true);

            // The doubled braces are escapes for string.Format, which still processes them even
            // with no arguments, so the emitted function has single braces. Calling it returns
            // $OB.deferredNavigate for the current page address.
            Page.ClientScript.RegisterClientScriptBlock(typeof(OleAndPDFControl), "reloadDocument",
                string.Format(@"
                    function reloadDocument()
                    {{
                        return $OB.deferredNavigate(document.location.href);
                    }}
            "), true);

            // The static container markup is loaded from an embedded HTML resource.
            litOleCont = new LiteralControl
            {
                Text = ResourceManager.GetHTMLResource("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl.html")
            };

            return litOleCont;
        }

        /// <summary>
        /// Creates the pdf literal control.
        /// </summary>
        /// <returns>A LiteralControl that will render the pdf document in the presentation layer.</returns>
        private LiteralControl CreatePdfLiteral()
        {
            // As in the OLE path, the document name is stored in session, here under the fixed key
            // pdfDocName, and only when Locale.AsciiCharactersOnly() is true.
            if (Locale.AsciiCharactersOnly())
            {
                this.Context.Session["pdfDocName"] = _serviceModel.Document.DocumentName;
            }

            // A new Guid on every render makes each frame address different, and the context is
            // written as its numeric value. For example, root "/app", handle 15, file type 2,
            // revision 3 and context 4 give "/app/PdfHandler.ashx?docId=15&guid=<new
            // guid>&fileTypeId=2&revisionId=3&context=4".
            string frameSrc = string.Format("{0}/PdfHandler.ashx?docId={1}&guid={2}&fileTypeId={3}&revisionId={4}&context={5}",
                _viewerModel.Configuration.VirtualRoot,
                _serviceModel.Document.DocumentHandle,
                Guid.NewGuid().ToString(),
                _serviceModel.Document.FileTypeId,
                _serviceModel.Document.RevisionId,
                (long)_viewerModel.DocumentRequest.ContextLocation);

            Dictionary<string, string> initializationValues = new Dictionary<string, string>();
            initializationValues.Add("frameSrc", frameSrc);
            // true.ToString() yields "True", the same form as the other boolean strings sent to
            // the client.
            initializationValues.Add("ispdf", true.ToString());
            initializationValues.Add("autodisplaynotepanelpdfoffice", WebConfig.Instance.AutoDisplayNotePanelPdfOffice.ToString());

            Page.ClientScript.RegisterClientScriptBlock(typeof(OleAndPDFControl), "initializationParams", string.Format("window.initializationParams = {0};", Json.SerializeObject(initializationValues)), true);
            // Overflow is hidden by default and scroll on iOS devices.
            string defaultOverflow = "hidden";
            if (IsIOSDevice)
            {
                defaultOverflow = "scroll";
            }

            //Create an Document display container frame properties
            string frameSource = string.Format("{0}/blank.aspx", _viewerModel.Configuration.VirtualRoot);
            // The frame first loads blank.aspx; the PdfHandler address travels separately as
            // frameSrc in initializationParams. tabindex -1 keeps the frame out of the keyboard
            // tab order.
            string frameHtml = string.Format(@"<iframe style='margin:0px; padding:0px; border:0px; overflow:{0};z-index:0' tabindex='-1' id='pdfViewerContainer' class='js-pdfViewerContainer pdfViewerContainer' src='{1}'></iframe>",
                defaultOverflow,
                frameSource);

            return new LiteralControl(frameHtml);
        }

        /// <summary>
        /// Create an HtmlDiv tag to be the container for the viewer.
        /// </summary>
        /// <returns>An HtmlDiv object with specialized rendering logic.</returns>
        private Panel ViewerContainerPanel()
        {
            Panel viewerContainerPanel = new Panel();
            // The panel renders as a div carrying both the js- class and a styling class.
            viewerContainerPanel.CssClass = "js-viewerContainerPanel viewerContainerPanel";

            return viewerContainerPanel;
        }

        /// <summary>
        /// Create and return a LiteralControl for the NoteViewer.
        /// </summary>
        /// <returns>A LiteralControl that displays the NoteViewer'</returns>
        private LiteralControl CreateNoteViewerContainerLiteral()
        {
            // The note viewer markup comes from an embedded HTML resource, and CreateChildControls
            // adds it only when notes are displayed.
            LiteralControl noteViewerLoader = new LiteralControl
            {
                Text = ResourceManager.GetHTMLResource("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.NoteViewerControl.html")
            };

            return noteViewerLoader;
        }

        /// <summary>Gets the text to display while the Ole object is being loaded.</summary>
        /// <returns>The message to display while the OLE control is being loaded.</returns>
        private string GetMessage()
        {
            // AppendLine adds Environment.NewLine, which is "\r\n" on Windows where System.Web
            // runs, and the final Replace turns each one into "<br/>". The result is the loading
            // text, the link, the file type name, then the parenthesized OLE loading text,
            // separated by three breaks. There is no trailing break because AppendFormat adds
            // none.
            StringBuilder oleControlMessage = new StringBuilder(256);
            oleControlMessage.AppendLine(Localize("STR_RC_LOADING"));

            string downloadOleDocumentTooltip = Localize("STR_RC_CLICK_DOWNLOAD_LINK");
            // The document name is HTML-encoded before insertion. Clicking the link calls
            // reloadDocument and returns false to cancel the link's own navigation.
            oleControlMessage.AppendLine("<a href='#' onclick='reloadDocument(); return false;' title='" + downloadOleDocumentTooltip + "'>" + HttpUtility.HtmlEncode(_serviceModel.Document.DocumentName) + "</a>");
            oleControlMessage.AppendLine(FileTypeName);
            oleControlMessage.AppendFormat("({0})", Localize("STR_RC_LOADING_OLE_DOCUMENT"));

            return oleControlMessage.Replace("\r\n", "<br/>").ToString();
        }

        /// <summary>Gets the message to show if the user is working with a wopi document in a separate window</summary>
        /// <returns>The localized message to display while doing work in a separate window.</returns>
        private string GetWopiSeparateWindowMessage()
        {
            return Localize("STR_RC_WOPI_SEPARATE_WINDOW");
        }

        /// <summary>
        /// Creates a localized StringDictionary for the OleAndPdfControl
        /// </summary>
        /// <returns>
        /// Localized StringDictionary for the OleAndPdfControl
        /// </returns>
        protected static StringDictionary getOleAndPdfTranslatedStringsDictionary(string documentTypeName)
        {
            // Uses the shared LocalizeStrings instance. Nearly all labels are localized with
            // EscapeType.None, and only STR_RC_XREFNOTCONFIGURED receives the document type name
            // as a format argument.
            MeldanixWebUtility.LocalizeStrings localizationHandler = MeldanixWebUtility.LocalizeStrings.Instance;

            // A collection initializer calls Add for each entry. StringDictionary throws
            // ArgumentException on a repeated key, and keys differing only in letter case count as
            // repeats.
            return new StringDictionary()
            {
                {"STR_RC_KEYWORDS",                     localizationHandler.Localize("STR_RC_KEYWORDS", EscapeType.None)},
                {"STR_RC_HISTORY",                      localizationHandler.Localize("STR_RC_HISTORY", EscapeType.None)},
                {"STR_RC_REINDEX",                      localizationHandler.Localize("STR_RC_REINDEX", EscapeType.None)},
                {"STR_RC_PROPERTIES",                   localizationHandler.Localize("STR_RC_PROPERTIES", EscapeType.None)},
                {"STR_RC_CROSSREFERENCES",              localizationHandler.Localize("STR_RC_CROSSREFERENCES", EscapeType.None)},
                {"STR_RC_XREFNOTCONFIGURED",            localizationHandler.Localize("STR_RC_XREFNOTCONFIGURED", EscapeType.None, documentTypeName)},
                {"STR_RC_NOTES",                        localizationHandler.Localize("STR_RC_NOTES", EscapeType.None)},
                {"STR_RC_REVISIONRENDITION",            localizationHandler.Localize("STR_RC_REVISIONRENDITION", EscapeType.None)},
                {"STR_RC_PRINT",                        localizationHandler.Localize("STR_RC_PRINT", EscapeType.None)},
                {"STR_RC_FILE" ,                        localizationHandler.Localize("STR_RC_FILE", EscapeType.None)},
                {"STR_RC_MAILRECIPIENT",                localizationHandler.Localize("STR_RC_MAILRECIPIENT", EscapeType.None)},
                {"STR_RC_MAILRECIPIENT_ASATTACHMENT",   localizationHandler.Localize("STR_RC_MAILRECIPIENT_ASATTACHMENT", EscapeType.None)},
                {"STR_RC_SHOW_FOLDER_LOCATIONS",        localizationHandler.Localize("STR_RC_SHOW_FOLDER_LOCATIONS", EscapeType.None)},
                {"STR_RC_EXECUTEFILTER",                localizationHandler.Localize("STR_RC_EXECUTEFILTER", EscapeType.None)},
                {"STR_RC_CREATEOBJECT",                 localizationHandler.Localize("STR_RC_CREATEOBJECT", EscapeType.None)},
                {"STR_RC_EXECUTEWORKFLOW",              localizationHandler.Localize("STR_RC_EXECUTEWORKFLOW", EscapeType.None)},
                {"STR_RC_OPENWORKFLOW",                 localizationHandler.Localize("STR_RC_OPENWORKFLOW", EscapeType.None)},
                {"STR_RC_WORKFLOWQUEUES",               localizationHandler.Localize("STR_RC_WORKFLOWQUEUES", EscapeType.None)},
                {"STR_RC_PREVIOUSDOCUMENT",             localizationHandler.Localize("STR_RC_PREVIOUSDOCUMENT", EscapeType.None)},
                {"STR_RC_NEXTDOCUMENT",                 localizationHandler.Localize("STR_RC_NEXTDOCUMENT", EscapeType.None)},
                {"STR_RC_VIEW_IN_NATIVE_APP",           localizationHandler.Localize("STR_RC_VIEW_IN_NATIVE_APP", EscapeType.None)},
                {"STR_RC_REMOVEFROMENVELOPE",           localizationHandler.Localize("STR_RC_REMOVEFROMENVELOPE", EscapeType.None)},
                {"STR_RC_PLEASEWAIT",                   localizationHandler.Localize("STR_RC_PLEASEWAIT", EscapeType.None)},
                {"STR_RC_DOCUMENT",                     localizationHandler.Localize("STR_RC_DOCUMENT", EscapeType.None)},
                {"STR_RC_EDIT",                         localizationHandler.Localize("STR_RC_EDIT", EscapeType.None)},
                {"STR_RC_PROCESS",                      localizationHandler.Localize("STR_RC_PROCESS", EscapeType.None)},
                {"STR_RC_WORKVIEW",                     localizationHandler.Localize("STR_RC_WORKVIEW", EscapeType.None)},
                {"STR_RC_REVISIONNUMBER",               localizationHandler.Localize("STR_RC_REVISIONNUMBER", EscapeType.None)},
                {"STR_RC_OF",                           localizationHandler.Localize("STR_RC_OF", EscapeType.None)},
                {"STR_RC_WORKFLOW",                     localizationHandler.Localize("STR_RC_WORKFLOW", EscapeType.None)},
                {"STR_RC_SYSTEM_TASKS",                 localizationHandler.Localize("STR_RC_SYSTEM_TASKS", EscapeType.None)},
                {"STR_RC_LOADING", localizationHandler.Localize("STR_RC_LOADING", EscapeType.None)},
                {"STR_RC_LOADING_OLE_DOCUMENT", localizationHandler.Localize("STR_RC_LOADING_OLE_DOCUMENT", EscapeType.None)},
                {"STR_RC_WORD_DOCUMENT", localizationHandler.Localize("STR_RC_WORD_DOCUMENT", EscapeType.None)},
                {"STR_RC_EXCEL_DOCUMENT", localizationHandler.Localize("STR_RC_EXCEL_DOCUMENT", EscapeType.None)},
                {"STR_RC_POWERPOINT_DOCUMENT", localizationHandler.Localize("STR_RC_POWERPOINT_DOCUMENT", EscapeType.None)},
                {"STR_RC_VIEWNOTES",localizationHandler.Localize("STR_RC_VIEWNOTES", EscapeType.None)},
                {"STR_RC_VIEWTHREADS",localizationHandler.Localize("STR_RC_VIEWTHREADS", EscapeType.None)},
                {"STR_RC_NO_FOLDERS_FOUND", localizationHandler.Localize("STR_RC_NO_FOLDERS_FOUND", EscapeType.None)},
                {"STR_RC_CLICK_DOWNLOAD_LINK", localizationHandler.Localize("STR_RC_CLICK_DOWNLOAD_LINK", EscapeType.None)},
                {"STR_RC_CONFIRMSAVECHANGES", localizationHandler.Localize("STR_RC_CONFIRMSAVECHANGES", EscapeType.None)},
                {"STR_RC_YES", localizationHandler.Localize("STR_RC_YES", EscapeType.None)},
                {"STR_RC_NO", localizationHandler.Localize("STR_RC_NO", EscapeType.None)},
                {"STR_RC_CANCEL", localizationHandler.Localize("STR_RC_CANCEL", EscapeType.None)},
                {"STR_RC_OVERWRITEEXISTINGDOC", localizationHandler.Localize("STR_RC_OVERWRITEEXISTINGDOC", EscapeType.None)},
                {"STR_RC_SAVEASNEWDOC", localizationHandler.Localize("STR_RC_SAVEASNEWDOC", EscapeType.None)},
                {"STR_CREATE_REVISION", localizationHandler.Localize("STR_CREATE_REVISION", EscapeType.None)},
                {"STR_RC_CHOOSESAVEMODE", localizationHandler.Localize("STR_RC_CHOOSESAVEMODE", EscapeType.None)},
                {"STR_RC_CHOOSESAVEMODENONREV", localizationHandler.Localize("STR_RC_CHOOSESAVEMODENONREV", EscapeType.None)},
                {"STR_RC_SAVE", localizationHandler.Localize("STR_RC_SAVE")},
                {"STR_RC_GENERATE_PACKET", localizationHandler.Localize("STR_RC_GENERATE_PACKET", EscapeType.None)},
                { "STR_RC_DIGITALSIGNATURES" , localizationHandler.Localize("STR_RC_DIGITALSIGNATURES", EscapeType.None)},
                { "STR_RC_SIGNDOCUMENT" , localizationHandler.Localize("STR_RC_SIGNDOCUMENT", EscapeType.None)},
                { "STR_RC_VERIFYDOCUMENT", localizationHandler.Localize("STR_RC_VERIFYDOCUMENT", EscapeType.None)},
                { "STR_RC_VIEWSIGNATURES", localizationHandler.Localize("STR_RC_VIEWSIGNATURES", EscapeType.None)},
                { "STR_RC_ADD_CORRECTION", localizationHandler.Localize("STR_RC_ADD_CORRECTION", EscapeType.None)},
            };
        }

        protected StatusBarCtrl CreateStatusBar(OlePDFWopiViewerDataModel ServiceModel, StatusBarDisplayProperties statusBarDisplayProperties)
        {
            // Without a collaboration license, the threads indicator is forced hidden regardless
            // of configuration.
            if (!ServiceModel.License.Collaboration)
            {
                statusBarDisplayProperties.CollaborationThreadsIndicatorMode = DisplayMode.Hidden;
            }

            // This can only switch the staple area off. If it is configured on, it stays on only
            // when the note model allows creating staples; if it is configured off, it stays off.
            if (statusBarDisplayProperties.StapleDragDropAreaEnabled)
            {
                statusBarDisplayProperties.StapleDragDropAreaEnabled = ServiceModel.Note.CreateStaple;
            }
            // The control receives the current and maximum revision ids, the collaboration thread
            // count and the properties adjusted above.
            StatusBarCtrl statusBarCtrl = new StatusBarCtrl(
                ServiceModel.Document.RevisionId,
                ServiceModel.Document.MaximumRevisionId,
                false,
                ServiceModel.Collaboration.ThreadCount,
                statusBarDisplayProperties);
            statusBarCtrl.ID = "StatusBarCtrl";

            return statusBarCtrl;
        }

        /// <summary>
        /// Builds flags for the web menu. It reads _viewerModel for the digital signatures entry,
        /// so it must be called after that field is assigned.
        /// </summary>
        protected StringDictionary SetContextMenuValues(OlePDFWopiViewerDataModel ServiceModel, Contexts context)
        {
            // Each value is a bool rendered as "True" or "False". Workflow and WorkView rights
            // need both the license and the user permission, and fromWorkflow is true only in the
            // Inbox context. Revision rendition needs PrintRendition, or AdvancedPrinting together
            // with a stamped version. For removefromenvelope, an owner with EnvelopeId -1 gives
            // "False", while EnvelopeId 0 with CanRemoveSelf gives "True".
            return new StringDictionary()
            {
                { "documenthistoryrights", ServiceModel.UserAccessPermissions.DocumentHistory.ToString() },
                { "externalmailrights", ServiceModel.UserAccessPermissions.ExternalMail.ToString()},
                { "printrights", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentPrint).ToString() },
                { "folderingRights", ServiceModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString()},
                { "overlay", ServiceModel.Document.IsOverlayConfigured.ToString() },
                { "deleterights", (ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentDelete) || ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentDeleteVersion)).ToString()},
                { "addnoterights", ServiceModel.Note.HasNoteTypes.ToString() },
                { "readonly",  ServiceModel.Document.ReadOnly.ToString()},
                { "readonlyhtml", ServiceModel.Document.ReadOnlyHTML.ToString()},
                { "reindexrights",  ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentIndexModify).ToString()},
                { "workflowrights", (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.Workflow).ToString()},
                { "workflowrestrictedrights", (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.WorkflowRestricted).ToString()},
                { "hasRevisionRenditionRights",  (ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentPrintRendition) ||
                                                    ((ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentAdvancedPrinting) &&
                                                    ServiceModel.Document.HasStampedVersion))).ToString()},
                { "workviewrights", (ServiceModel.License.WorkView && ServiceModel.UserAccessPermissions.WorkView).ToString()},
                { "fromWorkflow",  (context == Contexts.Inbox).ToString()},
                { "discussionthreadrights", ServiceModel.License.Collaboration.ToString() },
                { "adddoctoworkspacerights",  ServiceModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString()},
                { "adddoctoreadinggrouprights",  ServiceModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString()},
                { "viewkeywordsrights",  ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentIndexView).ToString()},
                { "propertiesrights", ServiceModel.UserAccessPermissions.DocumentInformation.ToString() },
                { "saveencoding",  ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentUploadNativeFile).ToString()},
                { "removefromenvelope", ((ServiceModel.Envelope.IsEnvelopeOwner || ServiceModel.Envelope.EnvelopePermissions.IsFlagSet(EnvelopePermissionFlags.CanRemoveSelf)) && ServiceModel.Envelope.EnvelopeId > -1).ToString() },
                { "saveandcopyrights", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentSaveAndCopyRestricted).ToString()},
                { "documentpacketsrights", HasDocumentPacketsRights(ServiceModel.License, ServiceModel.UserAccessPermissionsWithOverrides).ToString() },
                { "digitalsignatures" , (_viewerModel.Configuration.HTMLOnlyViewer && ServiceModel.License.CertificateBasedUserSignatures).ToString()}
            };
        }

        /// <summary>
        /// Called from CreateChildControls only for open-in-Office requests. It fills
        /// sessionAccessToken, documentAccessToken and userID for CreateOleContLiteral to send to
        /// the client.
        /// </summary>
        protected void GetAccessTokensForOBA(long documentID, long revisionID, long fileTypeID)
        {
            try
            {
                RequestList apiRequests = new RequestList();
                // Asks the Office runtime for connect tokens for this document, revision and file
                // type; the file type is sent as renditionID.
                IRequest request = Soa.CreateRequest(@"Meldanix\Office", @"Runtime\GetConnectTokens");
                request.AddParameter("documentID", documentID);
                request.AddParameter("revisionID", revisionID);
                request.AddParameter("renditionID", fileTypeID);

                apiRequests.Add(request);

                Response response = Soa.ExecuteRequest(request) as Response;
                response.Validate();

                // The three values are read by name from the response and converted with
                // Convert.ToString.
                sessionAccessToken = Convert.ToString(response["sessionToken"]);
                documentAccessToken = Convert.ToString(response["documentToken"]);
                userID = Convert.ToString(response["currentUserID"]);
            }
            catch (Exception exception)
            {
                // Any exception from building, executing or reading the request is logged through
                // ErrorViewerWriter and swallowed, so the view still renders. The token fields
                // keep whatever values they already held, empty strings unless set earlier.
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Specifies the type of viewer to display for this control.
        /// </summary>
        protected enum DisplayFormat
        {
            /// <summary>
            /// Pdf is the first member, value 0, so a Format that a subclass never sets reads as
            /// Pdf.
            /// </summary>
            Pdf,
            Ole,
            Wopi
        }
    }
}
