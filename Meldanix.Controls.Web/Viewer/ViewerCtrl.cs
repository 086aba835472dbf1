/*
 * Renders a document page viewer as an ASP.NET composite control. On each request it restores its
 * own state from control state and asks a service for document, image and permission properties.
 * It then builds the page image URL through ImageService and emits the image, notes, context menu,
 * highlights, hidden inputs and client script. Toolbar buttons change only through the
 * Enable/Disable/Press/Depress/Remove events, which are raised with OR-ed ViewerActions values.
 * Navigation, zoom, rotate, overlay and search methods update the controlStateInfo hashtable and
 * then call EnsureChildControls, so they take effect only if they run before the child controls
 * are built in that request.
 */
using System.Collections;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Common.Core.IDOL;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Response = Meldanix.Types.Response;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Image = System.Web.UI.WebControls.Image;

namespace Meldanix.Controls.Web.Viewer
{
    public class ViewerCtrl : MeldanixWebControl, INamingContainer, IPostBackEventHandler
    {
        #region ---Public Properties---

        /// <summary>
        /// Write-only ID that initViewer resolves with Page.FindControl. While it is empty no
        /// toolbar is linked, so SetToolbarState and the text-search button updates that check
        /// m_ToolbarCtrl do nothing.
        /// </summary>
        public string ControlToolbarId
        {
            set { m_strControlToolbarId = value; }
        }

        /// <summary>
        /// Write-only ID of a thumbnail control that initViewer looks up. When one is found, every
        /// build copies the document ID, page count and selected page to it, and a text-search page
        /// jump updates the selected page again.
        /// </summary>
        public string ControlThumbnailId
        {
            set { m_strControlThumbnailId = value; }
        }

        /// <summary>
        /// Receives the note count from noteCtrl_OnNoteDataLoaded and, in IDOL mode, the hit count
        /// from CreateImageSrc. It must be assigned whenever notes or IDOL highlighting are shown,
        /// because both paths write to it directly.
        /// </summary>
        public StatusBarCtrl StatusBarControl { get; set; }

        /// <summary>
        /// ValidateProperties checks only that this is non-empty. An empty value makes the control
        /// render the error paragraph instead of the document.
        /// </summary>
        public string PathVirtualRoot
        {
            get { return m_strVirtualRoot; }
            set { m_strVirtualRoot = value; }
        }

        /// <summary>
        /// Since the viewer can potentially be hosted under either formproc.ashx or
        /// formproc.aspx then this path must be explicitly set so js follows the proper
        /// handler.
        /// </summary>
        public string PathFormProc
        {
            set
            {
                // Examples: "/app" becomes "/app/formproc.ashx", "/app/" becomes
                // "/app/formproc.ashx", and "/app/custom.ashx" is kept unchanged.
                // ValidateProperties fails if neither this nor PathEForm was ever set.
                if (value.EndsWith(".ashx"))
                {
                    m_strEFormPath = value;
                }
                else if (value.EndsWith("/"))
                {
                    m_strEFormPath = value + "formproc.ashx";
                }
                else
                {
                    m_strEFormPath = value + "/formproc.ashx";
                }
            }
        }

        /// <summary>
        /// Keeps a value ending in .aspx unchanged. Any other value gets formproc.ashx appended,
        /// with a separating slash added only when the value does not already end in one.
        /// </summary>
        [Obsolete("This property has been deprecated.  You should use the PathFormProc property.", false)]
        public string PathEForm
        {
            set
            {
                if (value.EndsWith(".aspx"))
                {
                    m_strEFormPath = value;
                }
                else if (value.EndsWith("/"))
                {
                    m_strEFormPath = value + "formproc.ashx";
                }
                else
                {
                    m_strEFormPath = value + "/formproc.ashx";
                }
            }
        }

        public string PathPrint
        {
            set
            {
                // Either handler extension is kept as given. Otherwise PrintHandler.ashx is
                // appended, so "/app" becomes "/app/PrintHandler.ashx". initViewer copies the
                // result to the linked toolbar, so set this before the first build of the request.
                if (value.EndsWith(".aspx") || value.EndsWith(".ashx"))
                {
                    m_strPathPrint = value;
                }
                else if (value.EndsWith("/"))
                {
                    m_strPathPrint = value + "PrintHandler.ashx";
                }
                else
                {
                    m_strPathPrint = value + "/PrintHandler.ashx";
                }
            }
        }

        /// <summary>
        /// Consulted in CreateImageSrc for Word URLs and written in lowercase into the bFromWF
        /// client variable by InitContextMenuControl.
        /// </summary>
        public bool FromWorkflow
        {
            get { return m_bFromWorkflow; }
            set { m_bFromWorkflow = value; }
        }

        public bool FromDKT
        {
            get { return m_bFromDKT; }
            set { m_bFromDKT = value; }
        }

        /// <summary>
        /// Matters only for Word URLs opened from workflow. True appends readOnly=true; false
        /// appends useTrustedApi=true instead.
        /// </summary>
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; }
        }

        /// <summary>
        /// Empty until CreateImageSrc has run. After that it holds the ImageService cache ID, which
        /// also keys the session entry holding the displayed image size and is written to
        /// GenericViewer.ImageCacheID on the client.
        /// </summary>
        public string CacheId
        {
            get { return m_cacheId; }
        }

        /// <summary>
        /// Applied in SetDocumentProperties only when the document is overlayable. On and Off both
        /// lock the overlay button and force auto display on or off; Default keeps the document's
        /// own LockOverlay and AutoDisplayOverlay settings.
        /// </summary>
        public ForceOverlay ForceOverlay
        {
            get { return _forceOverlay; }
            set { _forceOverlay = value; }
        }

        /// <summary>
        /// When true, the page image and each highlight div get a double-click handler. If the
        /// document type has cross-references, the handler posts back with the argument CrossRef;
        /// otherwise it shows a localized alert.
        /// </summary>
        public bool EnableCrossReferences
        {
            get { return _enableCrossReferences; }
            set { _enableCrossReferences = value; }
        }

        /// <summary>
        /// Works together with InitialViewerWidth. Both must be positive for GetFitSetting to read
        /// the fit cookie on first load. In that case they also stand in for the client viewer size
        /// when the posted hidden size fields are missing or zero.
        /// </summary>
        public long InitialViewerHeight
        {
            set { _initialViewerHeight = value; }
        }

        public long InitialViewerWidth
        {
            set { _initialViewerWidth = value; }
        }

        /// <summary>
        /// Null leaves the note control's own read-only default untouched. A value is copied into
        /// the note configuration on every build.
        /// </summary>
        public bool? ReadOnlyNotes
        {
            get { return _readOnlyNotes; }
            set { _readOnlyNotes = value; }
        }

        public bool DocTypeHasCrossReferences
        {
            get { return _docTypeHasCrossReferences; }
            set { _docTypeHasCrossReferences = value; }
        }

        #region IDOL Highlighting Implementation

        /// <summary>
        /// Used to enable IDOL highlighting as the document opens.
        /// </summary>
        public bool IsIDOLHighlightedImage
        {
            // Kept in control state, so the mode survives postbacks; a missing entry reads as
            // false. True suppresses the note control, removes the Annotations button and keeps
            // the IDOL hit buttons. It also makes CreateImageSrc take the page, page count and raw
            // size from ImageService.
            get
            {
                return (controlStateInfo["isIdolHighlightedImage"] != null) ? Convert.ToBoolean(controlStateInfo["isIdolHighlightedImage"]) : false;
            }
            set
            {
                controlStateInfo["isIdolHighlightedImage"] = value;
            }
        }

        /// <summary>
        /// Index of the first highlighted page. Zero-based.
        /// </summary>
        public long IDOLFirstPageIndexWithHit
        {
            // Returns 0 when unset. SetToolbarState compares it with the current page: a first hit
            // on index 2 while showing page 5 enables first/previous hit, while a first hit on
            // page 5 itself disables them.
            get
            {
                return (controlStateInfo["idolFirstPageIndexWithHit"] != null) ? Convert.ToInt64(controlStateInfo["idolFirstPageIndexWithHit"]) : 0;
            }
            set
            {
                controlStateInfo["idolFirstPageIndexWithHit"] = value;
            }
        }

        /// <summary>
        /// The search query used when fetching IDOL highlight data. This contains the Text Finder query or the Enterprise search string.
        /// JSON encoded. The string should be decoded and all escape characters (\) should be replaced with an extra escape character (\\) before being sent to the viewer.
        /// </summary>
        public string IDOLHighlightText
        {
            // Returns an empty string when unset. The value is passed to ImageService and is
            // JavaScript-string-encoded into the revision/rendition menu command.
            get
            {
                return (controlStateInfo["idolHighlightText"] != null) ? Convert.ToString(controlStateInfo["idolHighlightText"]) : string.Empty;
            }
            set
            {
                controlStateInfo["idolHighlightText"] = value;
            }
        }

        /// <summary>
        /// JSON encoded string from the back end containing highlight data.
        /// </summary>
        public string IDOLHitDetails
        {
            get
            {
                // Returns an empty string when unset. It is read only while building the IDOL
                // revision/rendition menu command, where it is JavaScript-string-encoded before
                // being placed inside single quotes.
                return (controlStateInfo["idolHitDetails"] != null) ? Convert.ToString(controlStateInfo["idolHitDetails"]) : string.Empty;
            }
            set
            {
                controlStateInfo["idolHitDetails"] = value;
            }
        }

        /// <summary>
        /// Flags used to identify the search type. 
        /// For index values, IDOL search is enabled by default. 
        /// Other values should be based on the Meldanix.Common.Core.IDOL.IDOLSearchFlags enumeration.
        /// </summary>
        public long IDOLFlags
        {
            get
            {
                // Returns -1 when nothing was stored. The value goes unchanged to ImageService and
                // to the idolFlags field of the menu command.
                return (controlStateInfo["idolFlags"] != null) ? Convert.ToInt64(controlStateInfo["idolFlags"]) : -1;
            }
            set
            {
                controlStateInfo["idolFlags"] = value;
            }
        }

        /// <summary>
        /// The action to take regarding selected document pages with IDOL highlighting data.
        /// </summary>
        public HighlightNavigation IDOLHighlightNavigation
        {
            get
            {
                // A value set by one of the Goto...IDOLHit methods wins, but only for the current
                // request, because the backing field is not saved in control state. Without one, a
                // postback asks ImageService for the selected page and a first load asks for no
                // navigation.
                if (_idolHighlightNavigation.HasValue)
                {
                    return _idolHighlightNavigation.Value;
                }

                return this.Page.IsPostBack ? HighlightNavigation.SelectedPage : HighlightNavigation.None;
            }

            set
            {
                _idolHighlightNavigation = value;
            }
        }

        #endregion// IDOL Highlighting Implementation

        public long DocumentId
        {
            // Zero means not set. ValidateProperties then falls back to the ID saved in control
            // state, and it fails if that is missing too.
            get { return m_nDocumentId; }
            set { m_nDocumentId = value; }
        }

        public string DocumentTypeName
        {
            get { return m_strDocumentTypeName; }
            set { m_strDocumentTypeName = value; }
        }

        public long PageId
        {
            get { return m_nPageId; }
            set
            { 
                // Zero-based page index. Assigning 0 does not overwrite the stored page, so a page
                // restored from control state by SetViewerControlState is kept over a default 0.
                m_nPageId = value;
                if (m_nPageId != 0)
                {
                    //overwrite control state
                    controlStateInfo["pageid"] = m_nPageId;
                }
            }
        }

        public long UserPageId
        {
            set
            {
                // Writes only control state and ignores negative values. SetViewerControlState
                // loads the stored value into the current page on the next initViewer, but only
                // when it is above 0.
                if (value >= 0)
                {
                    controlStateInfo["pageid"] = value;
                }
            }
        }

        
        public long PageCount
        {
            // Holds -1 until SetPageCount runs. After that it reflects the count cached in control
            // state, so a count stored on an earlier request wins over the one the service returns
            // later.
            get { return m_nPageCount; }
        }

        public long RevisionId
        {
            get { return m_nRevisionId; }
            set { m_nRevisionId = value; }
        }

        public string ContentType
        {
            get { return m_strContentType; }
            set { m_strContentType = value; }
        }

        public long FileTypeId
        {
            get { return m_nFileTypeId; }
            set { m_nFileTypeId = value; }
        }

        public long DisplayTypeId
        {
            get { return m_nDisplayTypeId; }
            set { m_nDisplayTypeId = value; }
        }

        public int MaxPixelWidth
        {
            get { return m_nMaxPixelWidth; }
            set { m_nMaxPixelWidth = value; }
        }

        public uint ScalePercent
        {
            // Integer percent, where 100 is actual size. After the first request the value in
            // control state overrides this property, and Zoom keeps it between MinimumZoom and
            // MaximumZoom.
            get { return m_uScalePercent; }
            set { m_uScalePercent = value; }
        }

        public long ClientWidth
        {
            get { return m_nClientWidth; }
            set { m_nClientWidth = value; }
        }

        public long ClientHeight
        {
            get { return m_nClientHeight; }
            set { m_nClientHeight = value; }
        }

        public uint LanguageId
        {
            get { return m_uLanguageId; }
            set { m_uLanguageId = value; }
        }

        public int ClientViewerWidth
        {
            get { return m_nClientViewerWidth; }
            set { m_nClientViewerWidth = value; }
        }

        public int ClientViewerHeight
        {
            get { return m_nClientViewerHeight; }
            set { m_nClientViewerHeight = value; }
        }

        public bool OverlayOn
        {
            get
            {
                // An overlay state that was never chosen (null) reads as false here.
                // SetToolbarState, by contrast, leaves the overlay button untouched in that case.
                bool bOverlayOn = false;
                if (m_bOverlay != null)
                {
                    bOverlayOn = m_bOverlay.Value;
                }
                return bOverlayOn;
            }
        }

        /// <summary>
        /// Set from the Initialize response. An empty response value counts as false.
        /// </summary>
        public bool QualityReduced { get; set; }
    
        internal ContextMenus ContextMenu
        {
            // Disabled builds neither the menu control nor the client contextmenu listener.
            // Enabled adds the keywords, revision/rendition and history items. Any other value
            // creates the menu control with no items.
            get { return _contextMenu; }
            set { _contextMenu = value; }
        }

        /// <summary>
        /// List of alternate renditions for the document.
        /// </summary>
        public ElementList AlternateRenditions
        {
            // Replaced on every build from the Initialize response. The alternate rendition button
            // is removed when the list has one entry or fewer, or when the user lacks revision
            // control.
            get { return alternateRenditions; }
            set { alternateRenditions = value; }
        }

        /// <summary>
        /// List of configured Annotation Types.
        /// </summary>
        public ElementList AnnotationNoteTypes
        {
            get { return _annotationNoteTypes; }
            private set { _annotationNoteTypes = value; }
        }

        /// <summary>
        /// Integer value of the character length restriction for Advanced Annotation descriptions.
        /// </summary>
        public long DescriptionLength
        {
            // Overwritten from the Initialize response on every build, so a value assigned by the
            // page before the build does not last.
            get { return _descriptionLength; }
            set { _descriptionLength = value; }
        }

        #endregion

        /// <summary>
        /// Each event is raised with one ViewerActions value or several OR-ed together, e.g.
        /// FirstPage | PreviousPage. The events are invoked directly, so handlers must be attached
        /// before the control builds its children.
        /// </summary>
        public event ToolbarButtonsDelegate EnableButton;
        public event ToolbarButtonsDelegate DisableButton;
        public event ToolbarButtonsDelegate PressButton;
        public event ToolbarButtonsDelegate DepressButton;
        public event ToolbarButtonsDelegate RemoveButton;

        private ThumbnailCtrl m_ThumbnailCtrl = null;
        private ToolbarCtrl m_ToolbarCtrl = null;

        private ContextMenu.ContextMenu m_contextMenu = null;

        /// <summary>
        /// Created anew by each CreateImageSrc call. CreateChildControls, SetToolbarState and
        /// CreateTextSearchHighlight read its CacheId and IDOL data afterwards, so it stays null
        /// until the image has been built in this request.
        /// </summary>
        private ImageService m_ImgServ = null;
        private Image m_imgImage = null;
        private Panel m_pnlImageHolder = null;

        /// <summary>
        /// Raw page size in source image pixels, kept in control state. It turns displayed sizes
        /// into scale factors and sizes the notes and the selection layer.
        /// </summary>
        private long m_nActualImgHeight = 0;
        private long m_nActualImgWidth = 0;

        /// <summary>
        /// A GUID string created once per viewer in SetDocumentProperties and carried in control
        /// state. Later requests therefore hand the same token to ImageService.
        /// </summary>
        public string documentToken = null;

        //this is private client side property
        private long m_nRotation = 0;                           //stored control state
        /// <summary>
        /// Null means no overlay choice has been made yet. In that case no Overlay parameter is
        /// sent to the Initialize or cross-reference requests.
        /// </summary>
        private bool? m_bOverlay = null;                        //stored control state
        /// <summary>
        /// Set from the document properties or forced by ForceOverlay. While true, SetToolbarState
        /// and SetDocumentProperties disable the overlay button.
        /// </summary>
        private bool m_bLockOverlay = false;

        //the following is whether or not a client side control toolbar is enabled
        private bool m_bInvert = false;                         //stored control state
        /// <summary>
        /// FitWidth, FitWindow, ActualSize and Zoom keep at most one of the two fit flags true.
        /// While either is set, SaveFitSetting stores the mode name in the cookie instead of the
        /// percent.
        /// </summary>
        private bool m_bFitWidth = false;                       //stored control state
        private bool m_bFitWindow = false;                      //stored control state
        private bool m_bFlipX = false;
        private bool m_bFlipY = false;


        //for text searching
        public struct TextSearchResults
        {
            /// <summary>
            /// One text hit: the zero-based page index and the hit box in raw image pixels. Lists
            /// of these are kept in session and scaled to the displayed size in
            /// CreateTextSearchHighlight.
            /// </summary>
            public long nPageId;
            public long nXPos;
            public long nYPos;
            public long nWidth;
            public long nHeight;

            /// <summary>
            /// Arguments come in the order page, x, y, width, height.
            /// SetExternalTextSearchProperties stores its array in this same order so the
            /// constructor can be fed index by index.
            /// </summary>
            public TextSearchResults(long PageId, long X, long Y, long Width, long Height)
            {
                nPageId = PageId;
                nXPos = X;
                nYPos = Y;
                nWidth = Width;
                nHeight = Height;
            }
        }

        /// <summary>
        /// Set by FindNext and FindPrev so that OnTextSearch runs inside CreateChildControls after
        /// the image panel exists. It also stops the stored-hit and external-hit redraws from
        /// running in the same build.
        /// </summary>
        private bool m_bTextSearchEvent = false;
        /// <summary>
        /// True once an external hit has been highlighted. It makes CreateTextSearchHighlight
        /// disable FindNext, because that collection holds exactly one hit.
        /// </summary>
        private bool m_bExternalTextSearch = false;
        private string m_textSearchString = string.Empty;
        /// <summary>
        /// Holds "next" or "previous", which OnTextSearch compares ignoring case. Any other text
        /// leaves the stored position unchanged.
        /// </summary>
        private string m_textSearchAction = string.Empty;
    
        /// <summary>
        /// -1 marks a page count that is not yet known. GotoNextPage and GotoLastPage then fall
        /// back to the count saved in control state.
        /// </summary>
        private long m_nPageCount = -1;     //just internal state

        /// <summary>
        /// Read from the session's sessionID entry in initViewer. It is passed to every service
        /// request and to ImageService, so initViewer must run before any of them.
        /// </summary>
        private string m_strSessionId = string.Empty;
        private bool? _readOnlyNotes;

        /// <summary>
        /// Holds the message of the last failing check in ValidateProperties. When several checks
        /// fail, the form path message overwrites the virtual root message, which overwrites the
        /// document ID message.
        /// </summary>
        private string m_strUserErrorMessage = string.Empty;

        /// <summary>
        /// These strings are filled once by TranslateStrings and are empty until it has run, so the
        /// menu items and alerts depend on initViewer running first.
        /// </summary>
        private string strRcKeywords = string.Empty;
        private string strRcRevisionRendition = string.Empty;
        private string strRcHistory = string.Empty;
        private string strRcBlankAreaClicked = string.Empty;
        /// <summary>
        /// Filled by OnCrossRef. CreateClientSideInputs emits it as the crossRef hidden input only
        /// when it is non-empty, and the load script splits it on semicolons.
        /// </summary>
        private string crossRefDetails = string.Empty;
        private string strRcCrossReferencesNotConfigured = string.Empty;

        private bool _docTypeHasCrossReferences;

        /// <summary>
        /// Five values in the order page, x, y, width, height, or null when no external hit was
        /// supplied.
        /// </summary>
        private long[] arrExternalTextSearchProperties = null;

        //client side viewer control state
        //for persistence between client side operations. this is all saved to/from ViewerState;
        private Hashtable controlStateInfo = new Hashtable();

        private ArrayList arrTextSearchResults = new ArrayList();

        private void OBSessionConstructor()
        {
        }

        private string m_strControlToolbarId = string.Empty;
        private string m_strControlThumbnailId = string.Empty;
        private string m_strVirtualRoot = string.Empty;
        /// <summary>
        /// Set only through PathFormProc or PathEForm. In the code shown it is checked only for
        /// being non-empty by ValidateProperties.
        /// </summary>
        private string m_strEFormPath = string.Empty;
        private string m_strPathPrint = string.Empty;
        private bool m_bFromWorkflow = false;
        private bool m_bFromDKT = false;
        private bool m_readOnly = false;
        /// <summary>
        /// Copied from ImageService by CreateImageSrc and exposed through CacheId. It is written
        /// into the client script as the image cache ID.
        /// </summary>
        private string m_cacheId = string.Empty;
        private ForceOverlay _forceOverlay = ForceOverlay.Default;

        private bool _enableCrossReferences = true;


        private long _initialViewerHeight = 0;
        private long _initialViewerWidth = 0;

        /// <summary>
        /// Bounds in percent, applied after each zoom step. For example, 350 * 1.33 = 465.5 is cut
        /// to 400, and 25 / 1.33 ≈ 18.8 is raised to 25.
        /// </summary>
        public readonly uint MinimumZoom = 25;
        public readonly uint MaximumZoom = 400;
        /// <summary>
        /// ZoomIn multiplies by this factor and ZoomOut divides by it. One step in and one step out
        /// therefore returns roughly to the start: 100 becomes 133, then about 100.
        /// </summary>
        public readonly double ZoomFactor = 1.33;

        private long m_nDocumentId = 0;
        private string m_strDocumentTypeName = string.Empty;     //optional property
        private long m_nPageId = 0;
        private long m_nRevisionId = -1;  //use default
        private string m_strContentType = string.Empty;
        private long m_nFileTypeId = 0;
        private long m_nDisplayTypeId = 0;
        private int m_nMaxPixelWidth = 0;   //0 maximum refers to original pixel width of doc
        private uint m_uScalePercent = 100;
        private long m_nClientWidth = 0;
        private long m_nClientHeight = 0;
        private uint m_uLanguageId = 9;   //OnBaseLanguages.Language.English == 9
        private int m_nClientViewerWidth = 0;
        private int m_nClientViewerHeight = 0;
        private ContextMenus _contextMenu = ContextMenus.Enabled;
        private ElementList alternateRenditions = new ElementList();
        private ElementList _annotationNoteTypes = new ElementList();
        private long _descriptionLength = 0;

        /// <summary>
        /// File type IDs as reported by the service. Text, together with the value 46, decides
        /// which documents keep the text search buttons in SetDocumentProperties.
        /// </summary>
        private enum FileTypes
        {
            Text = 1,
            MS_Word = 12,
            MS_Excel = 13,
            PDF = 16,
            QuickTimeMovie = 19,
            MS_InfoPath = 32,
            PCL2 = 46
        }
        /// <summary>
        /// HPPcl2 (46) is compared against the file type ID in SetDocumentProperties, not against
        /// the display type ID.
        /// </summary>
        private enum DisplayType
        {
            Image = 2,
            HPPcl = 10,
            DynamicDocument = 28,
            AFP = 29,
            DJDE = 31,
            HPPcl2 = 46
        }

        /// <summary>
        /// Forces the child controls to be built if no earlier event did so. Any exception raised
        /// while building or rendering is logged through ErrorViewerWriter and swallowed, so a
        /// failure produces a partial or empty viewer rather than an error page.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            try
            {
                this.EnsureChildControls();
                base.Render(output);
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Registering for control state makes ASP.NET call SaveControlState and
            // LoadControlState. This is what lets the hashtable survive postbacks even when view
            // state is turned off.
            this.Page.RegisterRequiresControlState(this);
            base.OnInit(e);
        }

        /// <summary>
        /// Load Control State saved in the viewPage (nested Viewstate)
        /// </summary>
        /// <param name="savedState"></param>
        /// <returns></returns>
        protected override void LoadControlState(object savedState)
        {
            // Expects the Pair built by SaveControlState: First holds the base state and Second
            // the hashtable. The whole table is replaced, so any entries written before control
            // state loads are discarded.
            Pair p = savedState as Pair;
            base.LoadControlState(p.First);
            controlStateInfo = p.Second as Hashtable;
        }

        /// <summary>
        /// Save Control State to be saved in viewpage (nested viewstate)
        /// </summary>
        /// <returns></returns>
        protected override object SaveControlState()
        {
            // Packs the base state together with the entire controlStateInfo table. Every value
            // written to the table during the request, including per-page rotations and search
            // positions, round-trips to the next postback.
            Object baseState = base.SaveControlState();
            Pair p = new Pair(baseState, controlStateInfo);
            return p;
        }

        /// <summary>
        /// Keeps initViewer to a single run per request, whether it is triggered from
        /// CreateChildControls or from OnCrossRef during postback event handling.
        /// </summary>
        private bool init = false;

        /// <summary>
        /// Code originally in page_load extraced to server control
        /// </summary>
        private void initViewer()
        {
            // The steps run in a fixed order. Strings are translated before the menu needs them,
            // then the linked controls are found, then state is restored from control state. Only
            // after that is the fit cookie applied, because Zoom starts from the restored
            // scalepercent.
            m_strSessionId = Convert.ToString(Context.Session["sessionID"]);

            TranslateStrings();

            //
            // set linked controls
            //
            if (m_strControlThumbnailId.Length > 0)
            {
                m_ThumbnailCtrl = (ThumbnailCtrl) Page.FindControl(m_strControlThumbnailId);
            }

            if (m_strControlToolbarId.Length > 0)
            {
                m_ToolbarCtrl = (ToolbarCtrl)Page.FindControl(m_strControlToolbarId);
                if (m_ToolbarCtrl == null)
                {
                    // When FindControl finds nothing, the toolbar is taken as the first child of
                    // the first child of the grandparent. A different layout throws here, and
                    // CreateChildControls logs the exception, leaving the viewer empty.
                    m_ToolbarCtrl = (ToolbarCtrl)Parent.Parent.Controls[0].Controls[0];
                }
                if (m_ToolbarCtrl != null)
                {
                    // Passes the print handler path to the toolbar. That is why PathPrint has to
                    // be set before this first build.
                    m_ToolbarCtrl.PathPrint = m_strPathPrint;
                }
            }

            //
            // user control server state or set default...
            //

            // controlStateInfo is valid for this instance of the control
            // and gets lost between server sides or for a new instance.

            SetViewerControlState();

            // The fit cookie is applied only on first load. On postbacks the fit mode and percent
            // restored from control state stay in force.
            if (!Page.IsPostBack)
            {
                GetFitSetting();
            }

            // Writes the cookie on every request, so the last mode or percent the user had becomes
            // the default the next time a viewer first loads.
            SaveFitSetting();
            init = true;
        }

        protected override void CreateChildControls()
        {
            #region Document Information

            // Builds the whole viewer once per request. It validates, restores state, fetches
            // document data, sets the toolbar and menu, and creates the image through
            // ImageService. It then adds the scripts, hidden inputs, notes, highlights and
            // selection layer. Failed validation adds only an error paragraph, and exceptions are
            // logged and swallowed.
            try
            {
                if (ValidateProperties())
                {
                    if(!init)
                    {
                        initViewer();
                    }

                    // get some properties...
                    IRequest request = Soa.CreateRequest
                        ("Meldanix\\WebControls\\Viewer"
                        , "HTMLOnlyViewer\\Initialize"
                        , m_strSessionId);
                    // PageId and the optional Overlay flag come from the restored state, so the
                    // returned properties describe the page and overlay mode actually being shown.
                    // Overlay is left out while no choice exists.
                    request.AddParameter("DocumentId", m_nDocumentId);
                    request.AddParameter("RevisionId", m_nRevisionId);
                    request.AddParameter("FileTypeId", m_nFileTypeId);
                    request.AddParameter("PageId", m_nPageId);

                    if(m_bOverlay != null)
                    {
                        request.AddParameter("Overlay", m_bOverlay);
                    }

                    Response response = (Response)Soa.ExecuteRequest(request);

                    PropertyBag pbDocumentProperties = new PropertyBag();
                    // Each section of the response arrives as XML and is parsed into its own bag.
                    // The permission keys read below, such as HasRevisionControl and CreateStaple,
                    // come from the UserPermissions section.
                    pbDocumentProperties.ReadXml(response["DocumentProperties"]);

                    PropertyBag pbImageProperties = new PropertyBag();
                    pbImageProperties.ReadXml(response["ImageProperties"]);

                    PropertyBag pbUserPermissions = new PropertyBag();
                    pbUserPermissions.ReadXml(response["UserPermissions"]);

                    // Only used together with MaxDocumentVersion to decide whether versions exist
                    // for the revision/rendition menu item.
                    bool allowVersioning = Convert.ToBoolean(response["AllowVersioning"]);

                    QualityReduced = response["QualityReduced"].ToString() != "" ? Convert.ToBoolean(response["QualityReduced"]) : false;
                    AlternateRenditions = new ElementList();
                    AlternateRenditions.ReadXml(response["AlternateRenditions"]);

                    // The alternate rendition button stays only when the user has revision control
                    // and there are at least two renditions. For example, a document with a single
                    // rendition loses the button.
                    if ((!Convert.ToBoolean(pbUserPermissions["HasRevisionControl"])) || AlternateRenditions.Count <= 1)
                    {
                        RemoveButton(ViewerActions.ShowAlternateRendition);
                    }
                    DescriptionLength = Convert.ToInt64(response["DescriptionLength"]);

                    // SetDocumentProperties must run first, because it creates the document token
                    // and sets the file type and page count that the toolbar state and image URL
                    // depend on. SetImageProperties stores the raw size used for scaling further
                    // down.
                    SetDocumentProperties(pbDocumentProperties);
                    SetImageProperties(pbImageProperties);
                    SetToolbarState();

                    // Must run before CreateClientSideScript, which reads m_contextMenu.ClientID
                    // under the same condition.
                    if (_contextMenu != ContextMenus.Disabled)
                    {
                        InitContextMenuControl(pbUserPermissions, pbDocumentProperties, allowVersioning);
                    }

                    #endregion

                    // The thumbnail is given the page count only after SetPageCount has set it
                    // above.
                    if (m_ThumbnailCtrl != null)
                    {
                        m_ThumbnailCtrl.DocumentId = m_nDocumentId;
                        m_ThumbnailCtrl.PageCount = m_nPageCount;
                        m_ThumbnailCtrl.SelectedPageId = m_nPageId;
                    }

                    // This first Image is replaced by the one CreateImage returns a few lines
                    // below.
                    m_imgImage = new Image();
                    m_pnlImageHolder = new Panel();

                    // The panel is rebuilt from control state on every request, so its contents
                    // need no view state.
                    m_pnlImageHolder.EnableViewState = false;

                    m_pnlImageHolder.Style.Add("height", "100%");
                    m_pnlImageHolder.Style.Add("width", "100%");
                    m_pnlImageHolder.Attributes.Add("id", "imgPageDiv");
                    m_pnlImageHolder.Attributes.Add("tabindex", "0");
                    m_pnlImageHolder.BackColor = Color.FromArgb(90, 90, 90);

                    // This call reaches ImageService through CreateImageSrc. It sets m_ImgServ and
                    // the cached display size, and for IDOL images it may also change the page,
                    // the page count and the toolbar. Everything below reads those results.
                    m_imgImage = CreateImage();
                    m_imgImage.Attributes.Add("id", "imgPage");
                    m_imgImage.Attributes.Add("alt", ""); //add an empty "alt" attribute for accessibility
                    // When staples may be created on a normal (non-IDOL) image, dragover and
                    // dragenter are cancelled on the image.
                    if (Convert.ToBoolean(pbUserPermissions["CreateStaple"]) && !IsIDOLHighlightedImage)
                        {
                            // Disables HTML5 drag/drop feature
                            m_imgImage.Attributes.Add("ondragover", "return false;");
                            m_imgImage.Attributes.Add("ondragenter", "return false;");
                        }
                    // No double-click handler is added when cross-references are turned off.
                    if (_enableCrossReferences)
                    {
                        if (_docTypeHasCrossReferences)
                        {
                            // The postback reference lands in RaisePostBackEvent with the argument
                            // CrossRef. That handler reads the mousex and mousey fields, which the
                            // mousedown handler has already filled.
                            m_imgImage.Attributes.Add("ondblclick", "javascript:" +
                                                              this.Page.ClientScript.GetPostBackEventReference(this, "CrossRef"));

                        }
                        else
                        {
                            //Output message saying that the Doc Type doesn't have cross-references 
                            m_imgImage.Attributes.Add("ondblclick", "javascript: $OB.notification.alert('" + strRcCrossReferencesNotConfigured + "');");
                        }
                    }

                    // Fills placeholder {0} of the inline script. It stays empty when image
                    // selection should remain possible.
                    string configureImage = string.Empty;
                    // Selection is disabled when staples are not allowed or when the image is
                    // IDOL-highlighted. This is the exact opposite of the condition for cancelling
                    // drag events above.
                    if (!Convert.ToBoolean(pbUserPermissions["CreateStaple"]) || IsIDOLHighlightedImage)
                    {
                        configureImage = "$OB(\"#imgPage\").disableSelection();";
                    }

                    // Absolute positioning makes the panel the reference box for the absolutely
                    // placed highlight divs and the selection layer.
                    m_pnlImageHolder.Style.Add("overflow", "auto");
                    m_pnlImageHolder.Style.Add("position", "absolute");

                    m_pnlImageHolder.Controls.Add(m_imgImage);
                    // Hooks SetImageProperties to document completion so that ClientImageWidth and
                    // ClientImageHeight describe the rendered image. Mousedown records the click
                    // position and moves focus to the body so that open context menus lose focus.
                    // Doubled braces are string.Format escapes.
                    m_pnlImageHolder.Controls.Add(new LiteralControl(
                        string.Format(@"
                        <script type=""text/javascript"">
                            //allow body to be focusable for context menus to lose focus
                            window.document.body.setAttribute(""tabIndex"", 0);

                            $OB(document).onReadyStateChange(""complete"", SetImageProperties);
                            $OB(""#imgPage"").addEvent(""mousedown"", CrossRef);
                            $OB(""#imgPage"").addEvent(""mousedown"", function(e)
                            {{
                                $OB.accessibility.SetFocus(window.document.body);
                            }});
                            {0}
                        </script>", configureImage))
                        );

                    // CreateClientSideScript reads the menu client ID, PageId and CacheId, all of
                    // which are set by this point. CreateClientSideInputs includes crossRefDetails
                    // if OnCrossRef set it before this build.
                    Controls.Add(new LiteralControl(CreateClientSideScript()));
                    Controls.Add(new LiteralControl(CreateClientSideInputs()));

                    // try to account for initially find next search ( after refresh e.g. forcing overlay )                
                    long width = 0, height = 0;

                    // The cached value is the displayed size that CreateImageSrc stored as
                    // "width,height", for example "1275,1650".
                    if (Context.Session[m_ImgServ.CacheId] != null)
                    {
                        string data = (string)Context.Session[m_ImgServ.CacheId];

                        string[] parts = data.Split(new char[] { ',' });
                        width = Convert.ToInt64(parts[0]);
                        height = Convert.ToInt64(parts[1]);
                    }

                    // With a raw width of 2550 at rotation 0, a cached "1275,1650" gives 1275 /
                    // 2550 = 0.5, stored as 50. At 90 or 270 degrees the displayed height matches
                    // the raw width, so "1650,1275" also gives 0.5. Equal sizes keep 1, which
                    // means 100 percent.
                    double nScalePercent = 1;
                    if (width > 0 && height > 0)
                    {
                        if (width != m_nActualImgWidth && (m_nRotation == 0 || m_nRotation == 18000))
                        {
                            //W
                            nScalePercent = width / (double)m_nActualImgWidth;
                        }
                        else if (height != m_nActualImgWidth && (m_nRotation == 9000 || m_nRotation == 27000))
                        {
                            //H
                            nScalePercent = height / (double)m_nActualImgWidth;
                        }
                    }
                    else
                    {
                        // Without a cached size, the percent is read from the cache ID itself
                        // through CacheIdHandler.
                        CacheIdHandler h = new CacheIdHandler(m_ImgServ.CacheId);
                        nScalePercent = (h.ScalePercent / (double)100);
                    }

                    // The derived percent replaces the requested one, so a fit mode is stored as a
                    // concrete percent. For example, a fit width that halves the page stores 50,
                    // and later Zoom steps start from that.
                    m_uScalePercent = OnBaseUtility.ConvertToUInt32(nScalePercent * 100);
                    controlStateInfo["scalepercent"] = m_uScalePercent;

                    // The search runs here because it adds highlight divs to m_pnlImageHolder and
                    // may rebuild m_imgImage's URL, both of which exist only from this point on.
                    if (m_bTextSearchEvent)
                    {
                        OnTextSearch(m_textSearchString, m_textSearchAction);
                    }

                    //adding the note server side control after all other drawing stuff, 
                    //otherwise all annotation handlers get blown away when changing pages
                    NoteCtrl notes = null;
                    // Notes are skipped entirely in IDOL mode, so no note count reaches the status
                    // bar in that mode.
                    if (!IsIDOLHighlightedImage)
                    {
                        notes = new NoteCtrl();
                        notes.Configuration.docID = DocumentId;
                        notes.Configuration.pageID = PageId;
                        notes.Configuration.revisionID = RevisionId;
                        notes.Configuration.yOffset = 37;
                        notes.Configuration.divContainer = "imgPageDiv";
                        notes.Configuration.overlay = OverlayOn;
                        if (ReadOnlyNotes.HasValue)
                        {
                            notes.Configuration.notesReadOnly = ReadOnlyNotes.Value;
                        }
                        Controls.Add(notes);
                        // The handler forwards the loaded note count to StatusBarControl.
                        notes.OnNoteDataLoaded += noteCtrl_OnNoteDataLoaded;
                        notes.Configuration.originalDocWidth = OnBaseUtility.ConvertToInt32(m_nActualImgWidth);
                        notes.Configuration.originalDocHeight = OnBaseUtility.ConvertToInt32(m_nActualImgHeight);
                        // Displayed sizes are the raw size times the percent. For example,
                        // 2550x3300 at 50 gives 1275x1650. swapRotation then exchanges them for 90
                        // or 270 degrees.
                        notes.Configuration.currentDocWidth =
                            Convert.ToInt64((m_nActualImgWidth * (m_uScalePercent / 100.0f)));
                        notes.Configuration.currentDocHeight =
                            Convert.ToInt64((m_nActualImgHeight * (m_uScalePercent / 100.0f)));
                        notes.Configuration.scalePercent = m_uScalePercent / 100.0f;
                        // Converts hundredths of a degree to degrees, so 9000 becomes 90, which
                        // swapRotation expects.
                        notes.Configuration.currentRotation = m_nRotation / 100;

                        swapRotation(notes.Configuration);
                    }

                    // Redraws the stored hit on later rebuilds. Because the page is not changed
                    // here, the highlight appears only when the current page is the hit's page.
                    if (controlStateInfo["__nCurrentTextSearchResultsPosition"] != null && !m_bTextSearchEvent)
                    {
                        //we had created a text search, but later forced an overlay(which closes the collection)
                        int nHitPos = OnBaseUtility.ConvertToInt32(controlStateInfo["__nCurrentTextSearchResultsPosition"]);
                        CreateTextSearchHighlight(nHitPos, false);
                    }
                    else if (arrExternalTextSearchProperties != null && !m_bTextSearchEvent)
                    {
                        // An external hit is applied only while the viewer shows the hit's page.
                        // It gets a fresh GUID collection in session holding that one hit, and
                        // index 0 is then highlighted.
                        long pageNum = arrExternalTextSearchProperties[0];
                        if (m_nPageId == pageNum)
                        {
                            m_bExternalTextSearch = true;
                            Guid guid = Guid.NewGuid();
                            // The new GUID replaces any stored collection ID, so later redraws on
                            // this viewer read the one-hit external list.
                            controlStateInfo["__nTextSearchCollectionId"] = guid.ToString();

                            ArrayList arrExternalTextSearchXPositions = new ArrayList();
                            arrExternalTextSearchXPositions.Add(new TextSearchResults(arrExternalTextSearchProperties[0],
                                                                                    arrExternalTextSearchProperties[1],
                                                                                    arrExternalTextSearchProperties[2],
                                                                                    arrExternalTextSearchProperties[3],
                                                                                    arrExternalTextSearchProperties[4]));

                            string strKeyName = GetTextSearchCollectionSessionKey(guid.ToString());
                            Context.Session[strKeyName] = arrExternalTextSearchXPositions;

                            CreateTextSearchHighlight(0, true);

                        }
                    }

                    #region Overlay Highlight Line

                    // The layer covers the displayed image. At 90 or 270 degrees width and height
                    // swap, so a raw 2550x3300 page at 50 percent rotated 90 gives a layer 1650
                    // pixels wide and 1275 high.
                    long imageWidthCalc = 0, imageHeightCalc = 0;

                    // Rotation arrives in hundredths of a degree, so 9000 becomes 90 here. Any
                    // value other than 90 or 270 keeps the unrotated size.
                    long nRotatePrep = m_nRotation / 100;

                    switch (nRotatePrep)
                    {
                        case 90:
                        case 270:
                           {
                                imageWidthCalc = m_nActualImgHeight;
                                imageHeightCalc = m_nActualImgWidth;
                                break;
                            }
                       default:
                           {
                                imageWidthCalc = m_nActualImgWidth;
                                imageHeightCalc = m_nActualImgHeight;
                                break;
                            }
                    }

                    HtmlGenericControl selectionLayer = new HtmlGenericControl("div");

                    selectionLayer.Attributes.Add("id", "selectionLayer");
                    // Near-zero opacity together with z-index -1 keeps the layer invisible behind
                    // the image while it still provides the crosshair cursor area.
                    selectionLayer.Style.Add("opacity", ".01");
                    selectionLayer.Style.Add("filter", "alpha(opacity=1)");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.BackgroundColor, "gray");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Position, "absolute");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Left, "0px");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Top, "0px");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Width, Convert.ToString(imageWidthCalc * (m_uScalePercent / 100.0f)) + "px"); 
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Height, Convert.ToString(imageHeightCalc * (m_uScalePercent / 100.0f)) + "px");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.ZIndex, "-1");
                    selectionLayer.Style.Add(HtmlTextWriterStyle.Cursor, "crosshair");

                    // Added after the image and any highlight divs, so it comes last inside the
                    // image panel.
                    m_pnlImageHolder.Controls.Add(selectionLayer);

                    #endregion

                    Controls.Add(m_pnlImageHolder);

                    // Records the control's own declared height and width as whole numbers.
                    m_nClientHeight = Convert.ToInt64(Height.Value);
                    m_nClientWidth = Convert.ToInt64(Width.Value);
                
                #region Error Message
                }
            else
            {
                // The message comes from ValidateProperties and is shown in a paragraph that
                // cannot be selected.
                Controls.Add(
                    new LiteralControl(
                        string.Format(
                            "<p id=\"viewer_errMsg\">{0}</p>" + 
                            "<script type=\"text/javascript\">$OB(\"#viewer_errMsg\").disableSelection()</script>",
                            m_strUserErrorMessage)
                        )
                    );
            }
        }
        catch (Exception e)
        {
            //write all errors to error suppression log
            ErrorViewerWriter.Write(e, true);
        }
            #endregion
        }

        /// <summary>
        /// Exchanges the current width and height in place for 90 and 270 degrees. 0, 180 and any
        /// other value leave them unchanged. currentRotation must already be in degrees.
        /// </summary>
        private void swapRotation(NoteConfiguration cfg)
        {
            long temp;
            long nRotatePrep = cfg.currentRotation;
            switch (nRotatePrep)
            {
                case 90:
                case 270:
                    {
                        temp = cfg.currentDocHeight;
                        cfg.currentDocHeight = cfg.currentDocWidth;
                        cfg.currentDocWidth = temp;
                        break;
                    }
            }
        }

        private void noteCtrl_OnNoteDataLoaded(IEnumerable<NoteInstance> noteData)
        {
            // The event's sequence must be a List; its count is passed to the status bar.
            List<NoteInstance> notes = (List<NoteInstance>)noteData;
            StatusBarControl.NoteCount = notes.Count;
        }

        private void InitContextMenuControl(PropertyBag userPermissions, PropertyBag documentProperties, bool allowVersioning)
        {
            // The menu control is created on every build and added to this control's children
            // before any items are added.
            m_contextMenu = new ContextMenu.ContextMenu();

            Controls.Add(m_contextMenu);
            // Queues a client call to Initialize with the menu's client ID after load.
            m_contextMenu.PostOnLoadFunctions.Add(
                string.Format("Initialize({0});", m_contextMenu.ClientID));

            if (_contextMenu == ContextMenus.Enabled)
            {
                // versionsExist needs both versioning allowed and a highest version above 0.
                // Because && binds tighter than ||, permission means HasRevisionControl alone, or
                // ViewVersions with existing versions. For example, ViewVersions true with
                // MaxDocumentVersion 0 gives false.
                bool versionsExist = allowVersioning && Convert.ToInt64(documentProperties["MaxDocumentVersion"]) > 0;
                bool permittedToViewVersions =
                    (Convert.ToBoolean(userPermissions["HasRevisionControl"]) ||
                     Convert.ToBoolean(userPermissions["ViewVersions"]) && versionsExist);

                // The item also needs the document to be revisionable or renditionable, on top of
                // the version permission.
                bool renditionRevisionIsEligible =
                    (Convert.ToBoolean(documentProperties["Revisionable"]) ||
                      Convert.ToBoolean(documentProperties["Renditionable"])) &&
                     permittedToViewVersions;
                
                // The keywords item is added with no permission check whenever the menu is
                // Enabled.
                m_contextMenu.Items.Add(new ContextMenuItem
                {
                    name = "keywords",
                    text = strRcKeywords,
                    command = "GenericViewer.PerformDocumentAction('keywords');"
                });

                // When this is false, no revision/rendition item is added at all, rather than a
                // disabled one.
                if (renditionRevisionIsEligible)
                {
                    string command;
                    // In IDOL mode the command passes hit details, search text and flags to
                    // DoViewerCtrlMenuAction from the client script. Both strings are
                    // JavaScript-string-encoded so that quotes inside them cannot end the literal.
                    if (IsIDOLHighlightedImage)
                    {
                        string idolParams = string.Format("{{ idolHitDetails: '{0}', searchText: '{1}', hitHighlight: true, idolFlags: {2} }}", HttpUtility.JavaScriptStringEncode(IDOLHitDetails), HttpUtility.JavaScriptStringEncode(IDOLHighlightText), IDOLFlags);
                        command = string.Format("DoViewerCtrlMenuAction('getrevisionsrenditions', {0});", idolParams);
                    }
                    else
                    {
                        command = "GenericViewer.PerformDocumentAction('getrevisionsrenditions');";
                    }

                    m_contextMenu.Items.Add(new ContextMenuItem
                    {
                        name = "RevisionRendition",
                        text = strRcRevisionRendition,
                        command = command
                    });
                }

                // The history item is always present but is disabled unless the user has the
                // History permission.
                m_contextMenu.Items.Add(new ContextMenuItem
                {
                    name = "history",
                    text = strRcHistory,
                    command = "GenericViewer.PerformDocumentAction('history');",
                    isEnabled = Convert.ToBoolean(userPermissions["History"])
                });

            }

            // Emits bFromWF, PageId and, when an overlay choice exists, providerType as client
            // globals.
            StringBuilder sb = new StringBuilder();
            sb.Append("<script type=\"text/javascript\" id=\"viewerCtrlJavascriptVars\">");
            sb.AppendLine(string.Format("var bFromWF ='{0}';", FromWorkflow.ToString().ToLower()));
            sb.AppendLine(string.Format("var PageId='{0}'", Convert.ToString(PageId)));
            if (m_bOverlay != null)
                sb.AppendLine(string.Format("var providerType ='{0}';", Convert.ToString(m_bOverlay.Value).ToLower()));
            sb.AppendLine(
            @"</script>"
            );

            // Registration is keyed by type and name, so only the first block registered on a page
            // is written. Later values in the same request do not replace it.
            Type thisType = typeof(ViewerCtrl);
            if (!Page.ClientScript.IsClientScriptBlockRegistered(thisType, "viewerCtrlJavascriptVars"))
                Page.ClientScript.RegisterClientScriptBlock(thisType, "viewerCtrlJavascriptVars", sb.ToString());
        }

        /// <summary>
        /// Restores the document ID from control state when the property is 0 and saves a positive
        /// ID back. It fails on a missing ID, virtual root or form path.
        /// </summary>
        private bool ValidateProperties()
        {
            bool b = true;

            // A stored ID is used only when no document ID was assigned, so an explicit DocumentId
            // always wins over control state.
            if (Convert.ToInt64(controlStateInfo["documentid"]) > 0) 
            {
                if (m_nDocumentId == 0)
                {
                    m_nDocumentId = Convert.ToInt64(controlStateInfo["documentid"]);
                }
            }

            // Saving the ID means a postback that does not set DocumentId again still shows the
            // same document.
            if(m_nDocumentId > 0)
            {
                controlStateInfo["documentid"] = m_nDocumentId;
            }
            else
            {
                b = false;
                m_strUserErrorMessage = "Invalid Document Id";
            }

            // Each failed check overwrites the message, so the last failing one is what the user
            // sees.
            if (m_strVirtualRoot.Length == 0)
            {
                b = false;
                m_strUserErrorMessage = "Invalid Virtual Root Value";
            }

            if (m_strEFormPath.Length == 0)
            {
                b = false;
                m_strUserErrorMessage = "Invalid FormProc.ashx Value";
            }

            return b;
        }

        /// <summary>
        /// Copies control state into the fields before any service call. Missing entries convert to
        /// defaults: false for flags, 0 for sizes and rotation.
        /// </summary>
        private void SetViewerControlState()
        {

            //
            // from controlState...
            //
            documentToken = controlStateInfo["documentToken"] != null ? controlStateInfo["documentToken"].ToString() : null;

            // The stored page is taken only when it is above 0. A stored 0 leaves the page
            // assigned through PageId in place.
            if (Convert.ToInt64(controlStateInfo["pageid"]) > 0)
            {
                m_nPageId = Convert.ToInt64(controlStateInfo["pageid"]);
            }

            // On the first request the percent from ScalePercent seeds control state. After that,
            // the stored value wins.
            if (controlStateInfo["scalepercent"] == null)
            {
                controlStateInfo["scalepercent"] = m_uScalePercent;
            }

            // Reads the percent back from control state, so on postbacks it replaces whatever was
            // assigned through ScalePercent.
            m_uScalePercent = OnBaseUtility.ConvertToUInt32(controlStateInfo["scalepercent"]);

            // Missing keys convert to false, so a first load starts with no fit mode and no
            // inversion unless GetFitSetting sets one.
            m_bFitWindow = Convert.ToBoolean(controlStateInfo["fitwindow"]);
            m_bFitWidth = Convert.ToBoolean(controlStateInfo["fitwidth"]);
            m_bInvert = Convert.ToBoolean(controlStateInfo["invert"]);

            // Rotation is stored per page. Page 3, for example, reads "rotation3", and a missing
            // entry gives 0.
            long p = (!string.IsNullOrEmpty(Convert.ToString(controlStateInfo["pageid"]))) ? Convert.ToInt64(controlStateInfo["pageid"]) : PageId;
            m_nRotation = Convert.ToInt64(controlStateInfo["rotation" + p.ToString()]);

            // The overlay stays null, meaning no choice, until some request stores a value.
            if (controlStateInfo["overlay"] != null)
            {
                m_bOverlay = Convert.ToBoolean(controlStateInfo["overlay"]);
            }

            // The raw size from the last request is restored first. SetImageProperties replaces it
            // after the Initialize call.
            m_nActualImgWidth = Convert.ToInt64(controlStateInfo["m_nActualImgWidth"]);
            m_nActualImgHeight = Convert.ToInt64(controlStateInfo["m_nActualImgHeight"]);
        }

        /// <summary>
        /// Drives the toolbar purely through events and does nothing when no toolbar is linked.
        /// CreateImageSrc calls it again for IDOL pages, and CreateTextSearchHighlight calls it
        /// after a page jump.
        /// </summary>
        private void SetToolbarState()
        {
            if (m_ToolbarCtrl != null)
            {  
                // Actual size is pressed only at 100 percent with neither fit mode. A fit mode
                // then presses its own button and releases the other two.
                if (m_uScalePercent == 100 && (!m_bFitWindow) && (!m_bFitWidth))
                {
                    this.PressButton(ViewerActions.ActualSize); 
                    this.DepressButton(ViewerActions.FitWindow | ViewerActions.FitWidth);
                }
                else
                {
                    this.DepressButton(ViewerActions.ActualSize | ViewerActions.FitWindow | ViewerActions.FitWidth);
                }

                if (m_bFitWindow)
                {
                    this.PressButton(ViewerActions.FitWindow);
                    this.DepressButton(ViewerActions.ActualSize | ViewerActions.FitWidth);
                }

                if (m_bFitWidth)
                {
                    this.PressButton(ViewerActions.FitWidth);
                    this.DepressButton(ViewerActions.ActualSize | ViewerActions.FitWindow);
                }

                // Pages are zero-based. With a count of 5, page 0 disables first and previous,
                // page 4 disables next and last, and pages 1 to 3 enable all four. A single page
                // disables all four.
                if (m_nPageCount == 1) // using count instead of 0-based index now.
                {
                    this.DisableButton(ViewerActions.FirstPage | ViewerActions.PreviousPage |
                                  ViewerActions.NextPage | ViewerActions.LastPage);
                }
                else if (m_nPageId == 0)
                {
                    this.EnableButton(ViewerActions.NextPage | ViewerActions.LastPage);
                    this.DisableButton(ViewerActions.FirstPage | ViewerActions.PreviousPage);
                }
                else if (m_nPageId == (m_nPageCount - 1))
                {
                    this.EnableButton(ViewerActions.FirstPage | ViewerActions.PreviousPage);
                    this.DisableButton(ViewerActions.NextPage | ViewerActions.LastPage);
                }
                else
                {
                    this.EnableButton(ViewerActions.FirstPage | ViewerActions.PreviousPage |
                                  ViewerActions.NextPage | ViewerActions.LastPage);
                }


                // Runs only after ImageService exists, since the last hit index comes from it. At
                // the first page, last page and middle pages it enables or disables each direction
                // by comparing the current page with the first and last hit pages.
                if(IsIDOLHighlightedImage && m_ImgServ != null)
                {
                    if (m_nPageCount == 1) 
                    {
                        this.DisableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.LastPageIDOLHit |
                                            ViewerActions.NextPageIDOLHit | ViewerActions.PreviousPageIDOLHit);
                    }
                    else if (m_nPageId == 0)
                    {
                        this.DisableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.PreviousPageIDOLHit);

                        // For example, with the last hit on page 3 while showing page 0, next and
                        // last hit are enabled; with the last hit on page 0 they are disabled.
                        if (m_ImgServ.IDOLLastPageIndexWithHit > m_nPageId)
                        {
                            this.EnableButton(ViewerActions.LastPageIDOLHit | ViewerActions.NextPageIDOLHit);
                        }
                        else
                        {
                            this.DisableButton(ViewerActions.LastPageIDOLHit | ViewerActions.NextPageIDOLHit);
                        }
                    }
                    else if (m_nPageId == (m_nPageCount - 1))
                    {
                        this.DisableButton(ViewerActions.LastPageIDOLHit | ViewerActions.NextPageIDOLHit);
                        if (IDOLFirstPageIndexWithHit < m_nPageId)
                        {
                            this.EnableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.PreviousPageIDOLHit);
                        }
                        else
                        {
                            this.DisableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.PreviousPageIDOLHit);
                        }
                    }
                    else
                    {
                        if (IDOLFirstPageIndexWithHit < m_nPageId)
                        {
                            this.EnableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.PreviousPageIDOLHit);
                        }
                        else
                        {
                            this.DisableButton(ViewerActions.FirstPageIDOLHit | ViewerActions.PreviousPageIDOLHit);
                        }

                        if (m_ImgServ.IDOLLastPageIndexWithHit > m_nPageId)
                        {
                            this.EnableButton(ViewerActions.LastPageIDOLHit | ViewerActions.NextPageIDOLHit);
                        }
                        else
                        {
                            this.DisableButton(ViewerActions.LastPageIDOLHit | ViewerActions.NextPageIDOLHit);
                        }
                    }
                }

                // Overlay on disables text search input, options and FindNext. Overlay off
                // re-enables input and options but leaves FindNext as it is. With no choice
                // stored, nothing changes.
                if (m_bOverlay != null)
                {
                    if (m_bOverlay.Value)
                    {
                        this.PressButton(ViewerActions.Overlay);
                        this.DisableButton(ViewerActions.TextSearchInput);
                        this.DisableButton(ViewerActions.TextSearchOptions);
                        this.DisableButton(ViewerActions.FindNext);
                    }
                    else
                    {
                        this.DepressButton(ViewerActions.Overlay);
                        this.EnableButton(ViewerActions.TextSearchInput);
                        this.EnableButton(ViewerActions.TextSearchOptions);
                    }
                }
                // Runs last, so a locked overlay ends up disabled even after it was pressed above.
                if (m_bLockOverlay)
                {
                    this.DisableButton(ViewerActions.Overlay);
                }
                else
                {
                    this.EnableButton(ViewerActions.Overlay);
                }
            }
        }

        /// <summary>
        /// Stores the raw size in both the fields and control state, so later requests can scale
        /// before calling the service again.
        /// </summary>
        private void SetImageProperties(PropertyBag imageProperties)
        {
            m_nActualImgHeight = Convert.ToInt64(imageProperties["Height"]);
            m_nActualImgWidth = Convert.ToInt64(imageProperties["Width"]);
            controlStateInfo["m_nActualImgWidth"] = m_nActualImgWidth;
            controlStateInfo["m_nActualImgHeight"] = m_nActualImgHeight;
        }

        /// <summary>
        /// Applies document-level rules: it sets the token, print, overlay, file type, text search
        /// and IDOL buttons, then the display type and page count.
        /// </summary>
        private void SetDocumentProperties(PropertyBag documentProperties)
        {
            // The token is created once and then reused from control state on later requests.
            if (documentToken == null)
            {
                documentToken = Guid.NewGuid().ToString();
            }

            controlStateInfo["documentToken"] = documentToken;

            //optionally disable controls...
            bool bPrintEnabled = Convert.ToBoolean(documentProperties["PrintRights"]);
            // Print is only ever disabled here, never enabled, so the toolbar's own default
            // applies when printing is allowed.
            if (!(bPrintEnabled))
            {
                this.DisableButton(ViewerActions.Print);
            }

            // Lock and auto display start from the document's settings, and the ForceOverlay
            // switch below can override both.
            bool bOverlayable = Convert.ToBoolean(documentProperties["Overlay"]);
            if (bOverlayable)
            {
                m_bLockOverlay = Convert.ToBoolean(documentProperties["LockOverlay"]);
                bool bAutoDisplay = Convert.ToBoolean(documentProperties["AutoDisplayOverlay"]);
                // For example, ForceOverlay.Off on a document with AutoDisplayOverlay true locks
                // the button and suppresses the automatic overlay.
                switch (_forceOverlay)
                {
                    case ForceOverlay.On:
                        m_bLockOverlay = true;
                        bAutoDisplay = true;
                        break;
                    case ForceOverlay.Off:
                        m_bLockOverlay = true;
                        bAutoDisplay = false;
                        break;
                    case ForceOverlay.Default:
                        //do nothing...
                        break;
                }

                if (m_bLockOverlay)
                {
                    this.DisableButton(ViewerActions.Overlay);
                }
                else
                {
                    this.EnableButton(ViewerActions.Overlay);
                }

                if (bAutoDisplay)
                {
                    // Auto display turns the overlay on only on first load. On postbacks the
                    // user's stored choice stays.
                    if (!(Page.IsPostBack))
                    {
                        m_bOverlay = true;
                        this.PressButton(ViewerActions.Overlay);
                        controlStateInfo["overlay"] = m_bOverlay;
                    }
                }
            }
            else
            {
                // A document that cannot be overlaid loses the overlay button entirely.
                this.RemoveButton(ViewerActions.Overlay);
            }
      
            // A caller-supplied file type wins; 0 takes the document's own type, which
            // ViewOriginalDocument relies on.
            if (m_nFileTypeId == 0)
            {
                m_nFileTypeId = Convert.ToInt64(documentProperties["FileTypeId"]);
            }

            // The four text search buttons stay only for file types 1 and 46; every other type
            // loses them.
            if (m_nFileTypeId != (long)FileTypes.Text && m_nFileTypeId != (long)DisplayType.HPPcl2)//they are used for both
            {
                this.RemoveButton(ViewerActions.FindNext | ViewerActions.FindPrevious |
                              ViewerActions.TextSearchOptions | 
                              ViewerActions.TextSearchInput);
            }

            // Normal images lose the IDOL hit buttons and View Original. IDOL images lose the
            // Annotations button instead.
            if (!IsIDOLHighlightedImage)
            {
                this.RemoveButton(ViewerActions.FirstPageIDOLHit | ViewerActions.LastPageIDOLHit |
                                  ViewerActions.NextPageIDOLHit | ViewerActions.PreviousPageIDOLHit |
                                  ViewerActions.ViewOriginalDocument);
            }
            else
            {
                RemoveButton(ViewerActions.Annotations);
            }


            // Type 46 keeps input and Find but loses the search options button.
            if (m_nFileTypeId == (long)DisplayType.HPPcl2)//text search not supported
            {
                this.RemoveButton(ViewerActions.TextSearchOptions);
        }

            // The display type is always taken from the document properties, whatever was assigned
            // through DisplayTypeId.
            m_nDisplayTypeId = Convert.ToInt64(documentProperties["DisplayTypeId"]);
            SetPageCount(Convert.ToInt64(documentProperties["PageCount"]));
        }

        /// <summary>
        /// A count cached in control state wins, so normally only the first request uses the
        /// service value. For a text file (type 1) with 0 pages, the page properties for pageID -1
        /// are requested and currentPageIndex + 1 is used, so index 4 gives 5 pages. Anything not
        /// positive becomes 1.
        /// </summary>
        private void SetPageCount(long docPropertiesPageCount)
        {
            if (controlStateInfo["pagecount"] != null)
            {
                m_nPageCount = Convert.ToInt64(controlStateInfo["pagecount"]);
            }
            else
            {
                m_nPageCount = docPropertiesPageCount;
            }
            // DKT Hack
            if (m_nPageCount == 0 && m_nFileTypeId == 1)
            {
                // This is a separate service request from Initialize, using lowercase parameter
                // names and pageID -1.
                IRequest request = Soa.CreateRequest
                    ("ONBASE\\CONTROLS"
                    , "Viewer\\GetPageProperties"
                    , m_strSessionId);
                request.AddParameter("documentID", DocumentId);
                request.AddParameter("revisionID", RevisionId);
                request.AddParameter("fileTypeID", FileTypeId);
                request.AddParameter("pageID", (long)-1);
                Response response = (Response)Soa.ExecuteRequest(request);
                Element e = (Element)response.Parameters.AccessElement("pageReturned");
                if (e != null)
                {
                    // The returned index is zero-based, so one is added to turn it into a count.
                    m_nPageCount = Convert.ToInt64(e.GetProperty("currentPageIndex")) + 1;
                }
                // Guarantees at least one page for text files, so page navigation has a valid last
                // index.
                if (m_nPageCount <= 0)
                {
                    m_nPageCount = 1;
                }
            }

            // Caches the count, so later requests skip both the document value and the extra
            // request.
            controlStateInfo["pagecount"] = m_nPageCount;
        }

        /// <summary>
        /// Any exception while building the URL is logged, and the image is returned without a
        /// source.
        /// </summary>
        private Image CreateImage()
        {
            Image img = new Image();
            try
            {
                // All service work for the page happens inside this call.
                img.ImageUrl = CreateImageSrc();
               
                img.Attributes.Add("onselectstart", "return(false);");
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
            return img;
        }

        /// <summary>
        /// Method from old web control to create the image source string based on the control's state
        /// And for IDOL requests sets properties to be examined and used by the viewer.
        /// </summary>
        private string CreateImageSrc()
        {
            // Configures a new ImageService from the current state, asks it for the page, and
            // returns the first usable URL. It also caches the displayed size in session under the
            // cache ID for later scaling.
            StringBuilder sb = new StringBuilder(256);

            // These sizes come from the hidden fields filled by SetSize on the client. The
            // fallback to the initial viewer size applies when either is missing or zero.
            long imageServClientHeight = 0;
            long imageServClientWidth = 0;
            // A missing form field is null, which is not string.Empty and converts to 0. This is
            // why the first load falls back to the initial viewer size, so initial 800x600 sends
            // width 800 and height 600.
            if (Context.Request.Form["ClientViewerHeight"] != string.Empty)
            {
                imageServClientHeight = Convert.ToInt64(Context.Request.Form["ClientViewerHeight"]);
            }
            if (Context.Request.Form["ClientViewerWidth"] != string.Empty)
            {
                imageServClientWidth = Convert.ToInt64(Context.Request.Form["ClientViewerWidth"]);
            }

            // Both initial sizes must be positive for the fallback. Otherwise a zero client size
            // goes to the service unchanged.
            if ((imageServClientHeight <= 0 || imageServClientWidth <= 0) &&
                (_initialViewerHeight > 0 && _initialViewerWidth > 0))
            {
                imageServClientHeight = _initialViewerHeight;
                imageServClientWidth = _initialViewerWidth;
            }

            // The service is created per call, so a text-search page jump replaces m_ImgServ and
            // its cache ID.
            m_ImgServ = new ImageService(m_strSessionId);

            // The token ties every request from this viewer to the same document session.
            m_ImgServ.documentToken = documentToken;
            m_ImgServ.DocumentId = m_nDocumentId;
            m_ImgServ.PageId = m_nPageId;
            m_ImgServ.PageCount = m_nPageCount;
            m_ImgServ.RevisionId = m_nRevisionId;
            m_ImgServ.FileTypeId = m_nFileTypeId;
            m_ImgServ.ScalePercent = m_uScalePercent;
            m_ImgServ.Rotation = m_nRotation;
            // A missing overlay choice is sent as false.
            m_ImgServ.Overlay = m_bOverlay == null ? false : m_bOverlay.Value;
            m_ImgServ.Invert = m_bInvert;
            m_ImgServ.FlipX = m_bFlipX;
            m_ImgServ.FlipY = m_bFlipY;
            m_ImgServ.FitWidth = m_bFitWidth;
            m_ImgServ.FitWindow = m_bFitWindow;
            m_ImgServ.ClientWidth = OnBaseUtility.ConvertToInt32(imageServClientWidth);
            m_ImgServ.ClientHeight = OnBaseUtility.ConvertToInt32(imageServClientHeight);
            m_ImgServ.IsIDOLHighlightedImage = IsIDOLHighlightedImage;
            m_ImgServ.IDOLHighlightText = IDOLHighlightText;
            m_ImgServ.IDOLHighlightNavigation = IDOLHighlightNavigation;
            m_ImgServ.IDOLFlags = IDOLFlags;

            //Contact server-side processes to get the image data.
            m_ImgServ.CreateImageBytes();

            // IDOL navigation may move to another page, so the page, count and raw size are taken
            // from the service and stored. The toolbar is then recalculated with the new position.
            if (IsIDOLHighlightedImage)
            {
                //IDOL requests need 'actual' properties to be set
                m_nActualImgHeight = m_ImgServ.RawHeight;
                m_nActualImgWidth = m_ImgServ.RawWidth;
                // The page written back to control state here is what the next request restores.
                m_nPageId = m_ImgServ.PageId; //if an ImageServices event occurred this is the page the image was displayed for
                controlStateInfo["pageid"] = m_nPageId;
                m_nPageCount = m_ImgServ.PageCount;
                controlStateInfo["pagecount"] = m_nPageCount;

                SetToolbarState();

                //Set the StatusBar hit count
                StatusBarControl.IDOLHitCount = m_ImgServ.IDOLHitCount;
            }

            //This StringBuilder has the URLs to feed display the correct image/doc.
            if (m_ImgServ.ImageUrl.Length != 0)
            {
                // The first non-empty URL wins, in the order image, eForm, record, Word. A file
                // service URL, or no URL at all, produces a localized message page.
                sb.Append(m_ImgServ.ImageUrl);
            }
            else if (m_ImgServ.EFormUrl.Length != 0)
            {
                sb.Append(m_ImgServ.EFormUrl);
            }
            else if (m_ImgServ.RecordUrl.Length != 0)
            {
                sb.Append(m_ImgServ.RecordUrl);
            }
            else if (m_ImgServ.WordUrl.Length != 0)
            {
                sb.Append(m_ImgServ.WordUrl);
                // From workflow, Word documents get either readOnly=true or useTrustedApi=true,
                // depending on ReadOnly.
                if (m_bFromWorkflow)
                {
                    if (m_readOnly)
                    {
                        sb.Append("&readOnly=true");
                    }
                    else
                    {
                        sb.Append("&useTrustedApi=true");
                    }
                }
            }
            else if (m_ImgServ.FileServiceUrl.Length != 0)
            {
                // A file service URL means the type cannot be shown inline, so a "not viewable"
                // message page is used.
                sb.Append("response_message.aspx?icon=Information&localizedMessage=STR_RC_FILETYPENOTVIEWABLE");
            }
            else
            {
                sb.Append("response_message.aspx?icon=Information&localizedMessage=STR_RC_ERRORDISPLAYINGDOCUMENT");
            }

            // CacheId stays empty until this line runs.
            m_cacheId = m_ImgServ.CacheId;

            // Caches the displayed size as "width,height" under the cache ID only when both values
            // are non-zero. CreateChildControls and CreateTextSearchHighlight parse it to find the
            // scale.
            if (m_ImgServ.ImageWidth != 0 && m_ImgServ.ImageHeight != 0)
            {
                Context.Session[m_ImgServ.CacheId] = m_ImgServ.ImageWidth.ToString() + "," + m_ImgServ.ImageHeight.ToString();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Runs only when both initial viewer sizes are positive. A cookie of FitWidth or FitWindow
        /// selects that mode. A number is a percent, so "150" calls Zoom(1.5) on the restored
        /// percent, usually 100, giving 150. Other text changes nothing, and a missing cookie
        /// defaults to fit width.
        /// </summary>
        private void GetFitSetting()
        {
            if (_initialViewerHeight > 0 && _initialViewerWidth > 0)
            {
                if (Context.Request.Cookies["HTMLViewerFitSetting"] != null)
                {
                    HttpCookie fitCookie = Context.Request.Cookies["HTMLViewerFitSetting"];
                    string fitSetting = fitCookie.Value;
                    // The cookie holds whatever SaveFitSetting last wrote: a mode name or a
                    // whole-number percent.
                    switch (fitSetting)
                    {
                        case "FitWidth":
                            FitWidth();
                            break;
                        case "FitWindow":
                            FitWindow();
                            break;
                        default:
                            double percent;
                            if (Double.TryParse(fitSetting, out percent))
                            {
                                Zoom(percent/100.0);
                            }
                            break;
                    }
                }
                else
                {
                    FitWidth();
                }
            }
        }

        /// <summary>
        /// Writes the current mode, or the percent when no fit mode is set, to the
        /// HTMLViewerFitSetting cookie. GetFitSetting reads it on the next first load.
        /// </summary>
        private void SaveFitSetting()
        {
            string fitSetting = string.Empty;
            if (m_bFitWidth)
            {
                fitSetting = "FitWidth";
            }
            else if (m_bFitWindow)
            {
                fitSetting = "FitWindow";
            }
            else
            {
                //scale percent
                fitSetting = m_uScalePercent.ToString();
            }

            // A new cookie is added to the response each request, so the browser keeps only the
            // latest value.
            HttpCookie myCookie = new HttpCookie("HTMLViewerFitSetting");
            myCookie.Expires = DateTime.Now.AddYears(1);
            myCookie.Value = fitSetting;
            Context.Response.Cookies.Add(myCookie);
        }

        /// <summary>
        /// Like the other navigation, zoom, rotate and overlay methods, this only changes state and
        /// calls EnsureChildControls. If the children were already built in this request, the
        /// change is stored but not rendered until the next build.
        /// </summary>
        public void GotoFirstPage()
        {
            try
            {
                m_nPageId = 0;
                controlStateInfo["pageid"] = m_nPageId;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }
        /// <summary>
        /// The stored page wins over the field, and the index never goes below 0, so page 0 stays
        /// 0.
        /// </summary>
        public void GotoPreviousPage()
        {
            try
            {
                if (controlStateInfo["pageid"] != null)
                {
                    m_nPageId = Convert.ToInt64(controlStateInfo["pageid"]);
                }
                // For example, page 3 becomes 2, while page 0 stays 0.
                if (m_nPageId > 0)
                {
                    m_nPageId--;
                }
                else
                {
                    m_nPageId = 0;
                }
                controlStateInfo["pageid"] = m_nPageId;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }
        /// <summary>
        /// The stored page wins over the field. The stored count is used only when the field has
        /// not yet been loaded.
        /// </summary>
        public void GotoNextPage()
        {
            try
            {
                if (controlStateInfo["pageid"] != null)
                {
                    m_nPageId = Convert.ToInt64(controlStateInfo["pageid"]);
                }
                // -1 marks an unset count; a stored count replaces it.
                if (m_nPageCount < 0)//pagecount no set?
                {
                    if (controlStateInfo["pagecount"] != null)
                    {
                        m_nPageCount = Convert.ToInt64(controlStateInfo["pagecount"]);
                    }
                }

                // The page moves forward while another page exists, so page 3 of 5 goes to 4 while
                // page 4 of 5 stays. A count of 0 means unknown, and the page then always
                // advances.
                if (m_nPageId + 1 < m_nPageCount || m_nPageCount == 0) 
                {
                    m_nPageId++;
                }
                controlStateInfo["pageid"] = m_nPageId;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }
        /// <summary>
        /// Jumps to the last zero-based index, using the stored count when the field is not yet
        /// known.
        /// </summary>
        public void GotoLastPage()  
        {
            try
            {
                // A known count first sets the page to the count itself. The next branch then
                // turns count 5 into page 4.
                if (m_nPageCount > -1)
                {
                    m_nPageId = m_nPageCount;
                }
                else
                {
                    if (controlStateInfo["pagecount"] != null)
                    {
                        m_nPageCount = Convert.ToInt64(controlStateInfo["pagecount"]);
                    }
                }
                // A count of 0 stores page -1, which SetViewerControlState does not restore
                // because it takes only positive pages.
                if (m_nPageCount != 0)
                {
                    m_nPageId = m_nPageCount - 1; //no lower than 0
                }
                else
                {
                    m_nPageId = -1;  //-1 refers to waiting for server page count for client... no good
                }
                controlStateInfo["pageid"] = m_nPageId;
                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Lasts for the current request only, since it is not kept in control state.
        /// </summary>
        private HighlightNavigation? _idolHighlightNavigation = null;
        /// <summary>
        /// These four methods only record the navigation request. It takes effect when
        /// CreateImageSrc passes it to ImageService, so they must run before the image is built.
        /// </summary>
        internal void GotoFirstPageIDOLHit()
        {
            IDOLHighlightNavigation = HighlightNavigation.FirstHit;
        }

        internal void GotoPreviousPageIDOLHit()
        {
            IDOLHighlightNavigation = HighlightNavigation.PreviousHit;
        }

        internal void GotoNextPageIDOLHit()
        {
            IDOLHighlightNavigation = HighlightNavigation.NextHit;
        }

        internal void GotoLastPageIDOLHit()
        {
            IDOLHighlightNavigation = HighlightNavigation.LastHit;
        }

        /// <summary>
        /// Method related to IDOL highlighting.
        /// Returns the viewer to the current page using the original data service (not IDOL) 
        /// while maintaining promary viewer properties (e.g. rotation, zoom, etc).
        /// </summary>
        internal void ViewOriginalDocument()
        {
            // Clearing IDOL mode and the file type makes the next build use the normal service and
            // take the file type from the document properties.
            this.IsIDOLHighlightedImage = false;
            this.IDOLHighlightText = string.Empty;
            this.FileTypeId = 0;
            // A missing or 0 query value leaves the stored page unchanged, because the PageId
            // setter ignores 0.
            this.PageId = Convert.ToInt64(Context.Request.QueryString["idolOriginalPageId"]);
        }

        /// <summary>
        /// Clears both fit modes and stores 100 percent, so SetToolbarState presses only the actual
        /// size button.
        /// </summary>
        public void ActualSize()
        {
            try
            {
                m_bFitWidth = false;
                controlStateInfo["fitwidth"] = m_bFitWidth;
                m_bFitWindow = false;
                controlStateInfo["fitwindow"] = m_bFitWindow;

                m_uScalePercent = 100;
                controlStateInfo["scalepercent"] = m_uScalePercent;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Clears fit width so that only one mode is set. The percent is left for ImageService to
        /// derive, and CreateChildControls then stores the result.
        /// </summary>
        public void FitWindow()
        {
            try
            {
                m_bFitWidth = false;
                controlStateInfo["fitwidth"] = m_bFitWidth;

                m_bFitWindow = true;
                controlStateInfo["fitwindow"] = m_bFitWindow;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }
        /// <summary>
        /// Clears fit window so that only one mode is set. As with FitWindow, the resulting percent
        /// is derived from the cached displayed size after the image is built.
        /// </summary>
        public void FitWidth()
        {
            try
            {
                m_bFitWindow = false;
                controlStateInfo["fitwindow"] = m_bFitWindow;

                m_bFitWidth = true;
                controlStateInfo["fitwidth"] = m_bFitWidth;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Zoom In based on a scale ratio.
        /// </summary>
        public void ZoomIn()
        {
            // For example, 100 becomes 133, and 133 becomes about 177.
            Zoom(ZoomFactor);
        }

        /// <summary>
        /// Zoom Out based on a scale ratio.
        /// </summary>
        public void ZoomOut()
        {
            // Divides by the factor, so 100 becomes about 75.
            Zoom(1.0 / ZoomFactor);
        }

        /// <summary>
        /// Zoom based on a scale ratio.
        /// </summary>
        /// <param name="ratio">Zoom ratio applied to the current scale percent</param>
        private void Zoom(double ratio)
        {
            try
            {
                m_bFitWidth = false;
                controlStateInfo["fitwidth"] = m_bFitWidth;
                m_bFitWindow = false;
                controlStateInfo["fitwindow"] = m_bFitWindow;

                // Starts from the stored percent, so successive steps compound: two ZoomIn calls
                // take 100 to 133 and then to about 177.
                m_uScalePercent = OnBaseUtility.ConvertToUInt32(controlStateInfo["scalepercent"]);
                m_uScalePercent = OnBaseUtility.ConvertToUInt32(m_uScalePercent * ratio);
                
                //Put in minimum and maximum ranges for zooming
                m_uScalePercent = Math.Min(m_uScalePercent, MaximumZoom);
                // The bounds are applied after the multiplication, so one step can land exactly on
                // 25 or 400.
                m_uScalePercent = Math.Max(m_uScalePercent, MinimumZoom);
                controlStateInfo["scalepercent"] = m_uScalePercent;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Invert the image that is currently being rendered on the client/viewer.
        /// </summary>
        public void Invert()
        {
            try
            {
                // A missing entry reads as false, so the first call turns inversion on.
                m_bInvert = Convert.ToBoolean(controlStateInfo["invert"]);
                m_bInvert = !m_bInvert;
                controlStateInfo["invert"] = m_bInvert;

                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Rotate the image that is currently being rendered on the client/viewer by 90 degrees clockwise.  
        /// </summary>
        public void RotateCW()
        {
            try
            {
                // Rotation is kept per page, so turning page 2 changes only "rotation2". Clockwise
                // steps cycle 0, 9000, 18000, 27000, and 36000 wraps back to 0.
                long p = (!string.IsNullOrEmpty(Convert.ToString(controlStateInfo["pageid"]))) ? Convert.ToInt64(controlStateInfo["pageid"]) : PageId;
                m_nRotation = Convert.ToInt64(controlStateInfo["rotation" + p.ToString()]);

                m_nRotation += 9000; //180 degrees = (2 * 9000) and so on
                if (m_nRotation == 36000) //360 is the same as 0
                {
                    m_nRotation = 0;
                }
                controlStateInfo["rotation" + p.ToString()] = m_nRotation;
                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Rotate the image that is currently being rendered on the client/viewer by 90 degrees counterclockwise.  
        /// </summary>
        public void RotateCCW()
        {
            try
            {
                long p = (!string.IsNullOrEmpty(Convert.ToString(controlStateInfo["pageid"]))) ? Convert.ToInt64(controlStateInfo["pageid"]) : PageId;
                m_nRotation = Convert.ToInt64(controlStateInfo["rotation" + p.ToString()]);

                // Counterclockwise steps cycle 0, 27000, 18000, 9000, 0; the step from 0 gives
                // -9000, which is mapped to 27000.
                m_nRotation -= 9000;
                if (m_nRotation == -9000) //-90 is the same as 270 (9000 * 3)
                {
                    m_nRotation = 27000;
                }
                controlStateInfo["rotation" + p.ToString()] = m_nRotation;
                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Toggles the view between base document and Overlay. 
        /// </summary>
        public void OverlayToggle()
        {
            try
            {
                // A missing entry reads as false, so the first toggle turns the overlay on.
                m_bOverlay = Convert.ToBoolean(controlStateInfo["overlay"]);
                m_bOverlay = !m_bOverlay;
                controlStateInfo["overlay"] = m_bOverlay;

                //Reset the TextSearch for both Annotations and Main Documents
                controlStateInfo["__nCurrentSearchStartColumn"] = null;
                // Clearing the stored position means CreateChildControls no longer redraws the old
                // hit, which belongs to the other layer.
                controlStateInfo["__nCurrentSearchEndColumn"] = null;
                controlStateInfo["__nCurrentTextSearchResultsPosition"] = null;
                
                EnsureChildControls();
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        public void Print()
        {
        }

        /// <summary>
        /// Records the request and builds the controls. The search itself runs inside
        /// CreateChildControls once the image panel exists, so calling this after the build in the
        /// same request has no effect.
        /// </summary>
        public void FindNext(string strValue)
        {
            m_bTextSearchEvent = true;
            m_textSearchString = strValue;
            m_textSearchAction = "next";
            EnsureChildControls();
        }
        /// <summary>
        /// Same as FindNext but moves one hit backwards; position 0 stays at 0.
        /// </summary>
        public void FindPrev(string strValue)
        {
            m_bTextSearchEvent = true;
            m_textSearchString = strValue;
            m_textSearchAction = "previous";
            EnsureChildControls();

        }
        /// <summary>
        /// Parameters arrive as x, y, height, width, page but are stored as page, x, y, width,
        /// height to match TextSearchResults. The array must be set before the build.
        /// </summary>
        public void SetExternalTextSearchProperties(long xpos, long ypos, long height, long width, long page)
        {
            arrExternalTextSearchProperties = new long[5];
            arrExternalTextSearchProperties[0] = page;
            arrExternalTextSearchProperties[1] = xpos;
            arrExternalTextSearchProperties[2] = ypos;
            arrExternalTextSearchProperties[3] = width;
            arrExternalTextSearchProperties[4] = height;
        }

        /// <summary>
        /// Resolves a double-click into cross-reference results and stores them in crossRefDetails.
        /// EnsureChildControls then emits them as the crossRef hidden input.
        /// </summary>
        private void OnCrossRef(long nMouseX, long nMouseY)
        {
            try
            {

                // This can run during postback event handling before CreateChildControls, so the
                // session ID and state are loaded here first.
                if (!init)
                {
                    initViewer();
                }

                // These values come from SetImageProperties on the client and give the displayed
                // image size used to scale the click.
                long nActualWidth = Convert.ToInt64(Context.Request.Form["ClientImageWidth"]);
                long nActualHeight = Convert.ToInt64(Context.Request.Form["ClientImageHeight"]);
                // Converts click coordinates to raw image pixels. With a displayed width of 1275
                // and a raw width of 2550, the ratio is 0.5, so a click at 300, 200 becomes 600,
                // 400.
                if (nActualWidth != m_nActualImgWidth)
                {
                    double nPercentage = (double)nActualWidth / m_nActualImgWidth;
                    nMouseX = Convert.ToInt64(nMouseX / nPercentage);
                    nMouseY = Convert.ToInt64(nMouseY / nPercentage);
                }

                // make soa call...
                IRequest request = Soa.CreateRequest
                    ("ONBASE\\CLIENT"
                    , "DocumentSelect\\DoCrossReference"
                    , m_strSessionId);
                // Uses the current page and the optional overlay choice, so the service looks up
                // the clicked text on the layer being shown.
                request.AddParameter("documentID", m_nDocumentId);
                request.AddParameter("pageID", m_nPageId);
                request.AddParameter("xOffset", nMouseX);
                request.AddParameter("yOffset", nMouseY);

                if (m_bOverlay != null)
                {
                    request.AddParameter("Overlay", m_bOverlay);
                }

                Response response = (Response)Soa.ExecuteRequest( request );

                // get outputs...
                string resultsCookie = Convert.ToString(response["resultsKey"]);
                // True means the click hit no text, which yields the localized blank-area message
                // instead of results.
                bool bEmptySearchString = Convert.ToBoolean(response["EmptySearchString"]);

                // A blank-area click produces a single value, which the client splits into one
                // part and shows as an alert.
                if (bEmptySearchString)
                {
                    crossRefDetails = string.Format("{0}", strRcBlankAreaClicked);
                }
                else
                {
                    StringBuilder sb = new StringBuilder(2560);

                    // The overlay flag is written as lowercase text, so the client receives "true"
                    // or "false".
                    string overlayAvailable = (m_bOverlay != null && m_bOverlay.Value) ? "true" : "false";

                    // Five semicolon-separated fields: results key, document ID, x, y and overlay.
                    // This matches the client's check for five parts, as in
                    // "key;123;600;400;false".
                    crossRefDetails = string.Format("{0};{1};{2};{3};{4}", resultsCookie, m_nDocumentId, nMouseX, nMouseY, overlayAvailable);                
                }
                // Builds the children now that crossRefDetails is set, so the hidden input is
                // included.
                EnsureChildControls();

            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Runs a text search or steps through its hits. An empty search string closes the current
        /// search instead.
        /// </summary>
        private void OnTextSearch(string strSearchString, string strAction)
        {

            try
            {
                // A null or empty string goes to the else branch, which closes any open search.
                if (!String.IsNullOrEmpty(strSearchString))
                {
                    long nHitPos = 0;
                    string strResultsCookie = string.Empty;
                    ArrayList arrTextSearchCollection = new ArrayList();
                    //
                    // Check for next/prev on current search
                    //
                    if ((string.Compare((string)controlStateInfo["__strCurrentTextSearchString"], strSearchString, true) == 0) 
                        && ((string)controlStateInfo["__nCurrentSearchStartColumn"] == Context.Request.Form["StartColumn"]) 
                        && ((string)controlStateInfo["__nCurrentSearchEndColumn"] == Context.Request.Form["EndColumn"]))
                    {
                        // Reaching here requires the same search text (case-insensitive) and the
                        // same posted start and end columns. The stored position, session list and
                        // end flag are then reused.
                        nHitPos = Convert.ToInt64(controlStateInfo["__nCurrentTextSearchResultsPosition"]);
                        strResultsCookie = (string)controlStateInfo["__nTextSearchCollectionId"];
                        string strKeyName = GetTextSearchCollectionSessionKey(strResultsCookie);
                        arrTextSearchCollection = (ArrayList)Context.Session[strKeyName];
                        // The end flag is set by CreateTextSearchResults whenever a batch is
                        // loaded, so it is present for any continued search.
                        bool bEndOfResults = (bool)controlStateInfo["__bTextResultsEnd"];

                        //next...
                        if (string.Compare(strAction, "next", true, CultureInfo.InvariantCulture) == 0)
                        {
                            // With 10 hits loaded and position 9, next gives 10, which is past the
                            // last index, so another batch of up to ten is fetched unless the end
                            // was reached. Sitting on the last index with the end reached disables
                            // FindNext.
                            nHitPos++;

                            // CreateTextSearchResults appends the new batch to the same list in
                            // session, so index 10 is valid afterwards.
                            if ((nHitPos > arrTextSearchCollection.Count - 1) && !bEndOfResults)
                            {
                                //
                                // if we haven't checked for end of results then get some more results
                                //
                                CreateTextSearchResults(strSearchString);

                            }
                            else if (nHitPos == arrTextSearchCollection.Count - 1 & bEndOfResults)
                            {
                                if (m_ToolbarCtrl != null)
                                {
                                    DisableButton(ViewerActions.FindNext);
                                }
                            }
                            if (m_ToolbarCtrl != null)
                            {
                                EnableButton(ViewerActions.FindPrevious);
                            }
                        }
                            //previous...
                        else if (string.Compare(strAction, "previous", true, CultureInfo.InvariantCulture) == 0)
                        {
                            // Stepping back from 0 stays at 0 and disables FindPrevious. Any other
                            // position enables both buttons.
                            nHitPos--;

                            if (nHitPos < 0)
                            {
                                nHitPos = 0;
                            }

                            if (nHitPos == 0)
                            {
                                if (m_ToolbarCtrl != null)
                                {
                                    DisableButton(ViewerActions.FindPrevious);
                                }

                            }
                            else
                            {
                                if (m_ToolbarCtrl != null)
                                {
                                    EnableButton(ViewerActions.FindNext | ViewerActions.FindPrevious);
                                }
                            }
                        }
                        // Storing the position lets later rebuilds redraw this hit and the next
                        // call continue from it.
                        controlStateInfo["__nCurrentTextSearchResultsPosition"] = nHitPos;
                    }
                    else
                    {
                        // A different text or different columns starts a new search. The old
                        // collection is closed on the service and removed from session first.
                        if (controlStateInfo["__nTextSearchCollectionId"] != null)
                        {
                            CloseTextSearch();
                        }
                        // A new search always starts at the first hit.
                        controlStateInfo["__nCurrentTextSearchResultsPosition"] = 0;
                        CreateTextSearchResults(strSearchString);
                    }

                    // For a new search nHitPos is still 0, so the first hit is shown and the
                    // viewer jumps to its page.
                    CreateTextSearchHighlight(OnBaseUtility.ConvertToInt32(nHitPos), true);

                    //if report option was selected...
                    if (Context.Session["ReportID"] != null)
                    {
                        // print the report
                        StringBuilder addjog = new StringBuilder();
                        // A report ID left in session by BeginTextSearch opens the report in a
                        // child window through the top window manager.
                        addjog.Append("<script type=\"text/javascript\">");
                        addjog.AppendFormat("var params = {{ 'dochandle': '{0}', 'fromWorkflow': 'false' }};", Context.Session["ReportID"]);
                        addjog.Append("var winManager = top.GetWindowsManager();");
                        addjog.Append("if (winManager != null) {");
                        addjog.Append("winManager.CreateChildWindow('ViewDocumentInNewWindow', params);");
                        addjog.Append("} </script>");
                        m_pnlImageHolder.Controls.Add(new LiteralControl(addjog.ToString()));
                      
                        // The ID is removed after use, so later requests do not open the report
                        // again.
                        Context.Session.Remove("ReportID");
                    }
                }
                else
                {
                    // An empty search clears the session collection and resets the position.
                    CloseTextSearch();
                }
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }
        }

        /// <summary>
        /// Loads one batch of hits into the session list for the current search, starting a new
        /// server-side search when none is in session. It then sets the end flag and the find
        /// buttons.
        /// </summary>
        private void CreateTextSearchResults(string searchString)
        {

            //
            // create a results array & perform search
            //
            try
            {
                // This list is used only for a new search; a continued search replaces it with the
                // list already in session.
                ArrayList arrTextSearchCollection = new ArrayList();

                // The stored ID picks the session list. After CloseTextSearch it still points to a
                // removed list, which sends the next search down the begin path.
                string strResultsCookie = (string)controlStateInfo["__nTextSearchCollectionId"];
                string sessionKeyName = GetTextSearchCollectionSessionKey(strResultsCookie);

                bool bResultsLeft = false;
                ElementList arrSoaTextResults = new ElementList();
                // An empty session slot means a new search: it is started on the service, and its
                // text, key and posted columns are saved for the continuation check. Otherwise the
                // next batch is fetched and appended to the list already in session, the same
                // instance, so it updates in place.
                if (Context.Session[sessionKeyName] == null)
                {
                    //Build result...
                    string strResultsKey = string.Empty;
                    arrSoaTextResults = BeginTextSearch(searchString, out strResultsKey, out bResultsLeft);

                    //Set Server State
                    controlStateInfo["__strCurrentTextSearchString"] = searchString;
                    controlStateInfo["__nTextSearchCollectionId"] = strResultsKey;
                    controlStateInfo["__nCurrentSearchStartColumn"] = Context.Request.Form["StartColumn"];
                    controlStateInfo["__nCurrentSearchEndColumn"] = Context.Request.Form["EndColumn"];

                    strResultsCookie = strResultsKey;
                    sessionKeyName = GetTextSearchCollectionSessionKey(strResultsCookie);
                }
                else
                {
                    //if the results are in the session, then get next set
                    arrSoaTextResults = ContinueTextSearch(strResultsCookie, out bResultsLeft);

                    arrTextSearchCollection = (ArrayList)Context.Session[sessionKeyName];
                }

                //copy the search results into the local array
                AppendTextHitsToResultsArray(arrSoaTextResults, arrTextSearchCollection);

                // A single hit marks the end and disables both find buttons. Otherwise the end
                // flag is the opposite of ResultsLeft, and FindNext is enabled either way; zero
                // hits with nothing left also leave the flag false.
                if (arrTextSearchCollection.Count == 1)
                {
                    //single result...
                    if (m_ToolbarCtrl != null)
                    {
                        DisableButton(ViewerActions.FindNext | ViewerActions.FindPrevious);
                    }

                    controlStateInfo["__bTextResultsEnd"] = true;
                }
                else
                {
                    //multiple results...
                    if (!bResultsLeft && arrTextSearchCollection.Count != 0)
                    {
                        // In this branch the service reported no results left and at least one hit
                        // exists, so the end flag is set to true.
                        if (m_ToolbarCtrl != null)
                        {
                            EnableButton(ViewerActions.FindNext);
                        }
                        controlStateInfo["__bTextResultsEnd"] = true;
                        }
                        else
                        {
                        if (m_ToolbarCtrl != null)
                        {
                            EnableButton(ViewerActions.FindNext);
                }
                        controlStateInfo["__bTextResultsEnd"] = false;
            }
            }

                //SESSION STATE
                if (Context.Session[sessionKeyName] == null)
            {
                    //only add to session if this is the first time getting resultset.
                    //this way continue will add to with other hit rows.
                Context.Session[sessionKeyName] = arrTextSearchCollection;
            }
            }
            catch (Exception ex)
            {
                //write all errors to error suppression log
                ErrorViewerWriter.Write(ex, true);
            }

        }

        // Begins a text search collection and returns the first 10 results.
        private ElementList BeginTextSearch(string searchString, out string resultsCookie, out bool resultsLeft)
        {
            // Sends the search text, file type, revision, overlay flag and batch size. Column
            // limits are added only when the column box is checked and each limit is positive.
            // Report options are added only when the report box is checked, with line counts only
            // when they were posted.
            IRequest request = Soa.CreateRequest("Meldanix\\WebControls\\Viewer",
                                                      "HTMLOnlyViewer\\ExecuteTextSearch",
                                                      m_strSessionId);
            request.AddParameter("DocumentId", m_nDocumentId);
            request.AddParameter("SearchString", searchString);
            request.AddParameter("FileTypeId", m_nFileTypeId);
            request.AddParameter("RevisionID", m_nRevisionId);
            request.AddParameter("UseOverlay", m_bOverlay != null && m_bOverlay.Value);
            request.AddParameter("NumberOfItemsToRetrieve", NUM_TEXT_HITS_TO_RETRIEVE);

            // A missing checkbox field converts to false, so column limits are skipped.
            bool columnSearch = Convert.ToBoolean(Context.Request.Form["CheckBoxSearch"]);

            if (columnSearch)
            {
                request.AddParameter("UseColumnSearch", true);

                long startCol = Convert.ToInt64(Context.Request.Form["StartColumn"]);
                if (startCol > 0)
                {
                    request.AddParameter("StartColumn", startCol);
                }
                long endCol = Convert.ToInt64(Context.Request.Form["EndColumn"]);
                if (endCol > 0)
                {
                    request.AddParameter("EndColumn", endCol);
                }
            }

            // A missing report checkbox converts to false, so no report is requested.
            bool report = Convert.ToBoolean(Context.Request.Form["CheckBoxReport"]);
            if (report)
            {
                request.AddParameter("CreateReport", true);
                request.AddParameter("ReportDescription", Context.Request.Form["ReportDescription"]);
                if (!string.IsNullOrEmpty(Context.Request.Form["NumLinesBefore"]))
                {
                    request.AddParameter("LinesBefore", Convert.ToInt64(Context.Request.Form["NumLinesBefore"]));
                }
                if (!string.IsNullOrEmpty(Context.Request.Form["NumLinesAfter"]))
                {
                    request.AddParameter("LinesAfter", Convert.ToInt64(Context.Request.Form["NumLinesAfter"]));
                }
            }

            Response response = (Response)Soa.ExecuteRequest(request);

            // The report ID is left in session for OnTextSearch to open and then remove.
            if (report && response["ReportID"] != null)
            {
                Context.Session["ReportID"] = Convert.ToInt64(response["ReportID"]);
            }

            // The results cookie becomes the collection ID in control state and the prefix of the
            // session key.
            ElementList hits = response.Parameters.AccessList("TextSearchResults") as ElementList;
            resultsCookie = Convert.ToString(response["TextSearchResultsCookie"]);
            resultsLeft = Convert.ToBoolean(response["ResultsLeft"]);

            return hits;
        }

        // Continues an existing text search collection and returns up to NUM_TEXT_HITS_TO_RETRIEVE results.
        private ElementList ContinueTextSearch(string resultsKey, out bool resultsLeft)
        {
            // Fetches the next batch of up to NUM_TEXT_HITS_TO_RETRIEVE hits for an open search,
            // identified by its results key. The caller appends them to the session list.
            IRequest request = Soa.CreateRequest("Meldanix\\WebControls\\Viewer",
                                                      "HTMLOnlyViewer\\ContinueTextSearch",
                                                      m_strSessionId);
            request.AddParameter("TextSearchGuidString", resultsKey);
            request.AddParameter("NumberOfItemsToRetrieve", NUM_TEXT_HITS_TO_RETRIEVE);

            Response response = (Response)Soa.ExecuteRequest(request);

            ElementList textHits = ((ElementList)response.Parameters.AccessList("TextSearchResults"));
            resultsLeft = Convert.ToBoolean(response["ResultsLeft"]);

            return textHits;
        }

        /// <summary>
        /// Batch size for both starting and continuing a search. A tenth hit therefore sits at
        /// index 9, and stepping past it loads the next batch.
        /// </summary>
        private const long NUM_TEXT_HITS_TO_RETRIEVE = 10;

        /// <summary>
        /// Closes the open search on the service, clears the session list and resets the stored
        /// position to 0.
        /// </summary>
        private void CloseTextSearch()
        {

            //
            // close the text search:
            // - remove the collection from the object store and cookie.
            // - reset the state data for this control.
            //

            string resultsKey = Convert.ToString(controlStateInfo["__nTextSearchCollectionId"]);

            // Without a stored key nothing is sent to the service, and only the position reset
            // below runs.
            if (!string.IsNullOrEmpty(resultsKey))
            {
                IRequest request = Soa.CreateRequest("Meldanix\\WebControls\\Viewer",
                                                          "HTMLOnlyViewer\\CloseTextSearchResults",
                                                          m_strSessionId);
                request.AddParameter("TextSearchGuidString", resultsKey);

                Response response = (Response)Soa.ExecuteRequest(request);

                //
                // remove session collection...
                //
                string sessionKeyName = GetTextSearchCollectionSessionKey(resultsKey);
                // The list is looked up under the same key format that CreateTextSearchResults
                // used to store it.
                ArrayList arrTextSearchCollection = (ArrayList)Context.Session[sessionKeyName];

                if (arrTextSearchCollection != null)
                {
                    // Clearing the list empties it for any code still holding a reference before
                    // the session entry is dropped.
                    arrTextSearchCollection.Clear();
                }

                // remove session key to collection array...
                Context.Session[sessionKeyName] = null;
                // Setting the entry to null and then removing it leaves no key behind in session.
                Context.Session.Remove(sessionKeyName);

                resultsKey = string.Empty;
            }

            // The position is reset only when one exists. It is not created, so
            // CreateChildControls still skips the redraw when no search ran.
            if (controlStateInfo["__nCurrentTextSearchResultsPosition"] != null)
            {
                controlStateInfo["__nCurrentTextSearchResultsPosition"] = 0;
            }

        }

        /// <summary>
        /// Converts each returned hit's Page, XPos, YPos, Height and Width properties into a
        /// TextSearchResults and appends it. Missing properties become 0.
        /// </summary>
        private void AppendTextHitsToResultsArray(ElementList textHits, ArrayList textSearchCollection)
        {

            // Hits are appended in the order the service returned them, so list indexes match hit
            // order across batches.
            foreach (Element el in textHits)
            {
                long nPageId = Convert.ToInt64(el.Properties["Page"]);
                long nXPos = Convert.ToInt64(el.Properties["XPos"]);
                long nYPos = Convert.ToInt64(el.Properties["YPos"]);
                long nHeight = Convert.ToInt64(el.Properties["Height"]);
                long nWidth = Convert.ToInt64(el.Properties["Width"]);

                textSearchCollection.Add(new TextSearchResults(nPageId, nXPos, nYPos, nWidth, nHeight));
            }
        }

        /// <summary>
        /// Draws the hit at nHitPos as a yellow line across the page and a red box over the hit.
        /// When bGotoPage is true it first moves to the hit's page; an empty list shows a No
        /// Results alert.
        /// </summary>
        private void CreateTextSearchHighlight(int nHitPos, bool bGotoPage)
        {

            try
            {
                // The collection ID stored in control state selects the session list.
                string strResultsCookie = (string)controlStateInfo["__nTextSearchCollectionId"];
                string sessionKeyName = GetTextSearchCollectionSessionKey(strResultsCookie);

                ArrayList arrTextSearchCollection = new ArrayList();
                arrTextSearchCollection = (ArrayList)Context.Session[sessionKeyName];

                // Only a non-empty list is drawn; an empty one leads to the No Results alert in
                // the else branch.
                if (arrTextSearchCollection.Count > 0)
                {
                    if (arrTextSearchCollection.Count == 1)
                {
                    if (m_ToolbarCtrl != null)
                    {
                        DisableButton(ViewerActions.FindNext | ViewerActions.FindPrevious);
                    }
                }

                // nHitPos must be within the list; OnTextSearch keeps it at 0 or above.
                long nSearchPageId = ((TextSearchResults)arrTextSearchCollection[nHitPos]).nPageId;

                // When asked to, jumps to the hit's page. This rebuilds the image URL, which also
                // replaces m_ImgServ and the cached size, and updates the thumbnail and toolbar.
                if (m_nPageId != nSearchPageId && bGotoPage == true)
                {
                    m_nPageId = nSearchPageId;

                    // redraw image panel
                    m_imgImage.ImageUrl = CreateImageSrc();

                    if (m_ThumbnailCtrl != null)
                    {
                        m_ThumbnailCtrl.SelectedPageId = m_nPageId;
                    }

                    // The toolbar is recalculated because the page changed.
                    SetToolbarState();
                }

                if (m_nPageId == nSearchPageId)
                {
                    //Change attributes so that next and previous buttons are appropriate at ends.
                    if (m_ToolbarCtrl != null && nHitPos > 0)
                    {
                        //we didn't hit the min (nHitPos == 0) and we have a chance at going backwards... It's not approprate to disable other buttons at this point
                        //because positionally this is below the current result... but our bgoto page only indicates below the min (header'ish stuff), not above the max (footer'ish stuff)
                        EnableButton(ViewerActions.FindPrevious);
                    }
                    // FindNext is disabled for an external hit, or when the end was reached and
                    // the stored position is the last index.
                    if (m_ToolbarCtrl != null && (m_bExternalTextSearch || (bool)controlStateInfo["__bTextResultsEnd"] && Convert.ToInt64(controlStateInfo["__nCurrentTextSearchResultsPosition"]) == arrTextSearchCollection.Count - 1))
                    {
                        DisableButton(ViewerActions.FindNext);
                    }

                    // These values are still in raw image pixels here and are scaled to the
                    // displayed size below.
                    long nXPos = ((TextSearchResults)arrTextSearchCollection[nHitPos]).nXPos;
                    long nYPos = ((TextSearchResults)arrTextSearchCollection[nHitPos]).nYPos;
                    long nWidth = ((TextSearchResults)arrTextSearchCollection[nHitPos]).nWidth;
                    long nHeight = ((TextSearchResults)arrTextSearchCollection[nHitPos]).nHeight;

                    long width = 0, height = 0;
                    // Reads the displayed size cached by CreateImageSrc for the current image.
                    if (Context.Session[m_ImgServ.CacheId] != null)
                    {
                        string data = (string)Context.Session[m_ImgServ.CacheId];

                        string[] parts = data.Split(new char[] { ',' });
                        width = Convert.ToInt64(parts[0]);
                        height = Convert.ToInt64(parts[1]);
                    }

                    // With a raw width of 2550 and a cached "1275,1650" at 0 degrees, the scale is
                    // 0.5, so a hit at x 400, y 200, 300 by 40 becomes 200, 100, 150 by 20. At 90
                    // or 270 degrees the displayed height is compared with the raw width instead.
                    if (width != m_nActualImgWidth && (m_nRotation == 0 || m_nRotation == 18000))
                    {
                        double scale = (double)width / m_nActualImgWidth;
                        nXPos = Convert.ToInt64(nXPos * scale);
                        nYPos = Convert.ToInt64(nYPos * scale);
                        nWidth = Convert.ToInt64(nWidth * scale);
                        nHeight = Convert.ToInt64(nHeight * scale);
                    }
                    else if (height != m_nActualImgWidth && (m_nRotation == 9000 || m_nRotation == 27000))
                    {
                        double scale = (double)height / m_nActualImgWidth;
                        nXPos = Convert.ToInt64(nXPos * scale);
                        nYPos = Convert.ToInt64(nYPos * scale);
                        nWidth = Convert.ToInt64(nWidth * scale);
                        nHeight = Convert.ToInt64(nHeight * scale);
                    }
                    // XPos -1 tells CreateDiv to span the full image width, or the full height
                    // when the page is turned 90 or 270 degrees. This line is drawn first, under
                    // the hit box.
                    m_pnlImageHolder.Controls.Add(CreateDiv(nYPos, -1, nHeight, m_nActualImgWidth, height, width, "yellow"));
                    // The red box covers just the hit. Both divs use the displayed size for
                    // rotation.
                    m_pnlImageHolder.Controls.Add(CreateDiv(nYPos, nXPos, nHeight, nWidth, height, width, "red"));

                    // Storing the page makes the next request open on the page of the highlighted
                    // hit.
                    controlStateInfo["pageid"] = m_nPageId;
                }
            }
                else
                {
                    // Do this because we can't really failover to the client due to the Javascript braking if the references to its Editor's don't exist.  
                    // It should just try and error gracefully instead of alert the user and trying to do something that will break it even more...
                    m_pnlImageHolder.Controls.Add(new LiteralControl("<script type=\"text/javascript\">$OB.notification.alert(\"No Results\")</script>"));
                }
                }
                catch (Exception ex)
                {
                    //write all errors to error suppression log
                    ErrorViewerWriter.Write(ex, true);
                }
        }

        /// <summary>
        /// Maps a hit box given in unrotated displayed coordinates onto the rotated image and
        /// returns a positioned, translucent div. XPos -1 means a band across the whole image.
        /// </summary>
        private HtmlGenericControl CreateDiv(long YPos, long XPos, long Height, long Width, long ImageHeight, long ImageWidth, string strColor)
        {
            long ndvYPos = 0;
            long ndvXPos = 0;
            long ndvHeight = 0;
            long ndvWidth = 0;

            // At 9000 with an image width of 1000, a hit at y 100 with height 20 gets left = 1000
            // - 100 - 20 = 880 and width 20; its x becomes the top.
            if (m_nRotation == 9000)
            {
                // For the full band at 90 degrees, the band runs top to bottom over the whole
                // image height.
                if (XPos == -1)
                {
                    ndvYPos = 0;
                    ndvHeight = ImageHeight;
                }
                else
                {
                    ndvYPos = XPos;
                    ndvHeight = Width;
                }
                // Subtracting from the image width mirrors the y axis into x for a clockwise turn.
                ndvXPos = ImageWidth - YPos - Height;
                ndvWidth = Height;
            }
            else if (m_nRotation == 18000)
            {
                // At 18000 with an image height of 1500, y 100 and height 20 give top = 1500 - 100
                // - 20 = 1380, and x is mirrored the same way.
                ndvYPos = ImageHeight - YPos - Height;
                if (XPos == -1)
                {
                    ndvXPos = 0;
                    ndvWidth = ImageWidth;
                }
                else
                {
                    ndvXPos = ImageWidth - XPos - Width;
                    ndvWidth = Width;
                }
                ndvHeight = Height;
            }
            else if (m_nRotation == 27000)
            {
                if (XPos == -1)
                {
                    ndvYPos = 0;
                    ndvHeight = ImageHeight;
                }
                else
                {
                    // At 27000 the hit's x is mirrored against the image height, and its y becomes
                    // the left edge unchanged.
                    ndvYPos = ImageHeight - XPos - Width;
                    ndvHeight = Width;
                }
                ndvXPos = YPos;
                ndvWidth = Height;
            }
            else
            {
                // Rotation 0, and any value other than 9000, 18000 or 27000, keeps the coordinates
                // as they are.
                ndvYPos = YPos;
                if (XPos == -1)
                {
                    ndvXPos = 0;
                    ndvWidth = ImageWidth;
                }
                else
                {
                    ndvXPos = XPos;
                    ndvWidth = Width;
                }
                ndvHeight = Height;
            }

            HtmlGenericControl divHighlight = new HtmlGenericControl("div");

            // The same spelling is searched by the client script's scroll lookup and by CrossRef's
            // id test, so all three must match.
            divHighlight.ID = "divHightlightLine";
            //needed to get onclick event
            divHighlight.Attributes.Add("name", "divHighlightLine");




            //line highlight styling
            divHighlight.Style.Add("filter", "alpha(opacity=35)");
            // Uses the opacity property alongside the filter form set just above.
            divHighlight.Style.Add("opacity", ".35");
            divHighlight.Style.Add("background-color", strColor);
            divHighlight.Style.Add("position", "absolute");
            divHighlight.Style.Add("font-size", "0px");
            divHighlight.Style.Add("top", ndvYPos.ToString() + "px");
            divHighlight.Style.Add("left", ndvXPos.ToString() + "px");
            divHighlight.Style.Add("width", ndvWidth.ToString() + "px");
            divHighlight.Style.Add("height", ndvHeight.ToString() + "px");

            // Mousedown records the click, adding the div's top so the position stays relative to
            // the image. Double-click posts a CrossRef like the image does.
            if (_enableCrossReferences)
            {
                divHighlight.Attributes.Add("onmousedown", "CrossRef(event)");
                // Uses the same postback reference as the image, so RaisePostBackEvent handles
                // both.
                divHighlight.Attributes.Add("ondblclick", "jscript:" +
                                                      this.Page.ClientScript.GetPostBackEventReference(this, "CrossRef"));
            }

            return divHighlight;
        }

        /// <summary>
        /// Builds the client script from the current state. It must run after the context menu and
        /// the image have been created, since it reads their client ID and cache ID.
        /// </summary>
        private string CreateClientSideScript()
        {
            StringBuilder strJavaScript = new StringBuilder(2048);
            string contextMenuEventListenerCode = string.Empty;

            // The listener is added only when a menu control exists. It opens the menu on
            // right-click and stops the browser's own menu.
            if (_contextMenu != ContextMenus.Disabled)
            {
                contextMenuEventListenerCode = string.Format( @"
                $OB(oViewer).addEvent(""contextmenu"", function (ev) 
                {{
                    {0}.show(0, 0, ev);
                    ev.preventDefault();
                    ev.stopPropagation();
                }});"
                    , m_contextMenu.ClientID);
            }

            // Placeholders: {0} control client ID, {1} menu listener, {2} zero-based page, {3}
            // file type, {4} overlay flag, {5} cache ID. On load it sizes the viewer, scrolls to a
            // highlight and reads the crossRef field: five parts open cross-references, one part
            // alerts. Resizes update the size fields after one quiet second, and
            // SetImageProperties retries every 500 ms until the image has width.
            strJavaScript.AppendFormat(@"<script type=""text/javascript"" >
                $OB(window).addEvent(""load"", loadViewer);
                function loadViewer()
                {{
					// override the default get page index function.
					GenericViewer.getCurrentPageIndex = function () {{ return {2}; }};

				    SetSize();
                    var oViewer = document.getElementById(""{0}"");
                    
                    {1}

                    //if we have highlighted text, then move the scroll bar to that section using 'scrollIntoView'.
                    if(document.getElementById('divHightlightLine') != null)
			        {{
			            document.getElementById('divHightlightLine').scrollIntoView(true);
			        }}

                    if(document.getElementById('crossRef')!=null)
                    {{
                        var crossRefResult = document.getElementById('crossRef').value.split("";"");
                        if (crossRefResult.length == 5)
                        {{
                            GenericViewer.showCrossReferences({{ resultsCookie: crossRefResult[0], xPos: crossRefResult[2], yPos: crossRefResult[3], overlayView: crossRefResult[4] }});
                        }}
                        else if (crossRefResult.length == 1)
                        {{
                            $OB.notification.alert(crossRefResult[0]);
                        }}
                    }}

					GenericViewer.Document.FileType = {3};
					GenericViewer.Document.OverlayOn = {4};
					// The cache ID is only relevent to the HTML Image viewer, but the GenericViewer object
					// is a convenient object to store the value
					GenericViewer.ImageCacheID = ""{5}"";
                }}


                $OB(window).addEvent(""resize"", resizeViewer);
                function resizeViewer()
                {{
                    window.clearTimeout(ReloadTimer);
                    ReloadTimer = window.setTimeout(SetSize,1000);
                }}

                var ReloadTimer = 0;
                var ReloadTimer2 = 0;
                function SetSize()
                {{
                    var oViewer = document.getElementById(""{0}"").parentNode;
                    document.getElementById(""ClientViewerWidth"").value = oViewer.offsetWidth;
                    document.getElementById(""ClientViewerHeight"").value = oViewer.offsetHeight;
                }}

                function CrossRef(evt)
                {{
                    if (!(evt instanceof $OB.Event))
                    {{
                        // Received a browser-specific event.  
                        // Create an OBCommon event object out of it.
                        evt = new $OB.Event(evt);
                    }}

                    var offsets = evt.offsetPositions();

                    if (/divHightlightLine/i.test(evt.target.id))
                    {{
                        offsets.offsetY += evt.target.style.posTop || parseInt64(evt.target.style.top.replace(/[^\d]/g,""""));
                    }}

                    document.getElementById(""mousex"").value = parseInt64(offsets.offsetX);
                    document.getElementById(""mousey"").value = parseInt64(offsets.offsetY);
                }}

                function SetImageProperties()
                {{
                    var oImg = document.getElementById(""imgPage"");
                    if(oImg.offsetWidth != 0)
                    {{
                        document.getElementById(""ClientImageWidth"").value = oImg.offsetWidth;
                        document.getElementById(""ClientImageHeight"").value = oImg.offsetHeight;
                    }}
                    else
                    {{
                        window.clearTimeout(ReloadTimer2);
                        ReloadTimer2 = window.setTimeout(SetImageProperties,500);
                    }}
                }}
			
                // Create a viewer class.  We should add other client-side accessible properties to this in the future.
                function Viewer(viewerID)
                {{
	                var _viewer = (document.getElementById(viewerID) != null) ? document.getElementById('viewerID') : null;
                    // Page numbers are stored zero-based.  Add 1 to get actual page number.
	                this.CurrentPage = GenericViewer.getCurrentPageIndex() + 1;
                }}
				function DoViewerCtrlMenuAction(action, idolDetails)
				{{
					var params = new Array();
					params = {{ ""docID"" : GenericViewer.Document.ID, ""virtualRoot"" : GenericViewer.virtualRoot, ""docTypeID"" :  GenericViewer.Document.Type.ID}};
					if (typeof (idolDetails) !== ""undefined"")
					{{
						params.idolDetails = idolDetails;
					}}
					GenericViewer.PerformDocumentAction(action, false, params);
				}}
            </script>", ClientID, contextMenuEventListenerCode, PageId, FileTypeId, OverlayOn ? "true" : "false", CacheId);

            // The script is added to the control tree as a literal, so it is rendered once per
            // build.
            return strJavaScript.ToString();
        }

        /// <summary>
        /// Emits the hidden fields that client script fills and the next postback reads: viewport
        /// size for CreateImageSrc, click position for RaisePostBackEvent and displayed image size
        /// for OnCrossRef.
        /// </summary>
        private string CreateClientSideInputs()
        {
            StringBuilder strClientSideInputs = new StringBuilder(512);

            strClientSideInputs.AppendLine( @"<input type=""hidden"" id=""ClientViewerWidth"" name=""ClientViewerWidth"" />");
            strClientSideInputs.AppendLine(@"<input type=""hidden"" id=""ClientViewerHeight"" name=""ClientViewerHeight"" />");
            strClientSideInputs.AppendLine(@"<input type=""hidden"" id=""mousex"" name=""mousex"" />");
            strClientSideInputs.AppendLine(@"<input type=""hidden"" id=""mousey"" name=""mousey"" />");
            strClientSideInputs.AppendLine(@"<input type=""hidden"" id=""ClientImageWidth"" name=""ClientImageWidth"" />");
            strClientSideInputs.AppendLine(@"<input type=""hidden"" id=""ClientImageHeight"" name=""ClientImageHeight"" />");

            // The crossRef field is written only after OnCrossRef has produced details in this
            // request.
            if (string.Compare(crossRefDetails, string.Empty) != 0)
            {
                strClientSideInputs.AppendLine(string.Format(@"<input type=""hidden"" id=""crossRef"" name=""crossRef"" value=""{0}"" />", crossRefDetails));
            }

            return strClientSideInputs.ToString();
        }

        /// <summary>
        /// For example, a GUID g gives the key "g_TextSearchCollectionID".
        /// </summary>
        private string GetTextSearchCollectionSessionKey(string guid)
        {
            return string.Format("{0}_TextSearchCollectionID", guid);
        }

        private bool _stringsTranslated = false;
        /// <summary>
        /// Runs once per control instance. The document type name is formatted into the
        /// cross-reference message, so DocumentTypeName must be set before the first build.
        /// </summary>
        private void TranslateStrings()
        {
            // The flag is per instance, so a new control on each request translates again.
            if (!_stringsTranslated)
            {
                strRcKeywords = Localize("STR_RC_KEYWORDS");
                strRcHistory = Localize("STR_RC_HISTORY");
                strRcBlankAreaClicked = Localize("STR_RC_BLANKAREACLICKED", EscapeType.None);
                strRcRevisionRendition = Localize("STR_RC_REVISIONRENDITION");
                // The message is escaped for a JavaScript string because it is placed inside
                // single quotes in the alert handler.
                strRcCrossReferencesNotConfigured = Localize("STR_RC_XREFNOTCONFIGURED", EscapeType.JavaScriptString, m_strDocumentTypeName);

                _stringsTranslated = true;
            }
        }

        /// <summary>
        /// Handles postbacks targeted at this control through GetPostBackEventReference.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Only CrossRef is handled, compared ignoring case; other arguments do nothing.
            if (string.Compare("CrossRef", eventArgument, true, CultureInfo.InvariantCulture) == 0)
            {
                long nMouseX, nMouseY;
                // Both mouse fields must parse as integers, otherwise the click is ignored and no
                // cross-reference request is made.
                if (long.TryParse(Context.Request.Form["mousex"], out nMouseX) &&
                    long.TryParse(Context.Request.Form["mousey"], out nMouseY))
                {
                    OnCrossRef(nMouseX, nMouseY);
                }
            }


        }
    }
}
