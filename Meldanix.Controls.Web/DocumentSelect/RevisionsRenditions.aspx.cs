/*
 * Builds the revisions-and-renditions view for one document. Page_Load registers scripts and page
 * variables, localizes the title strings and marks the page as a dialog unless it was opened in
 * the foldering context. Two server steps follow. GetRevisionInfo fetches the document name and
 * publishes the context-menu items as JSON. SetRevisionRenditionDataSource serializes the
 * revision/rendition rows into RevisionRenditionDataSource. Each step logs its own exceptions, so
 * one failing does not stop the other, and a failed data load leaves the literal "null". Request
 * values are read through properties, most of which cache their result in a field whose -1 or null
 * value means "not read yet".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.ApiServices;
using Meldanix.Applications.Web.Controls.DataGrid;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Public;

namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// Shows the revisions and renditions for the current document.
    /// </summary>
    public class RevisionsRenditions : WebClientBase
    {
        #region Controls
        protected    HtmlForm    Form1;
        protected    Meldanix.Controls.Web.ContextMenu.ContextMenu menuControl;
        #endregion

        #region Private Member Variables
        /// <summary>
        /// Holds the name after digit substitution, HTML encoding and RTL markers have been applied
        /// in GetRevisionInfo; it stays empty if that call fails.
        /// </summary>
        protected    string      DocumentName      = string.Empty;
        protected     string      strRcRevisionRendition = string.Empty;
        protected     string      strRcClose = string.Empty;
        protected     string      strRcVersionInformation = string.Empty;
        /// <summary>
        /// Null means the form value has not been read yet. IDOLHitDetails replaces it with an
        /// empty string when the field is absent, so the form is read at most once.
        /// </summary>
        private     string      _idolHitDetails = null;
        /// <summary>
        /// The sentinel -1 means "not read". If the request itself carries -1, DocumentID re-reads
        /// it on every access and gets the same value.
        /// </summary>
        private     long        _docID            = -1;
        /// <summary>
        /// The three nullable flags below are computed on first access; null means not yet
        /// computed.
        /// </summary>
        private     bool?       _fromOleMenu      = null;
        private     bool?       _versionsOnly     = null;
        private bool? _fromFolders = null;
        /// <summary>
        /// JSON text for the rows, or the literal "null" when nothing was loaded or loading failed.
        /// </summary>
        protected    string      RevisionRenditionDataSource = "null";

        /// <summary>
        /// Created on first access by PageProperties. Nothing in this class sets its members.
        /// </summary>
        private SelectListProperties _selectListPageProperties = null;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Script and page-variable registration come first. The two data steps run last, and each
        /// catches its own errors.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //all to support jquery
            AddJQueryUI();
            EmbedScriptResource(Meldanix.Applications.Web.ResourceType.DateStringHelpers);

            //add the selectList JS resource
            WebControlsScripts.AddOBSelectList(EmbeddedResourceManager, Page);

            //This adds the code behind (RevisionsRenditionsSelectList.js) - custom javascript to this object
            AddScriptFile("RevisionsRenditionsSelectList", 
                WebControlsScripts.GetClientScriptURL( Page, "Meldanix.Web.Controls.DocumentSelect.RevisionsRenditionsSelectList.js" ), false );

            //Check to see if highlighting is on
            AddPageVariable("EnableRowColoring", WebConfiguration.EnableRowColoring );

            TranslateStrings();

            // FromFolders is true only when the "context" query value equals "Foldering", ignoring
            // case. Only in that case is the page not shown as a dialog.
            if(!FromFolders)
            {
                IsDialog = true;
            }
            
            // Runs before SetRevisionRenditionDataSource, which overwrites the "null" that this
            // method resets the data source to.
            GetRevisionInfo();

            SetRevisionRenditionDataSource();
        }
        #endregion

        #region Helper Methods
        private void GetRevisionInfo()
        {
            // Reset here. The next step in Page_Load replaces the value with the real rows when
            // they load.
            RevisionRenditionDataSource = "null";
            try
            {
	            // Asks the server for the dialog data for DocumentID; only "documentName" is read
	            // from the response.
	            IRequest request = Soa.CreateRequest( "OnBase\\Client", "ContextMenuActions\\RevisionRenditionDlg" );
	            request.AddParameter( "documentId", DocumentID );

                IResponse response = MeldanixBasePage.Soa.ExecuteRequest( request );
                // The name is converted to a string, its digits are substituted, it is
                // HTML-encoded, and then RTL markers are added around the already encoded text.
                DocumentName = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(
                    DateTimeFormatUtility.PerformDigitSubstitution( Convert.ToString( response.Parameters.Values["documentName"] ) ) ), true );

                // Revision / Rendition Context Menu
                RevisionsRenditionsContextMenuService sender = new RevisionsRenditionsContextMenuService( DocumentID, VersionsOnly, GetMenuSettings(), HttpContext.Current.Session["sessionID"].ToString() );

                // The menu service decides which items appear. Its list is serialized to JSON and
                // exposed to script as the "ContextMenuItems" page variable.
                string contextMenuItems = MeldanixBasePage.Json.SerializeObject(sender.GetContextMenuItems());
                
                AddPageVariable( "ContextMenuItems", contextMenuItems);
            }
            catch (Exception ex)
            {
                // Any failure is logged, including the NullReferenceException raised when
                // Session["sessionID"] is missing. ContextMenuItems is then never added, and
                // DocumentName keeps whatever was assigned before the failure.
                ErrorViewerWriter.Write( ex, null );
            }
        }

        private void SetRevisionRenditionDataSource()
        {
            try
            {
	            // Rows are limited to versions when VersionsOnly is set, and the posted hit
	            // details are passed along for highlighting.
	            DataSource ds = RevisionsRenditionsRepository.GetResults( DocumentID, VersionsOnly, IDOLHitDetails );
	            RevisionRenditionDataSource = MeldanixBasePage.Json.SerializeObject( ds );
            }
            catch (Exception ex)
            {
	            // Restores the fallback so script receives null instead of partial output.
	            RevisionRenditionDataSource = "null";
                ErrorViewerWriter.Write( ex, null );
            }
        }

        /// <summary>
        /// Only the version-information text is escaped for a single-quoted JavaScript string. The
        /// other two are used as plain localized text.
        /// </summary>
        private void TranslateStrings()
        {
            strRcRevisionRendition = Localize( "STR_RC_REVISIONRENDITION" );
            strRcClose = Localize( "STR_RC_CLOSE" );
            strRcVersionInformation = Localize( "STR_RC_VERSIONINFORMATION", EscapeType.ForSingleQuoteJavascript );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the raw "context" query value, or an empty string when it is missing or empty.
        /// </summary>
        protected string OnBaseContext
        {
            get
            {
                var context = string.Empty;
                if(!string.IsNullOrEmpty(Request.QueryString[ "context" ]))
                {
                    context = Request.QueryString[ "context" ];
                }
                return context;
            }
        }

        /// <summary>
        /// Empty when the form has no "searchText". Otherwise the text is
        /// JavaScript-string-encoded, so the quotes and backslashes it contains are escaped.
        /// </summary>
        protected string AutonomySearchText
        {
            get
            {
                string searchText = (string)(Page.Request.Form[ "searchText" ]) ?? string.Empty;
                if (StringUtils.IsNotNullOrEmpty( searchText ) )
                {
                    // HtmlEncode will not encode the following characters, but it needs to be
                    // encoded for javascript strings.
                    searchText = HttpUtility.JavaScriptStringEncode(searchText);
                }
                return searchText;
            }
        }
        /// <summary>
        /// False unless the posted "hitHighlight" parses as a boolean. For example "True" gives
        /// true, while "yes" or "1" gives false.
        /// </summary>
        protected bool AutonomyShouldHitHighlight
        {
            get
            {
                bool shouldHitHighlight = false;
                string value = (string)(Page.Request.Form[ "hitHighlight" ]);
                if (StringUtils.IsNotNullOrEmpty( value ) )
                {
                    bool parseResult;
                    if (bool.TryParse(value, out parseResult))
                    {
                        shouldHitHighlight = parseResult;
                    }
                }
                return shouldHitHighlight;
            }
        }

        /// <summary>
        /// The same cached hit details, encoded for placement inside a JavaScript string literal.
        /// </summary>
        protected string IDOLHitDetailsJS  
        { 
            get
            {
                return HttpUtility.JavaScriptStringEncode(this.IDOLHitDetails);
            }
        
        }

        /// <summary>
        /// Cached on first access. An absent field becomes an empty string, which also stops the
        /// null check from re-reading the form.
        /// </summary>
        protected string IDOLHitDetails  
        { 
            get 
            {
                if (this._idolHitDetails == null)
                {
                    this._idolHitDetails = (string)(Page.Request.Form[ "idolHitDetails" ]) ?? string.Empty;
                }

                return this._idolHitDetails; 
            }
        
        }

        /// <summary>
        /// Read from the query string or the form under "docID". A missing value converts to 0, and
        /// non-numeric text throws FormatException.
        /// </summary>
        protected long DocumentID 
        { 
            get 
            {
                if ( _docID == -1 )
                {
                    _docID = Convert.ToInt64( MeldanixWebUtility.QueryStringOrForm( Request, "docID" ) );
                }

                return _docID;
            } 
        }

        /// <summary>
        /// True whenever the "fromOLEMenu" field is present, whatever its value; for example
        /// "false" still yields true.
        /// </summary>
        protected bool FromOLEMenu
        {
            get
            {
                if (!_fromOleMenu.HasValue)
                {
                    _fromOleMenu = (Request.Form["fromOLEMenu"] == null ? false : true);    
                }                

                return _fromOleMenu.Value;
            }
        }

        /// <summary>
        /// Presence-only as well: "VersionsOnly=false" in the query string still makes this true.
        /// </summary>
        protected bool VersionsOnly
        {
            get
            {
                if (!_versionsOnly.HasValue)
                {
                    _versionsOnly = (Request.QueryString["VersionsOnly"] == null ? false : true);    
                }                

                return _versionsOnly.Value;
            }
        }

        /// <summary>
        /// Compares OnBaseContext to "Foldering" with ordinal, case-insensitive matching, and
        /// caches the result.
        /// </summary>
        protected bool FromFolders
        {
            get
            {
                if (!_fromFolders.HasValue)
                {
                    _fromFolders = String.Compare(OnBaseContext, "Foldering", StringComparison.OrdinalIgnoreCase) == 0;
                }                

                return _fromFolders.Value;
            }
        }

        /// <summary>
        /// Builds the menu configuration from three web configuration entries. Each entry is true
        /// only if its text parses as a boolean true.
        /// </summary>
        private ContextMenuConfig GetMenuSettings()
        {
            return new ContextMenuConfig()
            {
                DocumentProperties = GetValue(WebConfiguration["documentPropertiesMenu"]),
                File = GetValue(WebConfiguration["fileMenu"]),
                Keywords = GetValue(WebConfiguration["keywordsMenu"])
            };
        }

        /// <summary>
        /// Lazily creates one shared instance per page object. Its properties stay at their
        /// defaults unless something assigns them.
        /// </summary>
        protected SelectListProperties PageProperties
        {
            get
            {
                if (_selectListPageProperties == null)
                {
                    _selectListPageProperties =  new SelectListProperties();
                }

                return _selectListPageProperties;
            }
        }

        /// <summary>
        /// ToString returns the object as JSON, so writing an instance into the page emits a
        /// script-ready object.
        /// </summary>
        protected class SelectListProperties
        {
            public bool IsBriefcaseEnabled { get; set; }
            public string OnBaseSessionId { get; set; }
            public string SessionId { get; set; }
            public string MeldanixInteropURL { get; set; }

            public override string ToString()
            {
                return MeldanixBasePage.Json.SerializeObject(this);
            }
        }

        /// <summary>
        /// Despite its name, the parameter is the configuration value itself. Null or unparsable
        /// text gives false; for example "true" gives true and "1" gives false.
        /// </summary>
        private bool GetValue(string key)
        {
            bool value = false;
            return bool.TryParse(key, out value) ? value : false;
        }

        /// <summary>
        /// Flags the server returns in the menu service constructor, one per possible menu item.
        /// </summary>
        private struct RevisionMenuItems
        {
            public bool ViewKeywords { get; set; }
            public bool RevisionInfo { get; set; }
            public bool StampVersion { get; set; }
            public bool VersionInfo { get; set; }
            public bool Properties { get; set; }
            public bool CopyToClipboard { get; set; }
        }

        /// <summary>
        /// The numeric values become the menu item ids, and the names become handler names. For
        /// example RevisionInfo gives id "101" and handler "OnRevisionInfo".
        /// </summary>
        private enum RevisionRenditionMenuItem
        {
            StampVersion = 100,
            RevisionInfo = 101,
            VersionInfo = 102
        }

        /// <summary>
        /// The constructor makes one server call to learn which items apply. GenerateMenu later
        /// turns those flags into the menu.
        /// </summary>
        internal class RevisionsRenditionsContextMenuService : DocumentContextMenuService
        {
            private RevisionMenuItems _menuItems;

            public RevisionsRenditionsContextMenuService(long documentID, bool versionsOnly, ContextMenuConfig settings, string sessionId)
                : base(settings, sessionId)
            {
                // Uses the SessionId held by the base class, which is the session value passed to
                // the constructor.
                IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "ContextMenuActions\\RevisionRenditionContextMenu", this.SessionId);
                request.AddParameter("documentID", documentID);
                request.AddParameter("versionsOnly", versionsOnly);
                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);

                // Convert.ToBoolean turns a null value into false, so a flag the server leaves
                // null removes the matching item.
                _menuItems = new RevisionMenuItems()
                {
                    ViewKeywords = Convert.ToBoolean(response.Parameters.Values["hasKeywordRights"]),
                    RevisionInfo = Convert.ToBoolean(response.Parameters.Values["includeRevisionInfo"]),
                    StampVersion = Convert.ToBoolean(response.Parameters.Values["includeStampVersion"]),
                    VersionInfo = Convert.ToBoolean(response.Parameters.Values["includeVersionInfo"]),
                    Properties = Convert.ToBoolean(response.Parameters.Values["includeProperties"]),
                    CopyToClipboard = Convert.ToBoolean(response.Parameters.Values["copyToClipboard"])
                };
            }

            /// <summary>
            /// Menu order is Help, then up to three revision items in the order RevisionInfo,
            /// StampVersion, VersionInfo, then Email Hyperlink, and last a Send To submenu.
            /// </summary>
            protected override void GenerateMenu()
            {
                AddItem(DocumentMenuItem.Help);

                if (_menuItems.RevisionInfo)
                {
                    AddItem( RevisionRenditionMenuItem.RevisionInfo );
                }

                if (_menuItems.StampVersion)
                {
                    AddItem( RevisionRenditionMenuItem.StampVersion );
                }

                if (_menuItems.VersionInfo)
                {
                    AddItem( RevisionRenditionMenuItem.VersionInfo );
                }

                AddItem(DocumentMenuItem.EmailHyperlink);

                // AddSubMenuItem supplies the list for the submenu, and this callback fills it
                // with the File System item only.
                Action<List<DocumentContextMenuItems>> sendToFunc = sendToMenu =>
                    AddRange(new[] { DocumentMenuItem.FileSystem }, sendToMenu);
                AddSubMenuItem(DocumentMenuItem.SendTo, sendToFunc);

               
            }

            /// <summary>
            /// With no handler name given, the handler is "On" plus the enum member name.
            /// </summary>
            private void AddItem(RevisionRenditionMenuItem item, string handlerMethodName = "")
            {
                DocumentContextMenuItems documentContextMenuItem = new DocumentContextMenuItems();
                // The enum's numeric value becomes the id, for example StampVersion gives "100".
                documentContextMenuItem.id = ((int)item).ToString();
                documentContextMenuItem.name = getTranslation(item);
                if (handlerMethodName == string.Empty)
                {
                    documentContextMenuItem.handler = "On" + item.ToString();
                }
                else
                {
                    documentContextMenuItem.handler = handlerMethodName;
                }
                
                AddItem(documentContextMenuItem);
            }

            /// <summary>
            /// Maps each enum value to its localized label. Any other value gives an empty string.
            /// RevisionInfo reuses the page title string.
            /// </summary>
            private string getTranslation(RevisionRenditionMenuItem item)
            {
                string output = String.Empty;
                switch (item)
                {
                    case RevisionRenditionMenuItem.StampVersion:
                        output = Localize("STR_RC_STAMPVERSION");
                        break;
                    case RevisionRenditionMenuItem.RevisionInfo:
                        output = Localize("STR_RC_REVISIONRENDITION");
                        break;
                    case RevisionRenditionMenuItem.VersionInfo:
                        output = Localize("STR_RC_VERSIONINFORMATION");
                        break;
                }
                return output;
            }
        }

        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// Attaches Page_Load to the Load event before base initialization runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
