/*
 * Builds a one-row toolbar for a document viewer and writes the client scripts that go with it.
 * The toolbar holds image buttons, separators, a text search box and, when configured, annotation
 * controls. The scripts cover text search options, report options, printing and an alternate
 * rendition menu. CreateChildControls finds the ViewerCtrl, subscribes the toolbar's enable,
 * disable, press, depress and remove handlers to both its own events and the viewer's, and wires
 * the postback buttons' clicks to viewer methods. Render reads the posted option values from
 * Request.Form, writes the scripts and hidden inputs ahead of the table, and sets the zoom buttons
 * from the viewer's current scale. The search text reaches the Find handlers through LoadPostData.
 */
namespace Meldanix.Controls.Web.Viewer {
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Text;
    using System.Resources;
    using System.Collections.Specialized;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Meldanix.Applications.Web;
    using Meldanix.Drawing;
    using Meldanix.Common;
    using System.Resources.Tools;
    using Image = System.Web.UI.WebControls.Image;

    /// <summary>
    /// Members used here but not declared in this class, such as IconLocationPathSuffix and
    /// OBTokenUrlEncoded, come from the MeldanixWebControl base. ToolboxData is the markup a
    /// designer inserts, with {0} replaced by the tag prefix.
    /// </summary>
    [DefaultProperty("Text"),
    ToolboxData("<{0}:ToolbarCtrl runat=server></{0}:ToolbarCtrl>")]
    public class ToolbarCtrl : MeldanixWebControl, INamingContainer, IPostBackDataHandler {
        /// <summary>
        /// Whether column search is on, as last posted in the CheckBoxSearch hidden input.
        /// CreateTextSearchOptions sets it from the form on each render. Both the options popup
        /// markup and CreateTextSearchInputs read it, so the box stays ticked across postbacks
        /// until the user changes it.
        /// </summary>
        private bool m_bChecked = false;

        /// <summary>
        /// The report fields mirror the report hidden inputs: reportChecked comes from
        /// CheckBoxReport, and the description and line counts from ReportDescription,
        /// NumLinesBefore and NumLinesAfter. CreateTextSearchOptions fills them from the form, and
        /// CreateTextSearchInputs writes them back unchanged, so a report request survives the
        /// round trip.
        /// </summary>
        private bool reportChecked = false;
        private String reportDescText = String.Empty;
        private Int64 linesBefore = 0;
        private Int64 linesAfter = 0;

        /// <summary>
        /// Column search bounds, starting at 1 and 1. A posted value replaces a bound only when it
        /// converts to a number above 0. For example, a posted StartColumn of 0 or a missing one
        /// leaves the start at its current value.
        /// </summary>
        private long m_nStartColumn = 1;
        private long m_nEndColumn = 1;
        /// <summary>
        /// The viewer this toolbar drives. It stays null until CreateChildControls finds it. Every
        /// click handler checks it for null, while Render and the script builders use it directly.
        /// </summary>
        private ViewerCtrl m_ViewerCtrl = null;

        /// <summary>
        /// The last search text. It carries the value between LoadPostData and the Find handlers
        /// and is echoed into the search box's value attribute when the box is built.
        /// </summary>
        private string m_strInternalTextSearchValue = String.Empty;

        // Used for showing errors that may occur during runtime
        private string m_strUserErrorMessage = String.Empty;

        /// <summary>
        /// Holds the single-row table built in CreateChildControls. The table is created and added
        /// to Controls only when ValidateProperties succeeds.
        /// </summary>
        private Table m_tblToolBarTable = null;

        // Toolbar Buttons
        // Page Navigation
        private ImageButton m_imgbtnFirstPage = new ImageButton();
        private ImageButton m_imgbtnPreviousPage = new ImageButton();
        private ImageButton m_imgbtnNextPage = new ImageButton();
        private ImageButton m_imgbtnLastPage = new ImageButton();

        // Actual, Fit Window, Fit Width
        private ImageButton m_imgbtnActualSize = new ImageButton();
        private ImageButton m_imgbtnFitWindow = new ImageButton();
        private ImageButton m_imgbtnFitWidth = new ImageButton();

        // Zoom In/Zoom Out
        private ImageButton m_imgbtnZoomIn = new ImageButton();
        private ImageButton m_imgbtnZoomOut = new ImageButton();

        // Rotate Clockwise, Rotate Counter Clockwise, Invert
        private ImageButton m_imgbtnRotateClockwise = new ImageButton();
        private ImageButton m_imgbtnRotateCounterClockwise = new ImageButton();

        // Overlays On/Off
        private ImageButton m_imgbtnOverlay = new ImageButton();

        // Print Document
        private ImageButton m_imgPrint = new ImageButton();

        // Text Search Options
        private System.Web.UI.WebControls.Image m_imgTextSearchOptions = new System.Web.UI.WebControls.Image();

        // Find Next/Find Previous
        private ImageButton m_imgbtnFindNextTextSearch = new ImageButton();
        private ImageButton m_imgbtnFindPreviousTextSearch = new ImageButton();

        // Rendition Options and View Options
        private Image m_imgShowAlternateRendition = new Image();

        // Text Search Input
        private HtmlGenericControl m_txtTextSearchInput = null;

        // Source Document Navigation
        private ImageButton m_imgbtnPreviousDocument = new ImageButton();
        private ImageButton m_imgbtnNextDocument = new ImageButton();

        // Text Annotations
        private ImageButton m_imagebtnCreateAnnotation = new ImageButton();

        /// <summary>
        /// Filled with one item per entry of AnnotationTypes. It is added to the row only when the
        /// annotation controls are created.
        /// </summary>
        private DropDownList m_annotationsDropDown = new DropDownList();

        // Different Table Cells
        private TableCell m_printSeparator = new TableCell();
        /// <summary>
        /// Each separator field ends up holding the cell created for it in CreateChildControls,
        /// which replaces the instance created here. Keeping that reference is what lets
        /// ToolbarCtrl_RemoveButton take a group's separator out of the row later.
        /// </summary>
        private TableCell m_textSearchSeparator = new TableCell();
        private TableCell m_overlaySeparator = new TableCell();
        private TableCell m_pageNavigationSeparator = new TableCell();
        private TableCell m_zoomSeparator = new TableCell();
        private TableCell m_fitSeparator = new TableCell();
        private TableCell m_rotateSeparator = new TableCell();
        private TableCell m_documentNavigationSeparator = new TableCell();
        private TableCell m_revisionRenditionSeparator = new TableCell();
        private TableCell m_viewOriginalDocumentSeparator = new TableCell();
        private TableCell m_idolNavigationSeparator = new TableCell();

        // View Original Document Button
        private ImageButton m_imgbtnViewOriginalDocument = new ImageButton();

        // IDOL Hit Navigation
        private ImageButton m_imgbtnFirstPageIDOLHit = new ImageButton();
        private ImageButton m_imgbtnLastPageIDOLHit = new ImageButton();
        private ImageButton m_imgbtnNextPageIDOLHit = new ImageButton();
        private ImageButton m_imgbtnPreviousPageIDOLHit = new ImageButton();

        // Toolbar Button ToolTips
        private string strRcApply = String.Empty;

        /// <summary>
        /// The strRc fields stay empty until TranslateStrings fills them. Tooltips read them in
        /// CreateChildControls, and the script builders read them during Render.
        /// </summary>
        private string strRcCancel = String.Empty;

        private string strRcOK = String.Empty;

        private string strRcPrint = String.Empty;

        private string strRcPrintHTML = String.Empty;

        private string strRcActualSize = String.Empty;

        private string strRcFitWidth = String.Empty;

        private string strRcFitWindow = String.Empty;

        private string strRcZoomIn = String.Empty;

        private string strRcZoomOut = String.Empty;

        private string strRcFirstPage = String.Empty;

        private string strRcLastPage = String.Empty;

        private string strRcNextPage = String.Empty;

        private string strRcPreviousPage = String.Empty;

        private string strRcGoToPage = String.Empty;

        private string strRcFlipVertically = String.Empty;

        private string strRcFlipHorizontally = String.Empty;

        private string strRcRotateRight = String.Empty;

        private string strRcRotateLeft = String.Empty;

        private string strRcImageInvert = String.Empty;

        private string strRcOverlay = String.Empty;

        private string strRcTextSearchOptions = String.Empty;

        private string strRcTextSearchOptionsHTML = String.Empty;

        private string strRcGenerateReport = String.Empty;

        /// <summary>
        /// Report option labels, used only inside the report popup script that
        /// CreateTextSearchOptions builds.
        /// </summary>
        private string strRcReportOptions = String.Empty;
        private string strRcReportDesc = String.Empty;
        private string strRcDisplay = String.Empty;
        private string strRcLinesBefore = String.Empty;
        private string strRcLinesAfter = String.Empty;

        private string strRcColumnSearch = String.Empty;

        private string strRcStartColumn = String.Empty;

        private string strRcEndColumn = String.Empty;

        private string strRcFindNext = String.Empty;

        private string strRcFindPrevious = String.Empty;

        // Alert String Literals
        private string strRcVerifyStartAndEndColumns = String.Empty;
        /// <summary>
        /// Both alert texts are placed inside JavaScript string literals in the apply script, which
        /// is why TranslateStrings fetches them with the JS literal escape.
        /// </summary>
        private string strRcStartEndColumnsGreaterZero = String.Empty;

        private string strRcShowAlternateRendition = String.Empty;

        private string strRcViewOriginalDocument = String.Empty;

        private string strRcFirstPageIDOLHit = String.Empty;


        private string strRcLastPageIDOLHit = String.Empty;


        private string strRcNextPageIDOLHit = String.Empty;


        private string strRcPreviousPageIDOLHit = String.Empty;

        /// <summary>
        /// Print dialog labels, consumed by CreatePrintOptions when it builds the dialog markup
        /// inside the script.
        /// </summary>
        private string strRcPrintOptions = String.Empty;
        private string strRcAllPages = String.Empty;
        private string strRcCurrentPage = String.Empty;
        private string strRcPages = String.Empty;
        private string strRcPrintThroughPDF = String.Empty;


        private string strRcPrintRangeDirections = String.Empty;
        private string strRcPrintRangeHeading = String.Empty;
        /// <summary>
        /// The client Print function shows these messages for three cases: numbers in reverse
        /// order, a page beyond the count or equal to zero, and text that fails the pattern check.
        /// </summary>
        private string printRangeInvalidReverseNumbers = String.Empty;
        private string onePageEnteredDoesNotExist = String.Empty;
        // Message if PageEntered>PageCounts
        private string pleaseEnterValidPrintRange = String.Empty;
        // Message if invalid PageRange( Sample Message - 1p-2]


        // Toolbar Properties
        /// <summary>
        /// Stores the Id of the actual Viewer Control
        /// </summary>
        private string m_strViewerCtrlId = String.Empty;

        private uint m_uLanguageId = 9;

        /// <summary>
        /// Determines whether or not to display the Toolbar (display:none;)
        /// </summary>
        private bool m_bDisplay = true;

        /// <summary>
        /// Stores the path to the PrintHandler.aspx / PrintHandler.ashx page
        /// </summary>
        private string m_strPathPrint = String.Empty;

        /// <summary>
        /// Stores the default print range value
        /// </summary>
        private string m_strDefaultPrintRange = String.Empty;

        /// <summary>
        /// Annotation types, each read by the keys "name" and "id". An empty list means no
        /// annotation button or drop-down is built.
        /// </summary>
        private Meldanix.Types.ElementList _annotationTypes = new Meldanix.Types.ElementList();

        /// <summary>
        /// Looked up with Page.FindControl in CreateChildControls. An empty value fails
        /// ValidateProperties, and the toolbar then renders only an error paragraph.
        /// </summary>
        public string ControlViewerId {
            get {
                return m_strViewerCtrlId;
            }
            set {
                m_strViewerCtrlId = value;
            }
        }

        public uint LanguageId {
            get {
                return m_uLanguageId;
            }
            set {
                m_uLanguageId = value;
            }
        }

        /// <summary>
        /// Setting this to false only adds display:none, so the toolbar is still built and posted
        /// back.
        /// </summary>
        public bool Display {
            // The getter returns the stored flag. The setter also writes the display style right
            // away, so the style is already present at render time whichever order the properties
            // are set in.
            get {
                return m_bDisplay;
            }
            set {
                m_bDisplay = value;
                if (m_bDisplay)
                    this.Style.Add("display", string.Empty);
                else
                    this.Style.Add("display", "none");
            }
        }

        /// <summary>
        /// Examples: "/app/Print.aspx" is kept as is, "/app/" becomes "/app/PrintHandler.ashx", and
        /// "/app" becomes "/app/PrintHandler.ashx". A null value throws here.
        /// </summary>
        public string PathPrint {
            set {
                if (value.EndsWith(".aspx") || value.EndsWith(".ashx"))
                    m_strPathPrint = value;
                else if (value.EndsWith("/"))
                    m_strPathPrint = value + "PrintHandler.ashx";
                else
                    m_strPathPrint = value + "/PrintHandler.ashx";
            }
        }

        /// <summary>
        /// The value is validated immediately; anything unrecognised becomes "all".
        /// </summary>
        public string DefaultPrintRange {
            // Because validation happens in the setter, any assignment leaves a non-empty stored
            // value. CreateChildControls then skips the app setting, even when the assigned text
            // failed validation and was stored as "all".
            set {
                m_strDefaultPrintRange = GetDefaultPrintRange(value);
            }
        }

        /// <summary>
        /// The list is read when CreateChildControls runs, so it must be assigned before the child
        /// controls are built to have any effect on the toolbar.
        /// </summary>
        public Meldanix.Types.ElementList AnnotationTypes {
            get {
                return _annotationTypes;
            }
            set {
                _annotationTypes = value;
            }
        }

        /// <summary>
        /// Raising one of these events runs the toolbar's own handler, which CreateChildControls
        /// subscribes, plus any handler other code adds. The viewer's events of the same names are
        /// wired to the same handlers, so state changes reach the buttons by either route.
        /// </summary>
        public event ToolbarButtonsDelegate EnableButton;
        public event ToolbarButtonsDelegate DisableButton;
        public event ToolbarButtonsDelegate PressButton;
        public event ToolbarButtonsDelegate DepressButton;
        public event ToolbarButtonsDelegate RemoveButton;

        /// <summary>
        /// Output order matters. The text search script, its hidden inputs, the print script and
        /// the rendition menu are written before base.Render emits the toolbar element, so in the
        /// page they come before the table.
        /// </summary>
        protected override void Render(HtmlTextWriter output) {
            try {
                // This makes sure m_ViewerCtrl and the buttons exist before anything below touches
                // them, even when no earlier phase created the child controls.
                EnsureChildControls();
                TranslateStrings();
                // CreateTextSearchOptions updates the column, checkbox and report fields from the
                // posted form, and CreateTextSearchInputs then writes those same fields into
                // hidden inputs. The two calls must stay in this order, or the hidden inputs would
                // carry stale values.
                output.WriteLine(CreateTextSearchOptions());
                output.WriteLine(CreateTextSearchInputs());
                output.WriteLine(CreatePrintOptions());
                output.WriteLine(CreateRenditionOptions());

                // ScalePercent is converted to UInt32 and compared with the viewer limits. For
                // example, with MaximumZoom 800 and a scale of 800, Zoom In is disabled. This is
                // done at render time, after the click handlers have changed the zoom in this
                // postback.
                if (Meldanix.Common.OnBaseUtility.ConvertToUInt32(m_ViewerCtrl.ScalePercent) >= m_ViewerCtrl.MaximumZoom)
                    DisableButton(ViewerActions.ZoomIn);
                else
                    EnableButton(ViewerActions.ZoomIn);
                // For example, with MinimumZoom 10 and a scale of 10, Zoom Out is disabled, and at
                // 11 it is enabled again. Both checks run on every render, so they override any
                // zoom button state set earlier in the request.
                if (Meldanix.Common.OnBaseUtility.ConvertToUInt32(m_ViewerCtrl.ScalePercent) <= m_ViewerCtrl.MinimumZoom)
                    DisableButton(ViewerActions.ZoomOut);
                else
                    EnableButton(ViewerActions.ZoomOut);

                // PostBackUrl is set during Render rather than in CreateChildControls so that it
                // picks up the PageId after any navigation click in this request. The
                // idolOriginalPageId parameter carries the current page.
                m_imgbtnViewOriginalDocument.PostBackUrl = string.Format("{0}/ViewDocumentEx.aspx?dochandle={1}&revisionId={2}&EnvelopeId=-1&idolOriginalPageId={3}",
                                      m_ViewerCtrl.PathVirtualRoot,
                                      m_ViewerCtrl.DocumentId,
                                      m_ViewerCtrl.RevisionId,
                                      m_ViewerCtrl.PageId);

                // base.Render writes the control's own element, including the toolbar table, the
                // drop-down stylesheet link and any literal controls added to Controls.
                base.Render(output);
            } catch (Exception e) {
                // Any failure while rendering is written into the page as the exception message
                // text instead of failing the whole response.
                output.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Add the ImageViewer StyleSheet
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e) {
            // AddStyleSheet runs on every request, postbacks included, so the link is present on
            // each response.
            AddStyleSheet();
            base.OnPreRender(e);
        }


        private void AddStyleSheet() {
            Type t = typeof(Meldanix.Controls.Web.GenericViewer.ImageViewer);
            // The stylesheet is an embedded resource of the ImageViewer assembly, so its URL is
            // resolved against that type, not against ToolbarCtrl.
            string url = Page.ClientScript.GetWebResourceUrl(t, t.Namespace + ".UtilityControls.ImageViewer.Styles.ImageViewer_17.css");

            // {0} is the resource URL returned by GetWebResourceUrl, and {1} is the fixed link id
            // toolbarCss.
            string htmlLink = string.Format("<link id='{1}' rel='stylesheet' type='text/css' href='{0}' />", url, "toolbarCss");
            Control c = new LiteralControl(htmlLink);
            // The header's control collection can be read-only at this stage. In that case, and
            // when the page has no runat=server head, the link is added inside the toolbar
            // instead.
            if ((null != Page.Header) && (!Page.Header.Controls.IsReadOnly))
                Page.Header.Controls.Add(c);
            else
                Controls.Add(c);
        }

        /// <summary>
        /// newRow is created before the try block. It becomes part of the control tree only when
        /// the table is added near the end, so a failure before that point leaves the row
        /// unattached.
        /// </summary>
        protected override void CreateChildControls() {
            TableRow newRow = new TableRow();
            TableCell newCell = null;

            try {
                // Returning false from oncontextmenu suppresses the browser's context menu
                // anywhere on the toolbar element.
                Attributes.Add("oncontextmenu", "return false");
                // This is an assignment, so any CssClass given in markup is replaced rather than
                // extended.
                this.CssClass = "legacy-toolbar ";

                // The toolbar subscribes to its own events so that calls such as
                // DisableButton(...) later in this method, and in Render, always have a handler
                // and never hit a null delegate.
                EnableButton += new ToolbarButtonsDelegate(ToolbarCtrl_EnableButton);
                DisableButton += new ToolbarButtonsDelegate(ToolbarCtrl_DisableButton);
                PressButton += new ToolbarButtonsDelegate(ToolbarCtrl_PressButton);
                DepressButton += new ToolbarButtonsDelegate(ToolbarCtrl_DepressButton);
                RemoveButton += new ToolbarButtonsDelegate(ToolbarCtrl_RemoveButton);

                // Only the button-building work depends on ControlViewerId. The event handlers
                // subscribed above stay attached even when validation fails and only the error
                // paragraph is added.
                if (ValidateProperties()) {
                    // Tooltips below are set from these strings, so translation must happen before
                    // the buttons are built. Render translates again because the print and search
                    // scripts are built there.
                    TranslateStrings();

                    // An explicit DefaultPrintRange property wins over the "defaultPrintRange" app
                    // setting. Both go through GetDefaultPrintRange, so a missing setting falls
                    // back to "all".
                    if (m_strDefaultPrintRange.Length == 0) {
                        // For example, with no DefaultPrintRange property and an app setting of
                        // "currentPage", the stored range becomes "currentPage". With the setting
                        // absent, AppSettings.Get returns null and the range becomes "all".
                        m_strDefaultPrintRange = GetDefaultPrintRange(System.Configuration.ConfigurationManager.AppSettings.Get("defaultPrintRange"));
                    }
                    // The property-supplied viewer ID is tried first. The toolbar needs
                    // m_ViewerCtrl for zoom limits, page count, renditions and every click
                    // handler.
                    m_ViewerCtrl = (ViewerCtrl)Page.FindControl(m_strViewerCtrlId);
                    //If Viewer control belongs to NamingContainer that also contains the toolbar
                    if (m_ViewerCtrl == null)
                        m_ViewerCtrl = (ViewerCtrl)Parent.Parent.Controls[1].Controls[0];
                    // The positional fallback above expects the viewer to be the first child of
                    // the second child of this toolbar's grandparent. An index out of range, or a
                    // control of another type in either lookup, throws into the outer catch, which
                    // leaves the toolbar without its table. When a viewer is found, its events
                    // feed the same handlers as the toolbar's own.
                    if (m_ViewerCtrl != null) {
                        // The viewer raises these same events to push button state into the
                        // toolbar, for example pressing Fit Width when that mode becomes active.
                        m_ViewerCtrl.EnableButton += new ToolbarButtonsDelegate(ToolbarCtrl_EnableButton);
                        m_ViewerCtrl.DisableButton += new ToolbarButtonsDelegate(ToolbarCtrl_DisableButton);
                        m_ViewerCtrl.PressButton += new ToolbarButtonsDelegate(ToolbarCtrl_PressButton);
                        m_ViewerCtrl.DepressButton += new ToolbarButtonsDelegate(ToolbarCtrl_DepressButton);
                        m_ViewerCtrl.RemoveButton += new ToolbarButtonsDelegate(ToolbarCtrl_RemoveButton);
                    }

                    ///
                    /// Add an invisible image so that the actual toolbar will always align correctly. Must be the 
                    /// first item in the toolbar in order for this to be the case, since the space between toolbar
                    ///  buttons larger than the height of a suitable image button.
                    ///
                    newRow.EnableViewState = false;

                    // If image fails to load, do not display any alt text as it will choose the widest section 
                    // of text as it's starting width and will ruin the blank button concept
                    ImageButton invisibleImageButton = new ImageButton();
                    // This zero-size image is added first so the row keeps a consistent height, as
                    // the comment above says. Its empty alt keeps the browser from sizing the cell
                    // to alternative text.
                    invisibleImageButton.ImageUrl = GetImageURL("1px_blank.png");
                    invisibleImageButton.Attributes.Add("alt", "");
                    invisibleImageButton.Style.Add(HtmlTextWriterStyle.Height, "0px");
                    invisibleImageButton.Style.Add(HtmlTextWriterStyle.Width, "0px");
                    newCell = new TableCell();
                    newCell.Controls.Add(invisibleImageButton);
                    newRow.Cells.Add(newCell);

                    ///
                    /// Print Document
                    ///
                    m_imgPrint.ToolTip = strRcPrint;
                    // GetImageURL turns each file name into an embedded resource URL. Every image
                    // named in this method must therefore exist in the assembly under the selected
                    // icon folder.
                    m_imgPrint.ImageUrl = GetImageURL("Print20x20.png");
                    // This button posts nothing: the client handler opens the print dialog built
                    // by CreatePrintOptions and returns false to cancel the postback.
                    // OnPrint_Click is never attached to it.
                    m_imgPrint.Attributes.Add("onclick", "PrintOptionsDiv(); return false;");
                    // If image fails to load, do not display any alt text as it will choose the widest section of text as it's starting width
                    m_imgPrint.Attributes.Add("alt", string.Empty);
                    // AddStyle gives the image the legacy-toolbarButton class and a 1px border,
                    // the same treatment every toolbar image gets before it is placed in its cell.
                    AddStyle(m_imgPrint);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgPrint);
                    newRow.Cells.Add(newCell);
                    // Dispose is called on the cell after it has been added. The reference is then
                    // reused for the next cell, and the added cell stays in the row and is still
                    // rendered.
                    newCell.Dispose();

                    m_printSeparator = new TableCell();
                    // Width = 10 goes through Unit's implicit conversion from int, which gives 10
                    // pixels.
                    m_printSeparator.Width = 10;
                    m_printSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_printSeparator);

                    ///
                    /// Show Text Search Options
                    ///
                    m_imgTextSearchOptions.ToolTip = strRcTextSearchOptions;
                    m_imgTextSearchOptions.ImageUrl = GetImageURL("TextsearchOptions20x20.png");
                    m_imgTextSearchOptions.Attributes.Add("tabindex", "0");
                    m_imgTextSearchOptions.Attributes.Add("onkeypress", "KeyPressTextSearchOptions(event);");
                    // This is a plain Image, not a button, so tabindex and onkeypress are added to
                    // make it reachable and usable from the keyboard. KeyPressTextSearchOptions
                    // opens the dialog on Enter.
                    m_imgTextSearchOptions.Attributes.Add("onclick", "TextSearchOptionsDiv(event);");
                    // If image fails to load, do not display any alt text as it will choose the widest section of text as it's starting width
                    m_imgTextSearchOptions.Attributes.Add("alt", string.Empty);
                    AddStyle(m_imgTextSearchOptions);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgTextSearchOptions);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    ///
                    /// Find Next / Find Previous
                    ///
                    // Find Next
                    m_imgbtnFindNextTextSearch.ToolTip = strRcFindNext;
                    m_imgbtnFindNextTextSearch.ImageUrl = GetImageURL("GoToNextTextsearch20x20.png");
                    // The fixed ID FindNext gives this button the predictable client id
                    // {ClientID}_FindNext, which the search box's onkeydown script passes to
                    // EnableNextSearch.
                    m_imgbtnFindNextTextSearch.ID = "FindNext";
                    m_imgbtnFindNextTextSearch.Click += new ImageClickEventHandler(OnFindNext_Click);
                    AddStyle(m_imgbtnFindNextTextSearch);

                    // Find Previous
                    m_imgbtnFindPreviousTextSearch.ToolTip = strRcFindPrevious;
                    m_imgbtnFindPreviousTextSearch.ImageUrl = GetImageURL("GoToPrevTextsearch20x20.png");
                    m_imgbtnFindPreviousTextSearch.ID = "FindPrevious";
                    // Find Previous is wired the same way. It is disabled at the end of this
                    // method, and the search box script greys it again whenever a key is pressed
                    // in the box.
                    m_imgbtnFindPreviousTextSearch.Click += new ImageClickEventHandler(OnFindPrev_Click);
                    AddStyle(m_imgbtnFindPreviousTextSearch);

                    // Text Search Text Box
                    m_txtTextSearchInput = new HtmlGenericControl("input");
                    m_txtTextSearchInput.Attributes.Add("type", "text");
                    // The id and name must both equal UniqueID. The name ties the posted value to
                    // LoadPostData through IPostBackDataHandler. If either is renamed, the typed
                    // search text is no longer read back, and Find Next/Previous search with the
                    // old value.
                    m_txtTextSearchInput.Attributes.Add("id", UniqueID);
                    m_txtTextSearchInput.Attributes.Add("name", UniqueID);
                    m_txtTextSearchInput.Attributes.Add("width", "200");
                    // The child ImageButtons render as ClientID + "_" + ID because this control is
                    // an INamingContainer. The script therefore builds "{ClientID}_FindNext" by
                    // hand, and it must change if the button IDs or the naming container change.
                    m_txtTextSearchInput.Attributes.Add("onkeydown",
                                        string.Format("EnableNextSearch('{0}_{1}', '{2}', '{0}_{3}', '{4}', event);",
                                                                         ClientID,
                                                                         m_imgbtnFindNextTextSearch.ID,
                                                                         GetImageURL("GoToNextTextsearch20x20.png"),
                                                                         m_imgbtnFindPreviousTextSearch.ID,
                                                                         GetImageURL("GoToPrevTextsearchGrey20x20.png")));
                    // The selectstart event is stopped from bubbling to ancestor elements and
                    // allowed by returning true. Selecting text inside the box is then not blocked
                    // by selection handling on the surrounding row.
                    m_txtTextSearchInput.Attributes.Add("onselectstart", "event.cancelBubble=true;return true;");

                    // Save the Text Search Input Value so the viewer retains it accross postbacks and keypress events
                    m_txtTextSearchInput.Attributes.Add("value", m_strInternalTextSearchValue);

                    // The cells go in the order input, Find Next, Find Previous, even though the
                    // two buttons were configured before the input.
                    newCell = new TableCell();
                    newCell.Controls.Add(m_txtTextSearchInput);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFindNextTextSearch);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFindPreviousTextSearch);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_textSearchSeparator = new TableCell();
                    m_textSearchSeparator.Width = 10;
                    m_textSearchSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_textSearchSeparator);

                    ///
                    // Overlay
                    m_imgbtnOverlay.ToolTip = strRcOverlay;
                    // The overlay button starts with its normal image. ToolbarCtrl_EnableButton
                    // later adds the selected class when the viewer reports the overlay as on.
                    m_imgbtnOverlay.ImageUrl = GetImageURL("Overlay20x20.png");
                    m_imgbtnOverlay.Click += new ImageClickEventHandler(OnOverlay_Click);
                    AddStyle(m_imgbtnOverlay);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnOverlay);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_overlaySeparator = new TableCell();
                    m_overlaySeparator.Width = 10;
                    m_overlaySeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_overlaySeparator);

                    ///
                    /// Page Navigation
                    ///
                    m_imgbtnFirstPage.ToolTip = strRcFirstPage;
                    m_imgbtnFirstPage.ImageUrl = GetImageURL("FirstPage20x20.png");
                    // Buttons without an explicit ID get automatic IDs from their position in the
                    // control tree. The number and order of controls created before them must
                    // match between requests for a click to reach its handler on postback.
                    m_imgbtnFirstPage.Click += new ImageClickEventHandler(OnFirstPage_Click);
                    AddStyle(m_imgbtnFirstPage);
                    // The rtl-flip-horizontal class is set through the raw attribute collection on
                    // the arrow-style buttons. The rotate buttons below do not get it; in
                    // right-to-left mode they swap their tooltips and handlers instead.
                    m_imgbtnFirstPage.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFirstPage);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnPreviousPage.ToolTip = strRcPreviousPage;
                    m_imgbtnPreviousPage.ImageUrl = GetImageURL("PreviousPage20x20.png");
                    m_imgbtnPreviousPage.Click += new ImageClickEventHandler(OnPreviousPage_Click);
                    AddStyle(m_imgbtnPreviousPage);
                    m_imgbtnPreviousPage.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnPreviousPage);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnNextPage.ToolTip = strRcNextPage;
                    m_imgbtnNextPage.ImageUrl = GetImageURL("NextPage20x20.png");
                    m_imgbtnNextPage.Click += new ImageClickEventHandler(OnNextPage_Click);
                    AddStyle(m_imgbtnNextPage);
                    m_imgbtnNextPage.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnNextPage);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnLastPage.ToolTip = strRcLastPage;
                    m_imgbtnLastPage.ImageUrl = GetImageURL("LastPage20x20.png");
                    // Last Page is the page navigation button whose removal also takes the page
                    // navigation separator out of the row.
                    m_imgbtnLastPage.Click += new ImageClickEventHandler(OnLastPage_Click);
                    AddStyle(m_imgbtnLastPage);
                    m_imgbtnLastPage.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnLastPage);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_pageNavigationSeparator = new TableCell();
                    m_pageNavigationSeparator.Width = 10;
                    m_pageNavigationSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_pageNavigationSeparator);

                    ///
                    /// Zooming
                    ///
                    m_imgbtnZoomIn.ToolTip = strRcZoomIn;
                    // Both zoom buttons start enabled. Render then disables whichever one the
                    // current scale has reached the limit for.
                    m_imgbtnZoomIn.ImageUrl = GetImageURL("ZoomIn20x20.png");
                    m_imgbtnZoomIn.Click += new ImageClickEventHandler(OnZoomIn_Click);
                    AddStyle(m_imgbtnZoomIn);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnZoomIn);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnZoomOut.ToolTip = strRcZoomOut;
                    m_imgbtnZoomOut.ImageUrl = GetImageURL("ZoomOut20x20.png");
                    // Zoom Out is the zoom button tied to the zoom separator in
                    // ToolbarCtrl_RemoveButton.
                    m_imgbtnZoomOut.Click += new ImageClickEventHandler(OnZoomOut_Click);
                    AddStyle(m_imgbtnZoomOut);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnZoomOut);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_zoomSeparator = new TableCell();
                    m_zoomSeparator.Width = 10;
                    m_zoomSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_zoomSeparator);

                    ///
                    /// Fitting
                    ///
                    m_imgbtnActualSize.ToolTip = strRcActualSize;
                    // Actual Size starts with the normal image and, unlike the two fit buttons
                    // after it, keeps that image in every state.
                    m_imgbtnActualSize.ImageUrl = GetImageURL("FitActual20x20.png");
                    m_imgbtnActualSize.Click += new ImageClickEventHandler(OnActualSize_Click);
                    AddStyle(m_imgbtnActualSize);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnActualSize);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnFitWidth.ToolTip = strRcFitWidth;
                    // Fit Width and Fit Window start with their Grey images. EnableButton and
                    // DepressButton switch them to the normal FitWidth20x20 and FitWindow20x20
                    // images, and DisableButton uses the normal image too.
                    m_imgbtnFitWidth.ImageUrl = GetImageURL("FitWidthGrey20x20.png");
                    m_imgbtnFitWidth.Click += new ImageClickEventHandler(OnFitWidth_Click);
                    AddStyle(m_imgbtnFitWidth);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFitWidth);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnFitWindow.ToolTip = strRcFitWindow;
                    m_imgbtnFitWindow.ImageUrl = GetImageURL("FitWindowGrey20x20.png");
                    m_imgbtnFitWindow.Click += new ImageClickEventHandler(OnFitWindow_Click);
                    AddStyle(m_imgbtnFitWindow);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFitWindow);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_fitSeparator = new TableCell();
                    m_fitSeparator.Width = 10;
                    m_fitSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_fitSeparator);

                    ///
                    /// Rotation
                    ///
                    // The flip is controlled on IDOL by transforming the image incorrectly. Thus, we want to
                    // reverse the clockwise and counterclockwise when the ui is in mirrored mode (RTL) to avoid rotating
                    // it backwards. This goes hand-in-hand with the explicit flipping we do for each image.
                    var rotateLeftToolTip = Meldanix.Applications.Web.Utilities.Locale.IsRTL ? strRcRotateRight : strRcRotateLeft;
                    var rotateRightToolTip = Meldanix.Applications.Web.Utilities.Locale.IsRTL ? strRcRotateLeft : strRcRotateRight;

                    // For example, with IsRTL true the left-hand button, which keeps the
                    // RotateDocLeft image, gets the Rotate Right tooltip and calls RotateCW. The
                    // right-hand button gets Rotate Left and calls RotateCCW.
                    ImageClickEventHandler rotateLeftClickUrl = Meldanix.Applications.Web.Utilities.Locale.IsRTL ? new ImageClickEventHandler(OnRotateClockwise_Click) : new ImageClickEventHandler(OnRotateCounterClockwise_Click);
                    ImageClickEventHandler rotateRightClickUrl = Meldanix.Applications.Web.Utilities.Locale.IsRTL ? new ImageClickEventHandler(OnRotateCounterClockwise_Click) : new ImageClickEventHandler(OnRotateClockwise_Click);

                    // The field named CounterClockwise always holds the left-arrow image and sits
                    // first. Only its tooltip and click handler depend on the layout direction, so
                    // RemoveButton(RotateCCW) removes this left-hand button in both directions.
                    m_imgbtnRotateCounterClockwise.ToolTip = rotateLeftToolTip;
                    m_imgbtnRotateCounterClockwise.ImageUrl = GetImageURL("RotateDocLeft20x20.png");
                    m_imgbtnRotateCounterClockwise.Click += rotateLeftClickUrl;
                    AddStyle(m_imgbtnRotateCounterClockwise);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnRotateCounterClockwise);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnRotateClockwise.ToolTip = rotateRightToolTip;
                    m_imgbtnRotateClockwise.ImageUrl = GetImageURL("RotateDocRight20x20.png");
                    // In left-to-right mode this right-hand button calls RotateCW. Its removal is
                    // keyed to the RotateCW flag whichever handler it received.
                    m_imgbtnRotateClockwise.Click += rotateRightClickUrl;
                    AddStyle(m_imgbtnRotateClockwise);
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnRotateClockwise);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_rotateSeparator = new TableCell();
                    m_rotateSeparator.Width = 10;
                    m_rotateSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_rotateSeparator);

                    // Document Navigation
                    m_imgbtnPreviousDocument.ToolTip = MeldanixWebControl.Localize("STR_RC_PREVIOUSDOCUMENT", EscapeType.None, Array.Empty<object>());
                    m_imgbtnPreviousDocument.ImageUrl = GetImageURL("PreviousDocument20x20.png");
                    // Document navigation is handled entirely on the client through SourceList.
                    // Returning false keeps the ImageButton from posting back.
                    m_imgbtnPreviousDocument.Attributes.Add("onclick", "if (SourceList) SourceList.navigate(0); return false;");
                    m_imgbtnPreviousDocument.Attributes.Add("class", "rtl-flip-horizontal");
                    AddStyle(m_imgbtnPreviousDocument);
                    newCell = new TableCell();
                    // The cell gets a fixed ID so the inline script at the end of
                    // CreateChildControls can find and hide it; the button inside has no ID.
                    newCell.ID = "btnPrevDoc";
                    newCell.Controls.Add(m_imgbtnPreviousDocument);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnNextDocument.ToolTip = MeldanixWebControl.Localize("STR_RC_NEXTDOCUMENT", EscapeType.None, Array.Empty<object>());
                    m_imgbtnNextDocument.ImageUrl = GetImageURL("NextDocument20x20.png");
                    m_imgbtnNextDocument.Attributes.Add("onclick", "if (SourceList) SourceList.navigate(1); return false;");
                    m_imgbtnNextDocument.Attributes.Add("class", "rtl-flip-horizontal");
                    AddStyle(m_imgbtnNextDocument);
                    newCell = new TableCell();
                    newCell.ID = "btnNextDoc";
                    newCell.Controls.Add(m_imgbtnNextDocument);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_documentNavigationSeparator = new TableCell();
                    m_documentNavigationSeparator.Width = 10;
                    m_documentNavigationSeparator.ID = "documentNavSeparator";
                    m_documentNavigationSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_documentNavigationSeparator);

                    // The rendition control is a plain Image, so it never posts back. A click
                    // opens menuItemsDiv, which CreateRenditionOptions writes during Render, and
                    // moving the mouse off it calls waitHideDropDownMenu.
                    m_imgShowAlternateRendition.ToolTip = strRcShowAlternateRendition;
                    m_imgShowAlternateRendition.ImageUrl = GetImageURL("ShowAlternateRendition20x20.png");
                    m_imgShowAlternateRendition.Attributes.Add("onclick", "showDropDownMenu(this, 'menuItemsDiv')");
                    m_imgShowAlternateRendition.Attributes.Add("onmouseout", "waitHideDropDownMenu('menuItemsDiv')");
                    m_imgShowAlternateRendition.Attributes.Add("alt", string.Empty);
                    AddStyle(m_imgShowAlternateRendition);
                    // DropDownMenu.js supplies showDropDownMenu and waitHideDropDownMenu, used by
                    // this image and by the menu built in CreateRenditionOptions.
                    Page.ClientScript.RegisterClientScriptResource(typeof(ToolbarCtrl), typeof(ToolbarCtrl).Namespace + ".DropDownMenu.js");

                    HtmlLink dropDownMenuStyleSheetLink = new HtmlLink();
                    dropDownMenuStyleSheetLink.Href = Page.ClientScript.GetWebResourceUrl(typeof(ToolbarCtrl), typeof(ToolbarCtrl).Namespace + ".DropDownMenu.css");
                    dropDownMenuStyleSheetLink.Attributes.Add("rel", "stylesheet");
                    dropDownMenuStyleSheetLink.Attributes.Add("type", "text/css");
                    // The drop-down stylesheet link goes into the toolbar's own controls, ahead of
                    // the table that is added later in this method.
                    Controls.Add(dropDownMenuStyleSheetLink);

                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgShowAlternateRendition);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_revisionRenditionSeparator = new TableCell();
                    m_revisionRenditionSeparator.Width = 10;
                    m_revisionRenditionSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_revisionRenditionSeparator);

                    m_imgbtnViewOriginalDocument.ToolTip = strRcViewOriginalDocument;
                    m_imgbtnViewOriginalDocument.ImageUrl = GetImageURL("OriginalDoc20x20.png");
                    // Render also gives this button a PostBackUrl, so its post goes to
                    // ViewDocumentEx.aspx with the current document, revision and page in the
                    // query string.
                    m_imgbtnViewOriginalDocument.Click += new ImageClickEventHandler(OnViewOriginalDocument_Click);
                    AddStyle(m_imgbtnViewOriginalDocument);
                    m_imgbtnViewOriginalDocument.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnViewOriginalDocument);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_viewOriginalDocumentSeparator = new TableCell();
                    m_viewOriginalDocumentSeparator.Width = 10;
                    m_viewOriginalDocumentSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_viewOriginalDocumentSeparator);

                    // IDOL Hit Navigation
                    m_imgbtnFirstPageIDOLHit.ToolTip = strRcFirstPageIDOLHit;
                    // The four hit buttons mirror the page navigation group and forward to the
                    // viewer's IDOL hit methods. Last hit is the one tied to the hit navigation
                    // separator in RemoveButton.
                    m_imgbtnFirstPageIDOLHit.ImageUrl = GetImageURL("FirstPageIDOLHit20x20.png");
                    m_imgbtnFirstPageIDOLHit.Click += new ImageClickEventHandler(OnFirstPageIDOLHit_Click);
                    AddStyle(m_imgbtnFirstPageIDOLHit);
                    m_imgbtnFirstPageIDOLHit.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnFirstPageIDOLHit);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnPreviousPageIDOLHit.ToolTip = strRcPreviousPageIDOLHit;
                    m_imgbtnPreviousPageIDOLHit.ImageUrl = GetImageURL("PreviousPageIDOLHit20x20.png");
                    m_imgbtnPreviousPageIDOLHit.Click += new ImageClickEventHandler(OnPreviousPageIDOLHit_Click);
                    AddStyle(m_imgbtnPreviousPageIDOLHit);
                    m_imgbtnPreviousPageIDOLHit.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnPreviousPageIDOLHit);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnNextPageIDOLHit.ToolTip = strRcNextPageIDOLHit;
                    m_imgbtnNextPageIDOLHit.ImageUrl = GetImageURL("NextPageIDOLHit20x20.png");
                    m_imgbtnNextPageIDOLHit.Click += new ImageClickEventHandler(OnNextPageIDOLHit_Click);
                    AddStyle(m_imgbtnNextPageIDOLHit);
                    m_imgbtnNextPageIDOLHit.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnNextPageIDOLHit);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_imgbtnLastPageIDOLHit.ToolTip = strRcLastPageIDOLHit;
                    m_imgbtnLastPageIDOLHit.ImageUrl = GetImageURL("LastPageIDOLHit20x20.png");
                    m_imgbtnLastPageIDOLHit.Click += new ImageClickEventHandler(OnLastPageIDOLHit_Click);
                    AddStyle(m_imgbtnLastPageIDOLHit);
                    m_imgbtnLastPageIDOLHit.Attributes.Add("class", "rtl-flip-horizontal");
                    newCell = new TableCell();
                    newCell.Controls.Add(m_imgbtnLastPageIDOLHit);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    m_idolNavigationSeparator = new TableCell();
                    m_idolNavigationSeparator.Width = 10;
                    m_idolNavigationSeparator.Controls.Add(new LiteralControl("<div class='toolbar-separator'></div>"));
                    newRow.Cells.Add(m_idolNavigationSeparator);

                    // Create Annotations
                    if (this.AnnotationTypes.Count > 0 && !this.m_ViewerCtrl.FromDKT) {
                        // The fixed id toggleAnnotationButton is set through the raw attribute
                        // collection, giving client script a handle that does not depend on the
                        // naming container's ClientID.
                        m_imagebtnCreateAnnotation.Attributes.Add("id", "toggleAnnotationButton");
                        m_imagebtnCreateAnnotation.ToolTip = MeldanixWebControl.Localize("STR_RC_TOGGLEANNOTATION", EscapeType.None, Array.Empty<object>());
                        m_imagebtnCreateAnnotation.ImageUrl = GetImageURL("Annotation_Highlight_20x20.png");
                        // The format string has no placeholders, so the result is the literal
                        // script text. Returning false keeps the click from posting back.
                        m_imagebtnCreateAnnotation.OnClientClick = string.Format("enterSelectionMode(); return false;", Array.Empty<object>());
                        AddStyle(m_imagebtnCreateAnnotation);
                        m_imagebtnCreateAnnotation.Attributes.Add("class", "rtl-flip-horizontal");
                        newCell = new TableCell();
                        newCell.Controls.Add(m_imagebtnCreateAnnotation);
                        newRow.Cells.Add(newCell);
                        newCell.Dispose();

                        m_annotationsDropDown.Attributes.Add("id", "annotationTypes");
                        // Items are added in list order with no duplicate check, so repeated
                        // entries in AnnotationTypes appear more than once in the drop-down.
                        foreach (var annotationType in this.AnnotationTypes) {
                            ListItem annotationTypeItem = new ListItem();
                            // Convert.ToString turns a missing name or id into an empty string, so
                            // such an item still appears in the list.
                            annotationTypeItem.Text = Convert.ToString(annotationType["name"]);
                            annotationTypeItem.Value = Convert.ToString(annotationType["id"]);
                            m_annotationsDropDown.Items.Add(annotationTypeItem);
                        }

                        newCell = new TableCell();
                        newCell.Controls.Add(m_annotationsDropDown);
                        newRow.Cells.Add(newCell);
                        newCell.Dispose();
                    }

                    newCell = new TableCell();
                    // This empty cell takes the remaining width so the buttons stay packed at the
                    // start of the row.
                    newCell.Width = Unit.Percentage(100);
                    newRow.Cells.Add(newCell);
                    newCell.Dispose();

                    ///
                    /// Create the Table that will be added to the Record Center Document Viewer's Toolbar Container
                    ///
                    m_tblToolBarTable = new Table();
                    // CellPadding 1 and CellSpacing 0 keep the buttons tightly packed. The table
                    // spans the full width so the trailing filler cell can take up the leftover
                    // space.
                    m_tblToolBarTable.CellPadding = 1;
                    m_tblToolBarTable.CellSpacing = 0;
                    m_tblToolBarTable.Style.Add("border-collapse", "separate");
                    m_tblToolBarTable.Width = Unit.Percentage(100);
                    m_tblToolBarTable.Rows.Add(newRow);

                    // Add the CurrentCell to the page
                    Controls.Add(m_tblToolBarTable);
                    // This script looks up the cells by "{ClientID}_btnPrevDoc",
                    // "{ClientID}_btnNextDoc" and "{ClientID}_documentNavSeparator", so those cell
                    // IDs must match. If SourceList is undefined or holds at most one document,
                    // the previous/next document buttons and their separator are hidden on the
                    // client.
                    Controls.Add(new LiteralControl(string.Format(@"
                        <script type=""text/javascript"">
                            $OB(""#{0}"").disableSelection();
                            if (!SourceList || SourceList.count() <= 1)
                            {{
                                document.getElementById(""{1}_btnPrevDoc"").style.display = ""none"";
                                document.getElementById(""{1}_btnNextDoc"").style.display = ""none"";
                                document.getElementById(""{1}_documentNavSeparator"").style.display = ""none"";
                            }}
                        </script>", newRow.ClientID, this.ClientID)));

                    // Disable Certain events, which have to be disabled on pageLoad
                    DisableButton(ViewerActions.Overlay | ViewerActions.FindPrevious);
                } else {
                    // The message is the fixed text set by ValidateProperties. The paragraph gets
                    // the id errMsg so the script after it can disable selection on it.
                    Controls.Add(new LiteralControl(string.Format(@"<p id=""errMsg"">{0}</p><script type=""text/javascript"">$OB(""#errMsg"").disableSelection();</script>", m_strUserErrorMessage)));
                }
            } catch (Exception e) {
                // Any exception while building is logged and not rethrown, so the page still
                // renders. A failure before the table is added leaves the toolbar with no buttons.
                Logging.ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Contains("toolbarButton") also matches "legacy-toolbarButton", so the class is appended
        /// at most once. The Replace removes the substring "disabled" wherever it occurs in the
        /// class string.
        /// </summary>
        private void AddStyle(Image imgButton) {
            if (!imgButton.CssClass.Contains("toolbarButton")) {
                // The leading space keeps the added class separate from whatever CssClass already
                // holds.
                imgButton.CssClass += " legacy-toolbarButton";
            }

            imgButton.CssClass = imgButton.CssClass.Replace("disabled", string.Empty);
            // Style.Add replaces an earlier border-width value, so repeated calls leave a single
            // 1px entry.
            imgButton.Style.Add("border-width", "1px");
        }

        /// <summary>
        /// ImageButton derives from Image. For arguments typed as ImageButton, overload resolution
        /// picks this more specific overload.
        /// </summary>
        private void AddStyle(ImageButton imgButton) {
            if (!imgButton.CssClass.Contains("toolbarButton")) {
                imgButton.CssClass += " legacy-toolbarButton";
            }

            imgButton.CssClass = imgButton.CssClass.Replace("disabled", string.Empty);
            imgButton.Style.Add("border-width", "1px");

        }

        /// <summary>
        /// The Image overload also sets a default cursor, because the plain Image is given a
        /// pointer cursor when the options menu is enabled.
        /// </summary>
        private void AddDisabledStyle(Image imgButton) {
            // A plain Image has no server click, so removing its client handlers is what stops a
            // disabled image from reacting to the mouse.
            imgButton.Style.Add("cursor", "default");
            imgButton.Attributes.Remove("onclick");
            imgButton.Attributes.Remove("onmouseover");
            imgButton.Attributes.Remove("onmouseout");

            if (!imgButton.CssClass.Contains("legacy-toolbarButton")) {
                imgButton.CssClass += " legacy-toolbarButton";
            }
            if (!imgButton.CssClass.Contains("disabled")) {
                // For example, a class of " legacy-toolbarButton" becomes " legacy-toolbarButton
                // disabled". Calling again changes nothing, because both Contains checks now
                // succeed.
                imgButton.CssClass += " disabled";
            }

            imgButton.Style.Add("border-width", "1px");
        }

        /// <summary>
        /// This only strips the "disabled" class. Client handlers removed by AddDisabledStyle are
        /// not restored here, which is why enabling ShowTextSearchOptionsMenu adds its onclick and
        /// onkeypress back explicitly.
        /// </summary>
        private void RemoveDisabledStyle(ImageButton imgButton) {
            if (imgButton.CssClass.Contains("disabled")) {
                // For example, " legacy-toolbarButton disabled" becomes " legacy-toolbarButton ",
                // with the surrounding spaces left in place.
                imgButton.CssClass = imgButton.CssClass.Replace("disabled", string.Empty);
            }
        }

        /// <summary>
        /// Unlike the Image overload, this leaves the cursor unchanged. The caller's Enabled =
        /// false is what keeps the button from posting back.
        /// </summary>
        private void AddDisabledStyle(ImageButton imgButton) {
            imgButton.Attributes.Remove("onclick");
            imgButton.Attributes.Remove("onmouseover");
            imgButton.Attributes.Remove("onmouseout");

            if (!imgButton.CssClass.Contains("legacy-toolbarButton")) {
                imgButton.CssClass += " legacy-toolbarButton";
            }
            if (!imgButton.CssClass.Contains("disabled")) {
                imgButton.CssClass += " disabled";
            }

            imgButton.Style.Add("border-width", "1px");
        }

        /// <summary>
        /// The search input only loses its client handlers here. Its greyed look comes from the
        /// Disabled flag and the background colour set by the caller.
        /// </summary>
        private void AddDisabledStyle(HtmlGenericControl imgButton) {
            // The search input has no CSS class handling; removing its mouse and click handlers is
            // all this overload does.
            imgButton.Attributes.Remove("onclick");
            imgButton.Attributes.Remove("onmouseover");
            imgButton.Attributes.Remove("onmouseout");
        }

        /// <summary>
        /// The only requirement checked is a non-empty ControlViewerId. When it fails,
        /// CreateChildControls renders m_strUserErrorMessage in place of the toolbar.
        /// </summary>
        private bool ValidateProperties() {
            bool ValidProperties = true;

            if (m_strViewerCtrlId.Length == 0) {
                ValidProperties = false;
                // The message is fixed text and is not localised. CreateChildControls writes it
                // into a paragraph with id errMsg.
                m_strUserErrorMessage = "Invalid Viewer Control Id";
            }

            return ValidProperties;
        }

        /// <summary>
        /// The result is "all" for null or unrecognised input. A case-insensitive "currentPage" is
        /// normalised to that exact spelling. A single page or a range is kept as given: "5" stays
        /// "5", "3-7" stays "3-7", and "2-" or "a" become "all". A reversed range such as "7-3"
        /// passes here and is rejected only by the client Print().
        /// </summary>
        private string GetDefaultPrintRange(string val) {
            string value = "all";
            if (null != val) {
                // In .NET, \d without RegexOptions.ECMAScript matches any Unicode decimal digit,
                // while the client regex in ValidatePrintRange matches only ASCII digits.
                Regex printRangeExp = new Regex(@"^(\d+(-\d+)?)$");
                // currentPage is checked before the pattern, so an input such as "CURRENTPAGE" is
                // normalised rather than falling through to "all".
                if (val.Equals("currentPage", StringComparison.InvariantCultureIgnoreCase)) {
                    value = "currentPage";
                } else if (printRangeExp.IsMatch(val)) {
                    value = val;
                }
            }
            return value;
        }

        /// <summary>
        /// Images are embedded resources, and IconLocationPathSuffix selects the icon set folder.
        /// For example, an empty suffix gives
        /// "Meldanix.Controls.Web.Viewer.ToolbarImages.Print20x20.png".
        /// </summary>
        private string GetImageURL(string imageFileName) {
            string resourcePath = string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.{1}", IconLocationPathSuffix, imageFileName);
            // GetType() returns the runtime type, so a subclass in another assembly would resolve
            // these resources against its own assembly.
            return Page.ClientScript.GetWebResourceUrl(GetType(), resourcePath);
        }

        /// <summary>
        /// The click handlers only forward to the viewer. Button state that follows from the new
        /// viewer state comes from the viewer's Enable, Disable, Press and Depress events and from
        /// the zoom checks in Render.
        /// </summary>
        private void OnFirstPage_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoFirstPage();
        }

        private void OnPreviousPage_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoPreviousPage();
        }

        private void OnNextPage_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoNextPage();
        }

        private void OnLastPage_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoLastPage();
        }

        /// <summary>
        /// The viewer method runs with the document currently shown; the matching URL for the
        /// original document is built separately in Render.
        /// </summary>
        private void OnViewOriginalDocument_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.ViewOriginalDocument();
        }

        /// <summary>
        /// The four IDOL hit handlers follow the same shape as the page navigation handlers, each
        /// forwarding to the matching viewer method.
        /// </summary>
        private void OnFirstPageIDOLHit_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoFirstPageIDOLHit();
        }

        private void OnPreviousPageIDOLHit_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoPreviousPageIDOLHit();
        }

        private void OnNextPageIDOLHit_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoNextPageIDOLHit();
        }

        private void OnLastPageIDOLHit_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.GotoLastPageIDOLHit();
        }

        /// <summary>
        /// The three fit handlers switch the viewer's sizing mode. The pressed look of the matching
        /// button comes through PressButton and DepressButton.
        /// </summary>
        private void OnActualSize_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.ActualSize();
        }

        private void OnFitWindow_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.FitWindow();
        }

        private void OnFitWidth_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.FitWidth();
        }

        /// <summary>
        /// Render runs after this handler, so the zoom change made here is already reflected when
        /// the zoom buttons are enabled or disabled for the response.
        /// </summary>
        private void OnZoomIn_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.ZoomIn();
        }

        private void OnZoomOut_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.ZoomOut();
        }

        /// <summary>
        /// Which of the two rotate buttons reaches this handler depends on Locale.IsRTL at the time
        /// the buttons are built.
        /// </summary>
        private void OnRotateClockwise_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.RotateCW();
        }

        private void OnRotateCounterClockwise_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.RotateCCW();
        }

        /// <summary>
        /// After the toggle, the overlay button's selected look depends on an
        /// EnableButton(OverlayOnOff) call reading the viewer's OverlayOn.
        /// </summary>
        private void OnOverlay_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null)) {
                m_ViewerCtrl.OverlayToggle();
            }
        }

        private void OnPrint_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.Print();
        }

        /// <summary>
        /// m_strInternalTextSearchValue has already been updated by LoadPostData in this postback,
        /// so the search uses the text currently in the box.
        /// </summary>
        private void OnFindNext_Click(Object sender, ImageClickEventArgs e) {
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.FindNext(m_strInternalTextSearchValue);
        }

        private void OnFindPrev_Click(Object sender, ImageClickEventArgs e) {
            // Find Previous searches with the same stored text as Find Next, so both directions
            // always use the latest posted value.
            if ((m_ViewerCtrl != null))
                m_ViewerCtrl.FindPrev(m_strInternalTextSearchValue);
        }

        /// <summary>
        /// These public wrappers let outside code drive button state directly, without raising the
        /// events.
        /// </summary>
        public void Public_ToolbarCtrl_PressButton(ViewerActions nButton) {
            ToolbarCtrl_PressButton(nButton);
        }

        public void Public_ToolbarCtrl_DepressButton(ViewerActions nButton) {
            // Each wrapper calls the private handler directly. Other subscribers to the toolbar's
            // events are not notified.
            ToolbarCtrl_DepressButton(nButton);
        }

        public void Public_ToolbarCtrl_EnableButton(ViewerActions nButton) {
            ToolbarCtrl_EnableButton(nButton);
        }

        public void Public_ToolbarCtrl_DisableButton(ViewerActions nButton) {
            ToolbarCtrl_DisableButton(nButton);
        }

        public void Public_ToolbarCtrl_RemoveButton(ViewerActions nButton) {
            ToolbarCtrl_RemoveButton(nButton);
        }

        /// <summary>
        /// Each call appends " selected" again, so pressing the same button twice leaves the class
        /// listed twice. Depress changes only images and does not remove the class.
        /// </summary>
        private void ToolbarCtrl_PressButton(ViewerActions nButton) {
            // If the viewer raises an event before the toolbar has built itself, building first
            // means CreateChildControls' own ImageUrl and CssClass assignments happen before the
            // state set here, not after it.
            this.EnsureChildControls();

            // ViewerActions is a flag set; any bit overlap with the argument selects the button.
            // One call can therefore affect several buttons.
            if ((nButton & ViewerActions.ActualSize) > 0)
                m_imgbtnActualSize.CssClass += " selected";
            if ((nButton & ViewerActions.FitWidth) > 0)
                m_imgbtnFitWidth.CssClass += " selected";
            if ((nButton & ViewerActions.FitWindow) > 0)
                m_imgbtnFitWindow.CssClass += " selected";
            if ((nButton & ViewerActions.OverlayOnOff) > 0)
                m_imgbtnOverlay.CssClass += " selected";
        }

        private void ToolbarCtrl_DepressButton(ViewerActions nButton) {
            this.EnsureChildControls();

            if ((nButton & ViewerActions.ActualSize) > 0)
                m_imgbtnActualSize.ImageUrl = GetImageURL("FitActual20x20.png");
            // For example, Depress with FitWidth replaces the initial FitWidthGrey image with
            // FitWidth20x20.
            if ((nButton & ViewerActions.FitWidth) > 0)
                m_imgbtnFitWidth.ImageUrl = GetImageURL("FitWidth20x20.png");
            if ((nButton & ViewerActions.FitWindow) > 0)
                m_imgbtnFitWindow.ImageUrl = GetImageURL("FitWindow20x20.png");
            if ((nButton & ViewerActions.OverlayOnOff) > 0)
                m_imgbtnOverlay.ImageUrl = GetImageURL("Overlay20x20.png");
        }

        /// <summary>
        /// Enabled is set and the "disabled" class is removed. The normal (non-grey) image is
        /// restored for each button whose flag is present.
        /// </summary>
        private void ToolbarCtrl_EnableButton(ViewerActions nButton) {
            // Building first follows the same reasoning as in ToolbarCtrl_PressButton, so
            // CreateChildControls cannot later overwrite the enabled state set here.
            this.EnsureChildControls();

            // Each flag is tested on its own, so EnableButton(ZoomIn | ZoomOut) enables both
            // buttons in one call.
            if ((nButton & ViewerActions.ActualSize) > 0) {
                m_imgbtnActualSize.Enabled = true;
                m_imgbtnActualSize.ImageUrl = GetImageURL("FitActual20x20.png");
                RemoveDisabledStyle(m_imgbtnActualSize);
            }
            // Enabling Find Next on the server sets the normal image. The client EnableNextSearch
            // does the same in the browser when a key is typed in the search box.
            if ((nButton & ViewerActions.FindNext) > 0) {
                m_imgbtnFindNextTextSearch.Enabled = true;
                m_imgbtnFindNextTextSearch.ImageUrl = GetImageURL("GoToNextTextsearch20x20.png");
                RemoveDisabledStyle(m_imgbtnFindNextTextSearch);
            }
            if ((nButton & ViewerActions.FindPrevious) > 0) {
                m_imgbtnFindPreviousTextSearch.Enabled = true;
                m_imgbtnFindPreviousTextSearch.ImageUrl = GetImageURL("GoToPrevTextsearch20x20.png");
                RemoveDisabledStyle(m_imgbtnFindPreviousTextSearch);
                // AddStyle re-adds the base class and border after RemoveDisabledStyle, because
                // Find Previous starts out disabled from page load.
                AddStyle(m_imgbtnFindPreviousTextSearch);
            }
            if ((nButton & ViewerActions.FirstPage) > 0) {
                m_imgbtnFirstPage.Enabled = true;
                m_imgbtnFirstPage.ImageUrl = GetImageURL("FirstPage20x20.png");
                RemoveDisabledStyle(m_imgbtnFirstPage);
            }
            if ((nButton & ViewerActions.FitWidth) > 0) {
                m_imgbtnFitWidth.Enabled = true;
                m_imgbtnFitWidth.ImageUrl = GetImageURL("FitWidth20x20.png");
                RemoveDisabledStyle(m_imgbtnFitWidth);
            }
            if ((nButton & ViewerActions.FitWindow) > 0) {
                m_imgbtnFitWindow.Enabled = true;
                m_imgbtnFitWindow.ImageUrl = GetImageURL("FitWindow20x20.png");
                RemoveDisabledStyle(m_imgbtnFitWindow);
            }
            if ((nButton & ViewerActions.LastPage) > 0) {
                m_imgbtnLastPage.Enabled = true;
                m_imgbtnLastPage.ImageUrl = GetImageURL("LastPage20x20.png");
                RemoveDisabledStyle(m_imgbtnLastPage);
            }
            if ((nButton & ViewerActions.NextPage) > 0) {
                m_imgbtnNextPage.Enabled = true;
                m_imgbtnNextPage.ImageUrl = GetImageURL("NextPage20x20.png");
                RemoveDisabledStyle(m_imgbtnNextPage);
            }
            if ((nButton & ViewerActions.OverlayOnOff) > 0) {
                m_imgbtnOverlay.Enabled = true;
                RemoveDisabledStyle(m_imgbtnOverlay);
                // The overlay button shows as selected only while the viewer reports the overlay
                // as on. Without a viewer, only the enabled state changes.
                if (m_ViewerCtrl != null) {
                    // For example, with OverlayOn true the class gains " selected" and then has
                    // the base class and border applied. With OverlayOn false the button is only
                    // enabled, without the selected class.
                    m_imgbtnOverlay.ImageUrl = GetImageURL("Overlay20x20.png");
                    if (m_ViewerCtrl.OverlayOn) {
                        m_imgbtnOverlay.CssClass += " selected";
                    }
                    AddStyle(m_imgbtnOverlay);
                }
            }
            if ((nButton & ViewerActions.PreviousPage) > 0) {
                m_imgbtnPreviousPage.Enabled = true;
                m_imgbtnPreviousPage.ImageUrl = GetImageURL("PreviousPage20x20.png");
                RemoveDisabledStyle(m_imgbtnPreviousPage);
            }
            if ((nButton & ViewerActions.Print) > 0) {
                m_imgPrint.Enabled = true;
                // The image switches back from PrintGrey20x20 to Print20x20, matching the initial
                // look from CreateChildControls.
                m_imgPrint.ImageUrl = GetImageURL("Print20x20.png");
                RemoveDisabledStyle(m_imgPrint);
            }
            if ((nButton & ViewerActions.RotateCW) > 0) {
                m_imgbtnRotateClockwise.Enabled = true;
                m_imgbtnRotateClockwise.ImageUrl = GetImageURL("RotateDocRight20x20.png");
                RemoveDisabledStyle(m_imgbtnRotateClockwise);
            }
            if ((nButton & ViewerActions.RotateCCW) > 0) {
                m_imgbtnRotateCounterClockwise.Enabled = true;
                m_imgbtnRotateCounterClockwise.ImageUrl = GetImageURL("RotateDocLeft20x20.png");
                RemoveDisabledStyle(m_imgbtnRotateCounterClockwise);
            }
            if ((nButton & ViewerActions.ShowTextSearchOptionsMenu) > 0) {
                m_imgTextSearchOptions.Enabled = true;
                m_imgTextSearchOptions.ImageUrl = GetImageURL("TextsearchOptions20x20.png");
                // The pointer cursor replaces the default cursor set by AddDisabledStyle, and the
                // three attributes put back the keyboard and click handlers that AddDisabledStyle
                // removed.
                m_imgTextSearchOptions.Style.Add("cursor", "pointer");
                m_imgTextSearchOptions.Attributes.Add("tabindex", "0");
                m_imgTextSearchOptions.Attributes.Add("onkeypress", "KeyPressTextSearchOptions(event);");
                m_imgTextSearchOptions.Attributes.Add("onclick", "TextSearchOptionsDiv(event);");
            }
            if ((nButton & ViewerActions.SearchTextBox) > 0) {
                // The client sees the disabled attribute and the grey background as a pair, so
                // both are reset together here and in DisableButton.
                m_txtTextSearchInput.Disabled = false;

                m_txtTextSearchInput.Style.Add("background-color", "#ffffff");
            }
            if ((nButton & ViewerActions.ZoomIn) > 0) {
                m_imgbtnZoomIn.Enabled = true;
                // The disabled class is removed before the image is reset; both happen before
                // Render reads the state.
                RemoveDisabledStyle(m_imgbtnZoomIn);
                m_imgbtnZoomIn.ImageUrl = GetImageURL("ZoomIn20x20.png");
            }
            if ((nButton & ViewerActions.ZoomOut) > 0) {
                m_imgbtnZoomOut.Enabled = true;
                RemoveDisabledStyle(m_imgbtnZoomOut);
                m_imgbtnZoomOut.ImageUrl = GetImageURL("ZoomOut20x20.png");
            }
            if ((nButton & ViewerActions.FirstPageIDOLHit) > 0) {
                m_imgbtnFirstPageIDOLHit.Enabled = true;
                // The IDOL hit buttons restore their non-grey images in the same way as the page
                // navigation buttons.
                RemoveDisabledStyle(m_imgbtnFirstPageIDOLHit);
                m_imgbtnFirstPageIDOLHit.ImageUrl = GetImageURL("FirstPageIDOLHit20x20.png");
            }
            if ((nButton & ViewerActions.LastPageIDOLHit) > 0) {
                m_imgbtnLastPageIDOLHit.Enabled = true;
                RemoveDisabledStyle(m_imgbtnLastPageIDOLHit);
                m_imgbtnLastPageIDOLHit.ImageUrl = GetImageURL("LastPageIDOLHit20x20.png");
            }
            if ((nButton & ViewerActions.PreviousPageIDOLHit) > 0) {
                m_imgbtnPreviousPageIDOLHit.Enabled = true;
                RemoveDisabledStyle(m_imgbtnPreviousPageIDOLHit);
                m_imgbtnPreviousPageIDOLHit.ImageUrl = GetImageURL("PreviousPageIDOLHit20x20.png");
            }
            if ((nButton & ViewerActions.NextPageIDOLHit) > 0) {
                m_imgbtnNextPageIDOLHit.Enabled = true;
                RemoveDisabledStyle(m_imgbtnNextPageIDOLHit);
                m_imgbtnNextPageIDOLHit.ImageUrl = GetImageURL("NextPageIDOLHit20x20.png");
            }
        }

        /// <summary>
        /// This is the mirror of EnableButton. Most buttons switch to their "Grey" image variant,
        /// while the fit and overlay buttons keep the same image and rely on the "disabled" class.
        /// </summary>
        private void ToolbarCtrl_DisableButton(ViewerActions nButton) {
            // Building first follows the same reasoning as in the other state handlers. The call
            // at the end of CreateChildControls reaches this method while the children are being
            // created.
            this.EnsureChildControls();

            if ((nButton & ViewerActions.ActualSize) > 0) {
                m_imgbtnActualSize.Enabled = false;
                m_imgbtnActualSize.ImageUrl = GetImageURL("FitActual20x20.png");
                // Actual Size keeps its normal image when disabled. Its disabled look comes only
                // from the class and the missing client handlers.
                AddDisabledStyle(m_imgbtnActualSize);
            }
            if ((nButton & ViewerActions.FindNext) > 0) {
                m_imgbtnFindNextTextSearch.Enabled = false;
                m_imgbtnFindNextTextSearch.ImageUrl = GetImageURL("GoToNextTextsearchGrey20x20.png");
                AddDisabledStyle(m_imgbtnFindNextTextSearch);
            }
            // This is the branch the page-load call at the end of CreateChildControls reaches, so
            // Find Previous renders with its grey image by default.
            if ((nButton & ViewerActions.FindPrevious) > 0) {
                m_imgbtnFindPreviousTextSearch.Enabled = false;
                m_imgbtnFindPreviousTextSearch.ImageUrl = GetImageURL("GoToPrevTextsearchGrey20x20.png");
                AddDisabledStyle(m_imgbtnFindPreviousTextSearch);
            }
            if ((nButton & ViewerActions.FirstPage) > 0) {
                m_imgbtnFirstPage.Enabled = false;
                m_imgbtnFirstPage.ImageUrl = GetImageURL("FirstPageGrey20x20.png");
                AddDisabledStyle(m_imgbtnFirstPage);
            }
            if ((nButton & ViewerActions.FitWidth) > 0) {
                m_imgbtnFitWidth.Enabled = false;
                // Disabling Fit Width sets the normal FitWidth20x20 image, not the Grey one it was
                // created with. The disabled look comes from the class that AddDisabledStyle adds.
                m_imgbtnFitWidth.ImageUrl = GetImageURL("FitWidth20x20.png");
                AddDisabledStyle(m_imgbtnFitWidth);
            }
            if ((nButton & ViewerActions.FitWindow) > 0) {
                m_imgbtnFitWindow.Enabled = false;
                m_imgbtnFitWindow.ImageUrl = GetImageURL("FitWindow20x20.png");
                AddDisabledStyle(m_imgbtnFitWindow);
            }
            if ((nButton & ViewerActions.LastPage) > 0) {
                m_imgbtnLastPage.Enabled = false;
                m_imgbtnLastPage.ImageUrl = GetImageURL("LastPageGrey20x20.png");
                AddDisabledStyle(m_imgbtnLastPage);
            }
            if ((nButton & ViewerActions.NextPage) > 0) {
                m_imgbtnNextPage.Enabled = false;
                m_imgbtnNextPage.ImageUrl = GetImageURL("NextPageGrey20x20.png");
                AddDisabledStyle(m_imgbtnNextPage);
            }
            if ((nButton & ViewerActions.OverlayOnOff) > 0) {
                m_imgbtnOverlay.Enabled = false;
                m_imgbtnOverlay.ImageUrl = GetImageURL("Overlay20x20.png");
                AddDisabledStyle(m_imgbtnOverlay);
            }
            if ((nButton & ViewerActions.PreviousPage) > 0) {
                m_imgbtnPreviousPage.Enabled = false;
                m_imgbtnPreviousPage.ImageUrl = GetImageURL("PreviousPageGrey20x20.png");
                AddDisabledStyle(m_imgbtnPreviousPage);
            }
            // Besides greying the image, AddDisabledStyle removes the onclick that opens the print
            // dialog, so the dialog cannot be opened from this button while it is disabled.
            if ((nButton & ViewerActions.Print) > 0) {
                m_imgPrint.Enabled = false;
                m_imgPrint.ImageUrl = GetImageURL("PrintGrey20x20.png");
                AddDisabledStyle(m_imgPrint);
            }
            if ((nButton & ViewerActions.RotateCW) > 0) {
                m_imgbtnRotateClockwise.Enabled = false;
                m_imgbtnRotateClockwise.ImageUrl = GetImageURL("RotateDocRightGrey20x20.png");
                AddDisabledStyle(m_imgbtnRotateClockwise);
            }
            if ((nButton & ViewerActions.RotateCCW) > 0) {
                m_imgbtnRotateCounterClockwise.Enabled = false;
                m_imgbtnRotateCounterClockwise.ImageUrl = GetImageURL("RotateDocLeftGrey20x20.png");
                AddDisabledStyle(m_imgbtnRotateCounterClockwise);
            }
            if ((nButton & ViewerActions.ShowTextSearchOptionsMenu) > 0) {
                m_imgTextSearchOptions.Enabled = false;
                m_imgTextSearchOptions.ImageUrl = GetImageURL("TextsearchOptionsGrey20x20.png");
                // The Image overload of AddDisabledStyle is used here, which also switches the
                // cursor to default.
                AddDisabledStyle(m_imgTextSearchOptions);
            }
            if ((nButton & ViewerActions.SearchTextBox) > 0) {
                // The Disabled flag renders a disabled attribute on the input, and browsers do not
                // submit the value of a disabled input.
                m_txtTextSearchInput.Disabled = true;

                m_txtTextSearchInput.Style.Add("background-color", "#e0e0e0");
                AddDisabledStyle(m_txtTextSearchInput);
            }
            if ((nButton & ViewerActions.ZoomIn) > 0) {
                m_imgbtnZoomIn.Enabled = false;
                // Render reaches this branch or the ZoomOut one whenever the current scale sits at
                // a zoom limit.
                m_imgbtnZoomIn.ImageUrl = GetImageURL("ZoomInGrey20x20.png");
                AddDisabledStyle(m_imgbtnZoomIn);
            }
            if ((nButton & ViewerActions.ZoomOut) > 0) {
                m_imgbtnZoomOut.Enabled = false;
                m_imgbtnZoomOut.ImageUrl = GetImageURL("ZoomOutGrey20x20.png");
                AddDisabledStyle(m_imgbtnZoomOut);
            }
            if ((nButton & ViewerActions.FirstPageIDOLHit) > 0) {
                m_imgbtnFirstPageIDOLHit.Enabled = false;
                // The IDOL hit buttons switch to their Grey images, in the same way as the page
                // navigation buttons.
                m_imgbtnFirstPageIDOLHit.ImageUrl = GetImageURL("FirstPageIDOLHitGrey20x20.png");
                AddDisabledStyle(m_imgbtnFirstPageIDOLHit);
            }
            if ((nButton & ViewerActions.LastPageIDOLHit) > 0) {
                m_imgbtnLastPageIDOLHit.Enabled = false;
                m_imgbtnLastPageIDOLHit.ImageUrl = GetImageURL("LastPageIDOLHitGrey20x20.png");
                AddDisabledStyle(m_imgbtnLastPageIDOLHit);
            }
            if ((nButton & ViewerActions.PreviousPageIDOLHit) > 0) {
                m_imgbtnPreviousPageIDOLHit.Enabled = false;
                m_imgbtnPreviousPageIDOLHit.ImageUrl = GetImageURL("PreviousPageIDOLHitGrey20x20.png");
                AddDisabledStyle(m_imgbtnPreviousPageIDOLHit);
            }
            if ((nButton & ViewerActions.NextPageIDOLHit) > 0) {
                m_imgbtnNextPageIDOLHit.Enabled = false;
                m_imgbtnNextPageIDOLHit.ImageUrl = GetImageURL("NextPageIDOLHitGrey20x20.png");
                AddDisabledStyle(m_imgbtnNextPageIDOLHit);
            }
        }

        /// <summary>
        /// Controls are removed from their cells, not hidden. A group's separator is removed
        /// together with one chosen button of that group, for example Last Page for page navigation
        /// or Zoom Out for zooming. Removing other buttons leaves the separator in place. The
        /// Parent checks make a repeated removal a no-op.
        /// </summary>
        private void ToolbarCtrl_RemoveButton(ViewerActions nButton) {
            // Building first makes sure every button has its parent cell, so the Parent checks
            // below find it.
            this.EnsureChildControls();

            // Only the button leaves its cell; the cell stays in the row and renders empty.
            // Separators are whole cells, so they leave the row entirely.
            if ((nButton & ViewerActions.ActualSize) > 0)
                if ((m_imgbtnActualSize.Parent != null))
                    m_imgbtnActualSize.Parent.Controls.Remove(m_imgbtnActualSize);

            // Removing Find Next also removes the text search separator. The search box and Find
            // Previous stay unless their own flags are given as well.
            if ((nButton & ViewerActions.FindNext) > 0)
                if ((m_imgbtnFindNextTextSearch.Parent != null)) {
                    m_imgbtnFindNextTextSearch.Parent.Controls.Remove(m_imgbtnFindNextTextSearch);

                    if (m_textSearchSeparator.Parent != null
                            && m_textSearchSeparator.Parent.Controls.Contains(m_textSearchSeparator)) {
                        m_textSearchSeparator.Parent.Controls.Remove(m_textSearchSeparator);
                    }
                }
            if ((nButton & ViewerActions.FindPrevious) > 0)
                if ((m_imgbtnFindPreviousTextSearch.Parent != null))
                    m_imgbtnFindPreviousTextSearch.Parent.Controls.Remove(m_imgbtnFindPreviousTextSearch);
            if ((nButton & ViewerActions.FirstPage) > 0)
                if ((m_imgbtnFirstPage.Parent != null))
                    m_imgbtnFirstPage.Parent.Controls.Remove(m_imgbtnFirstPage);
            if ((nButton & ViewerActions.FitWidth) > 0)
                if ((m_imgbtnFitWidth.Parent != null))
                    m_imgbtnFitWidth.Parent.Controls.Remove(m_imgbtnFitWidth);
            // Fit Window is the fit button that takes the fit separator with it. Removing only
            // Actual Size and Fit Width leaves the separator in place.
            if ((nButton & ViewerActions.FitWindow) > 0)
                if ((m_imgbtnFitWindow.Parent != null)) {
                    m_imgbtnFitWindow.Parent.Controls.Remove(m_imgbtnFitWindow);
                    // The Parent check covers a separator that was never added or was already
                    // removed, and the Contains check confirms it is still in that parent's
                    // collection.
                    if (m_fitSeparator.Parent != null && m_fitSeparator.Parent.Controls.Contains(m_fitSeparator)) {
                        m_fitSeparator.Parent.Controls.Remove(m_fitSeparator);
                    }
                }


            if ((nButton & ViewerActions.LastPage) > 0)
                if ((m_imgbtnLastPage.Parent != null)) {
                    m_imgbtnLastPage.Parent.Controls.Remove(m_imgbtnLastPage);
                    if (m_pageNavigationSeparator.Parent != null
                            && m_pageNavigationSeparator.Parent.Controls.Contains(m_pageNavigationSeparator)) {
                        m_pageNavigationSeparator.Parent.Controls.Remove(m_pageNavigationSeparator);
                    }
                }
            if ((nButton & ViewerActions.NextPage) > 0)
                if ((m_imgbtnNextPage.Parent != null))
                    m_imgbtnNextPage.Parent.Controls.Remove(m_imgbtnNextPage);
            // Removing the overlay button also removes the overlay separator, because the button
            // is the only member of its group.
            if ((nButton & ViewerActions.OverlayOnOff) > 0)
                if ((m_imgbtnOverlay.Parent != null)) {
                    m_imgbtnOverlay.Parent.Controls.Remove(m_imgbtnOverlay);

                    if (m_overlaySeparator.Parent != null
                            && m_overlaySeparator.Parent.Controls.Contains(m_overlaySeparator)) {
                        m_overlaySeparator.Parent.Controls.Remove(m_overlaySeparator);
                    }
                }
            if ((nButton & ViewerActions.PreviousPage) > 0)
                if ((m_imgbtnPreviousPage.Parent != null))
                    m_imgbtnPreviousPage.Parent.Controls.Remove(m_imgbtnPreviousPage);
            // Removing Print also takes its separator. Render still writes the print dialog
            // script.
            if ((nButton & ViewerActions.Print) > 0)
                if ((m_imgPrint.Parent != null)) {
                    m_imgPrint.Parent.Controls.Remove(m_imgPrint);

                    if (m_printSeparator.Parent != null
                            && m_printSeparator.Parent.Controls.Contains(m_printSeparator)) {
                        m_printSeparator.Parent.Controls.Remove(m_printSeparator);
                    }
                }
            if ((nButton & ViewerActions.RotateCW) > 0)
                if ((m_imgbtnRotateClockwise.Parent != null))
                    m_imgbtnRotateClockwise.Parent.Controls.Remove(m_imgbtnRotateClockwise);
            // Removal is keyed to the field, so RemoveButton(RotateCCW) removes the left-hand
            // button even in right-to-left mode, where that button calls RotateCW.
            if ((nButton & ViewerActions.RotateCCW) > 0)
                if ((m_imgbtnRotateCounterClockwise.Parent != null)) {
                    m_imgbtnRotateCounterClockwise.Parent.Controls.Remove(m_imgbtnRotateCounterClockwise);

                    if (m_rotateSeparator.Parent != null
                            && m_rotateSeparator.Parent.Controls.Contains(m_rotateSeparator)) {
                        m_rotateSeparator.Parent.Controls.Remove(m_rotateSeparator);
                    }
                }
            // Only the input element is taken out. The search scripts and the Find buttons stay
            // unless their own flags are given.
            if ((nButton & ViewerActions.SearchTextBox) > 0)
                if ((m_txtTextSearchInput.Parent != null))
                    m_txtTextSearchInput.Parent.Controls.Remove(m_txtTextSearchInput);
            if ((nButton & ViewerActions.ShowTextSearchOptionsMenu) > 0) {
                if ((m_imgTextSearchOptions.Parent != null))
                    m_imgTextSearchOptions.Parent.Controls.Remove(m_imgTextSearchOptions);
            }
            if ((nButton & ViewerActions.ZoomIn) > 0) {
                if ((m_imgbtnZoomIn.Parent != null))
                    m_imgbtnZoomIn.Parent.Controls.Remove(m_imgbtnZoomIn);
            }
            // Zoom Out is the zoom button tied to the zoom separator. Removing only Zoom In leaves
            // the separator.
            if ((nButton & ViewerActions.ZoomOut) > 0)
                if ((m_imgbtnZoomOut.Parent != null)) {
                    m_imgbtnZoomOut.Parent.Controls.Remove(m_imgbtnZoomOut);

                    if (m_zoomSeparator.Parent != null
                            && m_zoomSeparator.Parent.Controls.Contains(m_zoomSeparator)) {
                        m_zoomSeparator.Parent.Controls.Remove(m_zoomSeparator);
                    }
                }
            // The rendition image and its separator go together. The menu div is still written by
            // CreateRenditionOptions at render time.
            if ((nButton & ViewerActions.ShowRenditionsMenu) > 0)
                if ((m_imgShowAlternateRendition.Parent != null)) {
                    m_imgShowAlternateRendition.Parent.Controls.Remove(m_imgShowAlternateRendition);

                    if (m_revisionRenditionSeparator.Parent != null
                            && m_revisionRenditionSeparator.Parent.Controls.Contains(m_revisionRenditionSeparator)) {
                        m_revisionRenditionSeparator.Parent.Controls.Remove(m_revisionRenditionSeparator);
                    }
                }
            if ((nButton & ViewerActions.FirstPageIDOLHit) > 0) {
                if ((m_imgbtnFirstPageIDOLHit.Parent != null))
                    m_imgbtnFirstPageIDOLHit.Parent.Controls.Remove(m_imgbtnFirstPageIDOLHit);
            }
            // Last hit is the IDOL hit button tied to the hit navigation separator. The other
            // three hit buttons leave it in place.
            if ((nButton & ViewerActions.LastPageIDOLHit) > 0)
                if ((m_imgbtnLastPageIDOLHit.Parent != null)) {
                    m_imgbtnLastPageIDOLHit.Parent.Controls.Remove(m_imgbtnLastPageIDOLHit);

                    if (m_idolNavigationSeparator.Parent != null
                            && m_idolNavigationSeparator.Parent.Controls.Contains(m_idolNavigationSeparator)) {
                        m_idolNavigationSeparator.Parent.Controls.Remove(m_idolNavigationSeparator);
                    }
                }
            if ((nButton & ViewerActions.NextPageIDOLHit) > 0) {
                if ((m_imgbtnNextPageIDOLHit.Parent != null))
                    m_imgbtnNextPageIDOLHit.Parent.Controls.Remove(m_imgbtnNextPageIDOLHit);
            }
            if ((nButton & ViewerActions.PreviousPageIDOLHit) > 0) {
                if ((m_imgbtnPreviousPageIDOLHit.Parent != null))
                    m_imgbtnPreviousPageIDOLHit.Parent.Controls.Remove(m_imgbtnPreviousPageIDOLHit);
            }
            // The view-original button and its separator go together, because the button is the
            // only member of its group.
            if ((nButton & ViewerActions.ViewOriginalDocument) > 0) {
                if ((m_imgbtnViewOriginalDocument.Parent != null)) {
                    m_imgbtnViewOriginalDocument.Parent.Controls.Remove(m_imgbtnViewOriginalDocument);

                    if (m_viewOriginalDocumentSeparator.Parent != null
                            && m_viewOriginalDocumentSeparator.Parent.Controls.Contains(m_viewOriginalDocumentSeparator)) {
                        m_viewOriginalDocumentSeparator.Parent.Controls.Remove(m_viewOriginalDocumentSeparator);
                    }
                }
            }

            if ((nButton & ViewerActions.ToggleTextAnnotations) > 0) {
                if ((m_imagebtnCreateAnnotation.Parent != null)) {
                    m_imagebtnCreateAnnotation.Parent.Controls.Remove(m_imagebtnCreateAnnotation);
                    // The annotation drop-down is removed together with its toggle button. Both
                    // exist only when CreateChildControls added them, which is guarded by the
                    // Parent check on the button.
                    m_annotationsDropDown.Parent.Controls.Remove(m_annotationsDropDown);
                }
            }
        }

        /// <summary>
        /// Post values are read straight from Request.Form rather than view state. A missing
        /// StartColumn or EndColumn converts to 0, which keeps the default of 1. A non-numeric
        /// value throws a FormatException, which Render catches. A missing checkbox value converts
        /// to false.
        /// </summary>
        private string CreateTextSearchOptions() {
            // Return Post Data
            if (Convert.ToInt64(Context.Request.Form["StartColumn"]) > 0)
                m_nStartColumn = Convert.ToInt64(Context.Request.Form["StartColumn"]);
            // For example, a posted StartColumn of "5" and EndColumn of "20" set the bounds to 5
            // and 20. Each value is converted twice, once for the test and once for the
            // assignment.
            if (Convert.ToInt64(Context.Request.Form["EndColumn"]) > 0)
                m_nEndColumn = Convert.ToInt64(Context.Request.Form["EndColumn"]);

            // For example, a posted CheckBoxSearch of "true" makes the popup open with the column
            // box ticked and both column inputs enabled. "false" or a missing value gives an
            // unticked box and disabled inputs.
            m_bChecked = Convert.ToBoolean(Context.Request.Form["CheckBoxSearch"]);

            // The description is stored exactly as posted. CreateTextSearchInputs
            // attribute-encodes it before writing it back into the page.
            reportChecked = Convert.ToBoolean(Context.Request.Form["CheckBoxReport"]);
            reportDescText = Context.Request.Form["ReportDescription"];
            // An empty string would make Convert.ToInt64 throw, so empty or missing line counts
            // are mapped to 0 first.
            linesBefore = string.IsNullOrEmpty(Context.Request.Form["NumLinesBefore"]) ? 0 : Convert.ToInt64(Context.Request.Form["NumLinesBefore"]);
            // For example, "3" gives 3 lines and an empty field gives 0, while a non-numeric value
            // still throws from Convert.ToInt64.
            linesAfter = string.IsNullOrEmpty(Context.Request.Form["NumLinesAfter"]) ? 0 : Convert.ToInt64(Context.Request.Form["NumLinesAfter"]);

            // The capacity is only an initial size and grows as needed.
            StringBuilder textSearchOptions = new StringBuilder(4500);

            // The script is built with AppendFormat, so every literal JavaScript brace is doubled
            // ({{ and }}), and only the single-brace tokens are replaced. The arguments are
            // positional up to {11}, so adding a value means appending it at the end and using the
            // next free index. A single unescaped brace anywhere in this block makes AppendFormat
            // throw a FormatException, which the catch in Render turns into plain text output.
            textSearchOptions.AppendFormat(
@"
            <script type=""text/javascript"">
            
            function KeyPressTextSearchOptions(event)
            {{
                var evt = $OB.getOBEvent(event);
                if (evt.which == Keyboard.keycode.enter)
                {{
                    TextSearchOptionsDiv(evt);
                    evt.stopPropagation();
                    evt.preventDefault();
                }}
            }}
            
            // Create the Div to handle the text search options
            function TextSearchOptionsDiv(ev)
            {{
                ev = ev || event;
                if(document.getElementById('divTextSearchOptions') == null)
                {{
                    var oTable = document.createElement(""div"");
                    oTable.id='divTextSearchOptions';
                    oTable.className ='divTextSearchOptions flexColumn fullTextPopup';

                    var innerHTML = ""<div class='tableFlex'><label class='fullTextPopupTitle panelTitle'>{0}</label>"";
                    innerHTML += ""<table>"";
                    innerHTML += ""<tr><td colspan='2'><input type='checkbox' class='checkbox' name='chkSearch' id='chkSearch' onclick='EnableInputs()' {2} /><label for='chkSearch'>{1}</label></td></tr>"";
                    innerHTML += ""<tr><td>{3} <input type='text' size='4' maxlength='4' name='txtStartCol' id='txtStartCol' value='{4}' onkeydown='NumericOnly(event);' {5}/></td>"";
                    innerHTML += ""<td>{6} <input type='text' size='4' maxlength='4' name='txtEndCol' id='txtEndCol' value='{7}' onkeydown='NumericOnly(event);' {5}/></td></tr>"";
                    innerHTML += ""<tr><td colspan='2'><input type='checkbox' class='checkbox' name='chkReport' id='chkReport' onclick='EnableReport()' {11} /><label for='chkReport'>{10}</label></td></tr>"";
                    innerHTML += ""</table></div>"";
                    innerHTML += ""<div class='fullTextPopupButtonBar'><div class='flexRow'><button type='button' id='btnApply' class='btn btn-primary' onclick='TextSearchOptionsApply()'>{8}</button> <button type='button' class='btn btn-ghost-primary' id='btnCancel' onclick='TextSearchOptionsCancel();'>{9}</button></div></div>"";

                    oTable.style.left = ev.clientX;
                    oTable.style.top = ev.clientY;
                    oTable.innerHTML = innerHTML;
                    $OB(document.body).insertAdjacentElement('afterBegin', oTable);
                    $OB(oTable).disableSelection();
                }}
                else
                {{
                    document.getElementById('chkReport').checked = false;
                    document.getElementById('divTextSearchOptions').style.display = """";
                }}
            }}",
strRcTextSearchOptionsHTML,
strRcColumnSearch,
(m_bChecked == true ? "checked" : string.Empty),
strRcStartColumn,
m_nStartColumn,
(m_bChecked == true ? string.Empty : "disabled"),
strRcEndColumn,
m_nEndColumn,
strRcApply,
strRcCancel,
strRcGenerateReport,
(reportChecked == true ? "checked" : string.Empty)
);

            // DescriptionLength from the viewer becomes the maxlength of the report description
            // box.
            textSearchOptions.AppendFormat(
@"

            function EnableInputs()
            {{
                var oTxtStartCol = document.getElementById(""txtStartCol"");
                var oTxtEndCol = document.getElementById(""txtEndCol"");
                oTxtStartCol.disabled = !oTxtStartCol.disabled;
                oTxtEndCol.disabled = !oTxtEndCol.disabled;
            }}
            
            function EnableReport()
            {{
                if (document.getElementById('chkReport').checked)
                {{
                    if (undefined != UnbindScrollingShortcuts)
                    {{
                        UnbindScrollingShortcuts();
                    }}
                    
                    // Display report options div
                    if (document.getElementById('divReportOptions') == null)
                    {{
                        var oTable = document.createElement(""div"");
                        oTable.id = 'divReportOptions';
                        oTable.className = 'divReportOptions flexColumn fullTextPopup';
                        
                        var innerHTML = ""<label class='fullTextPopupTitle panelTitle'>{0}</label>"";
                        innerHTML += ""<div class='tableFlex'><table>"";
                        innerHTML += ""<tr><td colspan='2'>{1} <input type='text' id='txtReportDesc' name='txtReportDesc' maxlength='{7}' /><br /><br /></td></tr>"";
                        innerHTML += ""<tr><td>{2}</td>"";
                        innerHTML += ""<td><input type='text' id='txtLinesBefore' name='txtLinesBefore' size='4' maxlength='4' onkeydown='NumericOnly(event);' /> <span>{3}</span><br />"";
                        innerHTML += ""<input type='text' id='txtLinesAfter' name='txtLinesAfter' size='4' maxlength='4' onkeydown='NumericOnly(event);' /><span>{4}</span></td></tr>"";
                        innerHTML += ""</table></div>"";
                        innerHTML += ""<div class='fullTextPopupButtonBar'><div class='flexRow'>"";
                        innerHTML += ""<button type='button' class='btn btn-primary' id='btnOK' onclick='GenerateReport()'>{5}</button>"";
                        innerHTML += ""<button type='button' class='btn btn-ghost-primary' id='btnCancel' onclick='CancelReport()'>{6}</button>"";
                        innerHTML += ""</div></div>"";
                        
                        var textSearchOptions = document.getElementById('divTextSearchOptions');
                        oTable.style.left = textSearchOptions.style.left;
                        oTable.style.top = textSearchOptions.style.top;
                        oTable.innerHTML = innerHTML;
                        $OB(document.body).insertAdjacentElement('afterBegin', oTable);
                        $OB(oTable).disableSelection();
                    }}
                    else
                    {{
                        document.getElementById('divReportOptions').style.display="""";
                    }}

                    $OB.accessibility.SetFocus(document.getElementById(""txtReportDesc""));
                }}
            }}

            function HideReportOptions()
            {{
                if (undefined != BindScrollingShortcuts)
                {{
                    BindScrollingShortcuts();
                }}
                
                document.getElementById('divReportOptions').style.display=""none"";
            }}
            
            function GenerateReport()
            {{
                document.getElementById(""ReportDescription"").value = document.getElementById(""txtReportDesc"").value;
                document.getElementById(""NumLinesBefore"").value = document.getElementById(""txtLinesBefore"").value;
                document.getElementById(""NumLinesAfter"").value = document.getElementById(""txtLinesAfter"").value;

                HideReportOptions();
            }}

            function CancelReport()
            {{
                HideReportOptions();
                document.getElementById('divTextSearchOptions').style.display=""none"";
            }}",
strRcReportOptions,
strRcReportDesc,
strRcDisplay,
strRcLinesBefore,
strRcLinesAfter,
strRcOK,
strRcCancel,
m_ViewerCtrl.DescriptionLength);

            // With column search checked, both columns must be at least 1 and start must not
            // exceed end. For example, start 5 and end 3 shows the verify alert, and start 0 shows
            // the greater-than-zero alert. Only valid values are copied to the hidden StartColumn
            // and EndColumn inputs.
            textSearchOptions.AppendFormat(
@"
            
            // Applying Text Option Values to the Form
            function TextSearchOptionsApply()
            {{
                var oStartColumn = document.getElementById(""StartColumn"");
                var oEndColumn = document.getElementById(""EndColumn"");
                
                if(document.getElementById(""chkSearch"").checked)
                {{
                    if(parseInt64(document.getElementById(""txtStartCol"").value, 10) < 1  ||  parseInt64(document.getElementById(""txtEndCol"").value, 10) < 1)
                    {{
                        $OB.notification.alert(""{0}"");
                    }}
                    else if(parseInt64(document.getElementById(""txtStartCol"").value, 10) <= parseInt64(document.getElementById(""txtEndCol"").value, 10))
                    {{
                        oStartColumn.value = parseInt64(document.getElementById(""txtStartCol"").value, 10);
                        oEndColumn.value = parseInt64(document.getElementById(""txtEndCol"").value, 10);
                        document.getElementById(""CheckBoxSearch"").value = document.getElementById(""chkSearch"").checked;
                        document.getElementById(""divTextSearchOptions"").style.display = ""none"";
                    }}
                    else
                    {{
                        $OB.notification.alert(""{1}"");
                    }}
                }} 
                else
                {{
                    document.getElementById(""CheckBoxSearch"").value = document.getElementById(""chkSearch"").checked;
                    document.getElementById(""divTextSearchOptions"").style.display = ""none"";
                }}
                
                document.getElementById(""CheckBoxReport"").value = document.getElementById(""chkReport"").checked;
            }}

            ",
strRcStartEndColumnsGreaterZero,
strRcVerifyStartAndEndColumns);

            // Return to Previous State
            textSearchOptions.Append(
@"
            function TextSearchOptionsCancel()
            {
                var oStartColumn = document.getElementById(""StartColumn"");
                var oEndColumn = document.getElementById(""EndColumn"");
                var oTxtStartCol = document.getElementById(""txtStartCol"");
                oTxtStartCol.value = oStartColumn.value;
                var oTxtEndCol = document.getElementById(""txtEndCol"");
                oTxtEndCol.value = oEndColumn.value;
                if(document.getElementById(""CheckBoxSearch"").value == ""true"")
                {
                    document.getElementById(""chkSearch"").checked = true;
                    oTxtStartCol.disabled = false;
                    oTxtEndCol.disabled = false;
                }
                else
                {
                    document.getElementById(""chkSearch"").checked = false;
                    oTxtStartCol.disabled = true;
                    oTxtEndCol.disabled = true;
                }
                document.getElementById('divTextSearchOptions').style.display = ""none"";
             }

            // Allow Numeric Values Only
            function NumericOnly(ev)
            {
                var evt = $OB.getOBEvent(ev);
                var nID = evt.which;

                var isBackspace = (nID == 8);
                var isDelete = (nID == 46);
                var isTab = (nID == 9);
                var isArrowKey = (nID == 37 || nID == 39);
                var isNumeric = (nID > 47 && nID < 58) && !evt.shiftKey;
                var isNumPad = (nID > 95 && nID < 106);
                
                if (!isNumeric && !isNumPad && !isBackspace && !isDelete && !isArrowKey && !isTab)
                {
                    evt.preventDefault();
                }
            }

            function EnableNextSearch(nextId, nextPath, prevId, prevPath, event)
            {
                // Enable next search button and disable previous search button
                EnableToolbar(nextId, nextPath);
                DisableToolbar(prevId, prevPath);
                
                var evt = $OB.getOBEvent(event);
                if (evt.which == Keyboard.keycode.enter)
                {
                    $OB.accessibility.SetFocus(document.getElementById(nextId));
                }
                evt.stopPropagation();
            }

            // Enable Inputs
            function EnableToolbar(strId, strImagePath)
            {
                document.getElementById(strId).disabled = false;
                document.getElementById(strId).src = strImagePath;
            }

            function DisableToolbar(strId, strImagePath)
            {
                document.getElementById(strId).disabled = true;
                document.getElementById(strId).src = strImagePath;
            }

            </script>");

            // TextSearchOptionsDiv builds the options popup on first use; later calls show it
            // again with the report box unticked. Apply validates the columns and copies them,
            // with both checkbox states, into the hidden inputs written by CreateTextSearchInputs.
            // Cancel refills the popup from those hidden inputs and hides it. The report popup's
            // OK copies the description and line counts into their hidden inputs. The server reads
            // only these hidden inputs, and they reach it with the next postback of the page.
            return textSearchOptions.ToString();
        }

        /// <summary>
        /// These hidden inputs carry the dialog state across postbacks. CreateTextSearchOptions
        /// reads them back by the same names, so the ids and names must stay in step with both
        /// scripts.
        /// </summary>
        private string CreateTextSearchInputs() {
            StringBuilder textSearchInputs = new StringBuilder(256);

            // The flag is written as lowercase "true" or "false". TextSearchOptionsCancel compares
            // against that form, and Convert.ToBoolean parses it on the next request.
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"CheckBoxSearch\" name=\"CheckBoxSearch\" value=\"{0}\" />", (m_bChecked ? "true" : "false"));
            // For example, after a posted StartColumn of 5 this writes value="5". With nothing
            // posted it writes the default 1.
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"StartColumn\" name=\"StartColumn\" value=\"{0}\" />", m_nStartColumn);
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"EndColumn\" name=\"EndColumn\" value=\"{0}\" />", m_nEndColumn);

            // The report flag uses the same lowercase true/false form and is set from chkReport by
            // the client apply function.
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"CheckBoxReport\" name=\"CheckBoxReport\" value=\"{0}\" />", (reportChecked ? "true" : "false"));
            // The description is free user text echoed back into an attribute, so it is
            // attribute-encoded. The numeric values are Int64 and are written as they are.
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"ReportDescription\" name=\"ReportDescription\" value=\"{0}\" />", HttpUtility.HtmlAttributeEncode(reportDescText));
            // The line counts go back as numbers, and as 0 when the popup's fields were left
            // empty.
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"NumLinesBefore\" name=\"NumLinesBefore\" value=\"{0}\" />", linesBefore);
            textSearchInputs.AppendFormat("<input type=\"hidden\" id=\"NumLinesAfter\" name=\"NumLinesAfter\" value=\"{0}\" />", linesAfter);

            return textSearchInputs.ToString();
        }

        /// <summary>
        /// This reads m_ViewerCtrl.PageCount without a null check, so it depends on
        /// CreateChildControls having found the viewer.
        /// </summary>
        private string CreatePrintOptions() {
            // The page count is fixed into the script at render time, so the client range checks
            // use the count the viewer had during this render.
            long pageCount = m_ViewerCtrl.PageCount;

            System.Text.StringBuilder printOptions = new System.Text.StringBuilder(4300);
            printOptions.AppendLine("<script type=\"text/javascript\">");

            // At most one of these flags is true. GetDefaultPrintRange already normalises
            // "currentPage", and every unrecognised value becomes "all".
            bool allPagesChecked = string.Compare(m_strDefaultPrintRange, "all", StringComparison.InvariantCultureIgnoreCase) == 0;
            bool currentPageChecked = string.Compare(m_strDefaultPrintRange, "currentPage", StringComparison.InvariantCultureIgnoreCase) == 0;
            string pageRangeDisabledState = " disabled";
            // This is emitted as a bare JavaScript boolean into pageRangeDisabledState.
            // PrintCancel uses it to restore the range box after a form reset.
            string originalPageRangeDisabledState = "true";

            // The user-defined value for pageRange overrides the 'all', 'currentPage', disabled options.
            if (string.Compare(m_strDefaultPrintRange, "all", StringComparison.InvariantCultureIgnoreCase) != 0
                    && string.Compare(m_strDefaultPrintRange, "currentPage", StringComparison.InvariantCultureIgnoreCase) != 0) {
                // For example, a default range of "3-7" writes value='3-7' with no disabled
                // attribute, sets the script flag to false and checks the Pages radio. Only digits
                // and a dash can reach this point, so the value cannot break out of its quotes.
                pageRangeDisabledState = " value='" + m_strDefaultPrintRange + "'";
                originalPageRangeDisabledState = "false";
            }

            // The onclick code refers to the range box as txtPageRange, its element id. Choosing
            // All Pages or Current Page disables the box, and choosing Pages enables it.
            string strPrintOptionsAllPagesRadio = string.Format("<tr><td colspan='2'><input type='radio' class='radio' name='rdPrintOptions' id='rdAllPages' {0} onclick='txtPageRange.disabled=true;' /><label for='rdAllPages'>{1}</label></td></tr>", allPagesChecked ? "checked" : "", strRcAllPages);
            string strPrintOptionsCurrentPageRadio = string.Format("<tr><td colspan='2'><input type='radio' class='radio' name='rdPrintOptions' id='rdCurrentPage' {0} onclick='txtPageRange.disabled=true;' /><label for='rdCurrentPage'>{1}</label></td></tr>", currentPageChecked ? "checked" : "", strRcCurrentPage);
            // The Pages radio is checked exactly when neither "all" nor "currentPage" is the
            // default.
            string strPrintOptionsPageRangeRadioAndTextBox = string.Format("<tr><td><input type='radio' class='radio' name='rdPrintOptions' id='rdPages' {0} onclick='txtPageRange.disabled=false;' /><label for='rdPages'>{1}</label></td><td style='width:100%; vertical-align:middle;'>: <input name='txtPageRange' id='txtPageRange' {2} type='text' size='11' maxlength='11' /></td></tr>", !(allPagesChecked || currentPageChecked) ? "checked" : "", strRcPages, pageRangeDisabledState);
            // The print-as-PDF box starts ticked on every render.
            string strPrintAsPDFCheckbox = string.Format("<table style='margin-left: 17px; margin-top: 2px;'><tr><td><input type='checkbox' class='checkbox' id='chkPrintThroughPDF' checked='checked'/><label for='chkPrintThroughPDF'>{0}</label></td><td></td></tr></table>", strRcPrintThroughPDF);

            // PrintOptionsDiv builds the dialog and its form only on first use. Later calls just
            // show the existing div again, so the markup built here is fixed for that page view.
            printOptions.AppendFormat(
@"

            function PrintOptionsDiv()
			{{
				if(document.getElementById('divPrintOptions') == null)
				{{
				    var oTable = document.createElement(""div"");
                    oTable.id = ""divPrintOptions"";
                    oTable.setAttribute('class', 'divPrintOptions fullTextPopup');

                    var innerHTML = ""<form id='printDivForm' method='post'>"";
                    innerHTML += ""<div class='fullTextPopupTitle panelTitle'>"";
                    innerHTML += ""{0}</div>"";
            ",
strRcPrintOptions);

            // The heading argument is {3} even though it appears first in the markup. The three
            // row strings fill {0} to {2} in the order All Pages, Current Page, Pages.
            printOptions.AppendFormat(
@"
                    innerHTML += ""<fieldset style='width:270px; margin-left:4px; padding: 0 8px 8px 8px;'><legend class='label-bold'>{3}</legend><table>"";
                    innerHTML += ""{0}"";
                    innerHTML += ""{1}"";
                    innerHTML += ""{2}"";
                    innerHTML += ""</table>"";
                    innerHTML += ""<label class='printOptionsInstructions'>{4}</label>"";
                    innerHTML += ""</fieldset>"";
            ",
strPrintOptionsAllPagesRadio,
strPrintOptionsCurrentPageRadio,
strPrintOptionsPageRangeRadioAndTextBox,
strRcPrintRangeHeading,
strRcPrintRangeDirections);

            // strRcPrintHTML, the HTML-escaped form of the print text, becomes the button label
            // inside the markup string. The tooltip elsewhere uses the unescaped form.
            printOptions.AppendFormat(
@"
                    innerHTML += ""<table class='fullTextPopupButtonBar'>"";
                    innerHTML += ""<tr><td><div class='flexRow'><button type='button' class='btn btn-primary' id='btnPrint' onclick='Print()'>{0}</button>""; 
                    innerHTML += ""<button type='button' class='btn btn-ghost-primary' id='btnCancel' onclick='PrintCancel();'>{1}</button></div></td></tr></table></form>"";
                ",
strRcPrintHTML,
strRcCancel);

            // The dialog is centred by assuming a box about 300 by 240 pixels. For example, a body
            // 1000 wide puts its left edge at 350px.
            printOptions.AppendFormat(
@"
                    oTable.style.left = ((document.body.clientWidth / 2) - 150) + ""px"";
                    oTable.style.top = ((document.body.clientHeight / 2) - 120) + ""px"";
                    oTable.innerHTML = innerHTML;
                    $OB(document.body).insertAdjacentElement('afterBegin', oTable);
                    $OB(oTable).disableSelection();
                }}
				else
                {{
                    document.getElementById('divPrintOptions').style.display = """";
				}}
            }}

            var pageRangeDisabledState = {0};
            ",
originalPageRangeDisabledState);

            // Page Number Count
            string defaultPrintPagesFrom = string.Format("1-{0}", m_ViewerCtrl.PageCount);
            // PageId is zero-based here, so PageId 4 gives "5-5". All pages gives "1-{PageCount}",
            // for example "1-12".
            string defaultPrintPagesCurrentPage = string.Format("{0}-{0}", m_ViewerCtrl.PageId + 1);

            // Print Function
            printOptions.AppendFormat(
@"
                
            function PrintCancel()
            {{
				document.getElementById('printDivForm').reset();

				// We need to reset the original disabled state of txtPageRange.
				// The form's reset() function doesn't handle this.
				document.getElementById('printDivForm').txtPageRange.disabled = pageRangeDisabledState;
                document.getElementById('divPrintOptions').style.display = ""none"";
			}}

            function Print()
            {{
                var strRange = """";
                if(document.getElementById('printDivForm').rdPrintOptions[0].checked)
                {{
                    strRange = ""{11}"";
                }}
                else if(document.getElementById('printDivForm').rdPrintOptions[1].checked)
                {{
                    strRange = ""{12}"";
                }}
                else
                {{
                    var strPrintRange = document.getElementById(""txtPageRange"").value;
				    var separatedRange = strPrintRange.indexOf('-');
				    var pageCount = {0};
				    if(separatedRange != -1)
				    {{
				        if(ValidatePrintRange(strPrintRange))
				        {{
				            var arrPrintRangeValues = strPrintRange.split('-');
				            for(var i=0; i < arrPrintRangeValues.length; i++)
				            {{
				                if(arrPrintRangeValues[i] != '')
				                {{
				                    var firstValueEntered = new Number(arrPrintRangeValues[0]);
				                    var secondValueEntered = new Number(arrPrintRangeValues[1]);
				                }}
				            }}
				            if(firstValueEntered > secondValueEntered)
				            {{
				                $OB.notification.alert(""{1}"");
				            }}
				            else if(pageCount < secondValueEntered || firstValueEntered == 0 || secondValueEntered == 0)
				            {{
                                $OB.notification.alert(""{2}"");
				            }}
                            else
                            {{
                                strRange = strPrintRange;
                            }}
                        }}
                        else
                        {{
                            $OB.notification.alert(""{3}"");
				        }}
                    }}
                    else
                    // Able to add single numbers here if there is no dash
				    {{
                        if(pageCount >= strPrintRange && strPrintRange != 0)
				        {{
				            if(ValidatePrintRange(strPrintRange))
				            {{
				                strRange = strPrintRange;
				            }}
                            else
                            {{
                                $OB.notification.alert(""{4}"");
				            }}
                        }}
				        else
				        {{
				            $OB.notification.alert(""{5}"");
                        }}
                    }}
				}}
				if(strRange != """")
				{{
					GenericViewer.printDocument(strRange);
                        
                    //Reset and close the dialog.
                    PrintCancel();
				}}
            }}

            function ValidatePrintRange(strValue)
            {{
                // Valid forms: 1; 1-10
                var regExp = /^(\d+(-\d+)?)$/;
                return regExp.test(strValue);
            }}
            ",
pageCount,
printRangeInvalidReverseNumbers,
onePageEnteredDoesNotExist,
pleaseEnterValidPrintRange,
pleaseEnterValidPrintRange,
onePageEnteredDoesNotExist,
m_strPathPrint,
HttpUtility.UrlEncode(m_ViewerCtrl.CacheId),
m_ViewerCtrl.PathVirtualRoot,
m_ViewerCtrl.DocumentId,
m_ViewerCtrl.FileTypeId,
defaultPrintPagesFrom,
defaultPrintPagesCurrentPage);

            // With 12 pages, Print() takes "1-12" for All Pages and, for example, "5-5" for
            // Current Page. A typed range is checked as follows: "3-7" prints; "7-3" shows the
            // reversed-numbers alert; "3-20" and "0-5" show the page-does-not-exist alert; "3-"
            // fails ValidatePrintRange and shows the invalid-range alert.
            printOptions.Append(
@"</script>");
            // For a single number with 12 pages, "5" passes because the comparison turns the text
            // into a number and 12 >= 5. "15" and "0" show the page-does-not-exist alert, and so
            // does "a", because comparing 12 with "a" is false.
            printOptions.Append(Environment.NewLine);
            // After a valid choice, Print passes the range to GenericViewer.printDocument and then
            // calls PrintCancel, which resets the form and hides the dialog. An invalid choice
            // shows its alert and leaves the dialog open.
            return printOptions.ToString();
        }

        /// <summary>
        /// Each rendition other than the current file type becomes a link to ViewDocumentEx.aspx
        /// for that type. The current one is shown grey and italic, and clicking it only closes the
        /// menu.
        /// </summary>
        private string CreateRenditionOptions() {
            // This name must match the id that the rendition image's onclick and onmouseout
            // handlers in CreateChildControls refer to.
            string menuItemsDivName = "menuItemsDiv";
            StringBuilder renditionOptions = new StringBuilder(512);
            renditionOptions.Append(Environment.NewLine);
            // The menu is written hidden and 150px wide. The script functions called by the
            // rendition image and by these mouse handlers control it from there.
            renditionOptions.AppendFormat("<div id=\"{0}\" class=\"dropDownMenu\" style=\"visibility:hidden; width:150px\" ", menuItemsDivName);
            // Hovering over the menu calls abortHideDropDownMenu, and leaving it calls
            // waitHideDropDownMenu, the same function the rendition image calls on mouse-out.
            renditionOptions.AppendFormat("onmouseover=\"abortHideDropDownMenu('{0}')\" onmouseout=\"waitHideDropDownMenu('{0}')\">", menuItemsDivName);
            renditionOptions.Append(Environment.NewLine);

            // Each rendition element must expose fileTypeId, fileTypeName and revisionID. A
            // missing id or revision converts to 0.
            foreach (Meldanix.Types.Element rendition in m_ViewerCtrl.AlternateRenditions) {
                Int64 id = Convert.ToInt64(rendition.GetProperty("fileTypeId"));
                string name = Convert.ToString(rendition.GetProperty("fileTypeName"));
                Int64 revisionId = Convert.ToInt64(rendition.GetProperty("revisionID"));

                // Comparing against the viewer's current FileTypeId is what decides whether an
                // entry is a link or the greyed current item.
                if (m_ViewerCtrl.FileTypeId != id) {
                    // For example, a rendition with fileTypeId 7 and revisionID 3, while the
                    // current FileTypeId is 2, becomes a link carrying fileTypeId=7&revisionId=3
                    // and the URL-encoded token, with ViewerType left empty.
                    renditionOptions.AppendFormat(
                        "<a href=\"{0}/ViewDocumentEx.aspx?dochandle={1}&fileTypeId={2}&revisionId={3}&EnvelopeId=-1&OBToken={4}&ViewerType=\">{5}</a>",
                        m_ViewerCtrl.PathVirtualRoot,
                        m_ViewerCtrl.DocumentId,
                        id,
                        revisionId,
                        OBTokenUrlEncoded,
                        name);
                } else {
                    renditionOptions.AppendFormat("<a href=\"javascript:hideDropDownMenu('{0}')\" style=\"font-style:italic; color:Gray\">{1}</a>", menuItemsDivName, name);
                }

                renditionOptions.Append(Environment.NewLine);
            }

            renditionOptions.Append("</div>");
            renditionOptions.Append(Environment.NewLine);
            return renditionOptions.ToString();
        }

        /// <summary>
        /// Put strings out
        /// </summary>
        private void TranslateStrings() {
            // Translate Strings
            this.strRcApply = MeldanixWebControl.Localize("STR_RC_APPLY");
            // Strings that end up as HTML text inside the script-built markup use the Localize
            // default. Tooltips assigned to ToolTip use EscapeType.None, and alert texts use the
            // HTML-and-JS literal escape.
            this.strRcCancel = MeldanixWebControl.Localize("STR_RC_CANCEL");
            this.strRcOK = MeldanixWebControl.Localize("STR_RC_OK");
            // The same key is fetched twice: strRcPrint, unescaped, for the button tooltip, and
            // strRcPrintHTML, with the default escaping, for the dialog's Print button label.
            this.strRcPrint = MeldanixWebControl.Localize("STR_RC_PRINT", EscapeType.None);
            this.strRcPrintHTML = MeldanixWebControl.Localize("STR_RC_PRINT");
            this.strRcActualSize = MeldanixWebControl.Localize("STR_RC_ACTUALSIZE", EscapeType.None);
            this.strRcFitWidth = MeldanixWebControl.Localize("STR_RC_FITWIDTH", EscapeType.None);
            this.strRcFitWindow = MeldanixWebControl.Localize("STR_RC_FITWINDOW", EscapeType.None);
            this.strRcZoomIn = MeldanixWebControl.Localize("STR_RC_ZOOMIN", EscapeType.None);
            this.strRcZoomOut = MeldanixWebControl.Localize("STR_RC_ZOOMOUT", EscapeType.None);
            this.strRcFirstPage = MeldanixWebControl.Localize("STR_RC_FIRSTPAGE", EscapeType.None);
            this.strRcLastPage = MeldanixWebControl.Localize("STR_RC_LASTPAGE", EscapeType.None);
            this.strRcNextPage = MeldanixWebControl.Localize("STR_RC_NEXTPAGE", EscapeType.None);
            this.strRcPreviousPage = MeldanixWebControl.Localize("STR_RC_PREVIOUSPAGE", EscapeType.None);
            this.strRcGoToPage = MeldanixWebControl.Localize("STR_RC_GOTOPAGE", EscapeType.None);
            this.strRcFlipVertically = MeldanixWebControl.Localize("STR_RC_FLIPVERTICALLY", EscapeType.None);
            this.strRcFlipHorizontally = MeldanixWebControl.Localize("STR_RC_FLIPHORIZONTALLY", EscapeType.None);
            this.strRcRotateRight = MeldanixWebControl.Localize("STR_RC_ROTATERIGHT", EscapeType.None);
            this.strRcRotateLeft = MeldanixWebControl.Localize("STR_RC_ROTATELEFT", EscapeType.None);
            this.strRcImageInvert = MeldanixWebControl.Localize("STR_RC_INVERT", EscapeType.None);
            this.strRcOverlay = MeldanixWebControl.Localize("STR_RC_OVERLAY", EscapeType.None);
            this.strRcTextSearchOptions = MeldanixWebControl.Localize("STR_RC_TEXTSEARCHOPTIONS", EscapeType.None);
            this.strRcTextSearchOptionsHTML = MeldanixWebControl.Localize("STR_RC_TEXTSEARCHOPTIONS");
            this.strRcFindNext = MeldanixWebControl.Localize("STR_RC_FINDNEXT", EscapeType.None);
            this.strRcFindPrevious = MeldanixWebControl.Localize("STR_RC_FINDPREVIOUS", EscapeType.None);
            this.strRcShowAlternateRendition = MeldanixWebControl.Localize("STR_RC_SHOWALTERNATERENDITION", EscapeType.None);
            this.strRcGenerateReport = MeldanixWebControl.Localize("STR_RC_GENERATE_REPORT");
            this.strRcReportOptions = MeldanixWebControl.Localize("STR_RC_GENERATE_REPORT_OPTIONS");
            this.strRcReportDesc = MeldanixWebControl.Localize("STR_RC_REPORT_DESC");
            this.strRcDisplay = MeldanixWebControl.Localize("STR_RC_DISPLAY_OPTIONS_HEADER");
            this.strRcLinesBefore = MeldanixWebControl.Localize("STR_RC_LINES_BEFORE");
            this.strRcLinesAfter = MeldanixWebControl.Localize("STR_RC_LINES_AFTER");
            this.strRcColumnSearch = MeldanixWebControl.Localize("STR_RC_COLUMNSEARCH");
            this.strRcStartColumn = MeldanixWebControl.Localize("STR_RC_STARTCOLUMN");
            this.strRcEndColumn = MeldanixWebControl.Localize("STR_RC_ENDCOLUMN");
            // These five strings go straight into JavaScript string literals in the apply and
            // print scripts, so they need both the HTML and the JS literal escape.
            this.strRcVerifyStartAndEndColumns = MeldanixWebControl.Localize("STR_RC_VERIFYSTARTANDENDCOLUMNS", EscapeType.HtmlAndJSStringLiteralEscape);
            this.strRcStartEndColumnsGreaterZero = MeldanixWebControl.Localize("STR_RC_STARTENDCOLUMNSGREATERZERO", EscapeType.HtmlAndJSStringLiteralEscape);
            this.strRcPrintOptions = MeldanixWebControl.Localize("STR_RC_PRINTOPTIONS");
            this.strRcAllPages = MeldanixWebControl.Localize("STR_RC_ALLPAGES");
            this.strRcCurrentPage = MeldanixWebControl.Localize("STR_RC_CURRENTPAGE");
            this.strRcPrintThroughPDF = MeldanixWebControl.Localize("STR_RC_PRINT_AS_PDF");
            this.strRcPrintRangeHeading = MeldanixWebControl.Localize("STR_RC_PRINTRANGE");
            this.strRcPages = MeldanixWebControl.Localize("STR_RC_PAGES");
            this.strRcPrintRangeDirections = MeldanixWebControl.Localize("STR_RC_PRINTRANGEDIRECTIONS");
            this.printRangeInvalidReverseNumbers = MeldanixWebControl.Localize("STR_RC_PRINTRANGEINVALIDREVERSENUMBERS", EscapeType.HtmlAndJSStringLiteralEscape);
            this.onePageEnteredDoesNotExist = MeldanixWebControl.Localize("STR_RC_ONEPAGEENTEREDDOESNOTEXIST", EscapeType.HtmlAndJSStringLiteralEscape);
            this.pleaseEnterValidPrintRange = MeldanixWebControl.Localize("STR_RC_PLEASEENTERVALIDPRINTRANGE", EscapeType.HtmlAndJSStringLiteralEscape);
            // The view-original and IDOL hit strings are used only as tooltips, hence
            // EscapeType.None.
            this.strRcViewOriginalDocument = MeldanixWebControl.Localize("STR_RC_VIEWORIGINALDOCUMENT", EscapeType.None);
            this.strRcFirstPageIDOLHit = MeldanixWebControl.Localize("STR_RC_FIRSTPAGEIDOLHIT", EscapeType.None);
            this.strRcLastPageIDOLHit = MeldanixWebControl.Localize("STR_RC_LASTPAGEIDOLHIT", EscapeType.None);
            this.strRcNextPageIDOLHit = MeldanixWebControl.Localize("STR_RC_NEXTPAGEIDOLHIT", EscapeType.None);
            this.strRcPreviousPageIDOLHit = MeldanixWebControl.Localize("STR_RC_PREVIOUSPAGEIDOLHIT", EscapeType.None);
        }

        #region IPostBackDataHandler Members

        /// <summary>
        /// Nothing is raised when the search text changes. The Find buttons' click handlers are
        /// what act on the new value.
        /// </summary>
        public void RaisePostDataChangedEvent() {
        }

        /// <summary>
        /// The text search box is rendered with name = UniqueID, so ASP.NET calls this with that
        /// key on every postback. This runs before click events, so OnFindNext_Click and
        /// OnFindPrev_Click always see the value that was just posted. It returns true only when
        /// the posted text differs from the stored value, and because RaisePostDataChangedEvent is
        /// empty, that return value has no further effect.
        /// </summary>
        public bool LoadPostData(String postDataKey, NameValueCollection postCollection) {
            // The != comparison on strings compares their contents, so posting the same text again
            // returns false. For example, a stored "invoice" and a posted "invoice 2" replace the
            // value and return true.
            if (m_strInternalTextSearchValue != postCollection[postDataKey]) {
                m_strInternalTextSearchValue = postCollection[postDataKey];
                return true;
            } else
                return false;
        }

        #endregion
    }
}
