/*
 * Renders a document viewer made of a toolbar, a viewer control and a status bar, and gives the
 * browser the permission, configuration, query-string and localized-string data it needs as JSON
 * script blocks. The constructor reads everything it needs from the viewer model and web.config
 * into dictionaries up front. CreateChildControls builds the control tree and copies document,
 * page and request settings onto the ViewerCtrl. OnPreRender adds two more entries, turns the
 * dictionaries into script blocks and registers the embedded HTMLOnly script, and Render writes a
 * go-to-page popup and hidden inputs ahead of the child controls. The dictionaries are shared
 * state: the constructor must fill them before OnPreRender changes and serializes them, and
 * CreateChildControls reads the Modify privilege from one of them.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;

using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Controls.Web.Viewer;

namespace Meldanix.Controls.Web.GenericViewer
{
	#region Documentation

	/// <summary>
	/// Creates the HTML Only viewer, which enables you to open documents inside the OnBase Web Client without ActiveX.
	/// </summary>

	#endregion
	
	[ DefaultProperty( "Text" ) ]
	[ ToolboxData("<{0}:HTMLOnly runat=server></{0}:HTMLOnly>") ]
	internal class HTMLOnly : ViewerControlBase, INamingContainer
	{

        //Server Side Instance Variables
        StringDictionary _contextMenuBoolValues, _webConfigBoolValues, _docOverridePrivileges, _queryStringValues;
        /// <summary>
        /// Localized UI strings keyed by the lower-cased resource name, built once in the
        /// constructor and serialized in OnPreRender as languageStrings. The StringDictionary
        /// fields declared above are filled the same way; StringDictionary treats keys
        /// case-insensitively, so adding a key that differs from an existing one only in case
        /// throws.
        /// </summary>
        Dictionary<string, string> _translatedStrings;

        #region Properties

        /// <summary>
        /// True when the configuration asks for full-text display. It decides whether hit-highlight
        /// setup happens in CreateChildControls, and it is echoed to the client as
        /// IsIDOLHitHighlightedImage.
        /// </summary>
        bool IsIDOLHighlightedImage
        {
            get
            {
                return _viewerModel.Configuration.DisplayFullText;
            }
        }


        string IDOLHighlightText
        {
            get
            {
                // Raw searchString query-string value, or null when the parameter is absent. It is
                // passed to the viewer without parsing.
                return Context.Request.QueryString["searchString"];
            }
        }


        string IDOLHitDetails
        {
            get
            {
                // Raw idolHitDetails query-string value, or null when absent, passed through
                // unchanged.
                return Context.Request.QueryString["idolHitDetails"];
            }
        }

        long IDOLFlags
        {
            get
            {
                // Convert.ToInt64 returns 0 for a missing parameter (null input) and throws
                // FormatException for non-numeric text. So idolFlags=abc fails the request, while
                // a request with no idolFlags yields 0.
                return Convert.ToInt64(Context.Request.QueryString["idolFlags"]);
            }
        }
        /// <summary>
        /// Cache for ContextMenuScript; null means the value has not been computed yet.
        /// </summary>
        string _contextMenuScript = null;

		/// <summary>
		/// Gets/sets <see cref="ActiveX"/> context menu display state in a Javascript <see cref="bool"/>. 
		/// </summary>
		protected string ContextMenuScript
        {
            get
            {
                // Computed once per instance. An AllowViewSource value of true gives "return
                // true;", and false or a missing key gives "return false;". Convert.ToBoolean
                // accepts only true or false in any letter case, so a value such as "1" throws
                // FormatException.
                if( _contextMenuScript == null )
                {
                    string setting = WebConfigurationManager.AppSettings["AllowViewSource"];
                    if (setting != null)
                    {
                        _contextMenuScript = Convert.ToBoolean(setting) ? "return true;" : "return false;";
                    }
                    else
                    {
                        _contextMenuScript = "return false;";
                    }
                }

                return _contextMenuScript;
            }

            // Assigning a non-null value bypasses the config lookup. Assigning null makes the next
            // get read AllowViewSource again.
            set { _contextMenuScript = value; }
        }

        string _pathPrint = null;

		/// <summary>
		/// Gets/sets the path used when sending print requests.
		/// </summary>
        protected string PathPrint
        {
            get
            {
                // Unlike ContextMenuScript, this is recomputed on every get, so it always reflects
                // the current PathPrint setting and VirtualRoot.
                string pathSetting = WebConfigurationManager.AppSettings["PathPrint"];
                if (pathSetting != null)
                {
                    // Concatenated with no separator added. A VirtualRoot of "/app" with PathPrint
                    // "/Print.ashx" gives "/app/Print.ashx", so the setting needs its own leading
                    // slash.
                    _pathPrint = _viewerModel.Configuration.VirtualRoot + pathSetting;
                }
                else
                {
                    // Default handler path, for example "/app/PrintHandler.ashx" when VirtualRoot
                    // is "/app".
                    _pathPrint = (_viewerModel.Configuration.VirtualRoot + "/PrintHandler.ashx");
                }
                return _pathPrint;
            }
            set { _pathPrint = value; }
        }

        /// <summary>
        /// Created in the constructor and added to the tree in CreateChildControls, where it is
        /// also linked to the viewer both ways.
        /// </summary>
        private StatusBarCtrl _statusBarControl { get; set; }

        /// <summary>
        /// Source of every document, permission, license and configuration value this control uses.
        /// </summary>
        private ViewerModel<HtmlViewerDataModel> _viewerModel { get; set; }
        #endregion

        #region Public Methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewerModel"></param>
		internal HTMLOnly( ViewerModel<HtmlViewerDataModel> viewerModel )
            : base( viewerModel, viewerModel.DataModel )
        {
            // Must be assigned before the Get* helpers below, because all of them dereference
            // _viewerModel.
            _viewerModel = viewerModel;

			// The control fills its container in both directions.
			Width = Unit.Percentage( 100 );
			Height = Unit.Percentage( 100 );

			// Each dictionary is built once here and never rebuilt. OnPreRender later adds to
			// _contextMenuBoolValues and serializes all of them, so they must exist before
			// pre-render.
			_contextMenuBoolValues = GetContextMenuValues();
			_webConfigBoolValues = GetWebConfigValues();
			_docOverridePrivileges = GetDocOverridePrivileges();
			_translatedStrings = GetHtmlOnlyTranslatedStrings();
            _queryStringValues = GetQueryStringVars(_viewerModel.DataModel.Envelope);

            // Appends more entries to the dictionary GetWebConfigValues just returned, so it must
            // run after that call.
            BuildHtmlOnlyWebConfigValues(_webConfigBoolValues);

			// Built from revision, collaboration, note-stapling and display settings; its Viewer
			// property is assigned later in CreateChildControls.
			_statusBarControl = new StatusBarCtrl(_viewerModel.DataModel.Document.RevisionId,
													_viewerModel.DataModel.Document.MaximumRevisionId,
													true,
													_viewerModel.DataModel.License.Collaboration,
													_viewerModel.DataModel.Collaboration.ThreadCount,
													_viewerModel.DataModel.Note.CreateStaple,
													_viewerModel.Configuration.StatusBarDisplayProperties
													);
        }
        #endregion

        /// <summary>
        /// Turns each dictionary and the workflow system task list into a script element that wraps
        /// a JSON payload named after its data. These blocks are registered with the page together
        /// with the embedded client script.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
			// Each block string carries its own script tags because the three-argument
			// RegisterClientScriptBlock overload writes the text exactly as given.
			const string contextMenuRightsCommentStart = "<script type=\"text/javascript\" id=\"ContextMenuRightsJson\">";
			// These two flags are added here rather than in GetContextMenuValues. Disabled gives
			// False/False, Enabled gives True/False and BuiltIn gives True/True.
			// StringDictionary.Add throws on an existing key, so this method can run only once per
			// instance.
			_contextMenuBoolValues.Add("context_menu_enabled", Convert.ToString(_viewerModel.Configuration.EnableContextMenu != ContextMenus.Disabled));
			_contextMenuBoolValues.Add("use_built_in_context_menu", Convert.ToString(_viewerModel.Configuration.EnableContextMenu == ContextMenus.BuiltIn));
			string contextMenuRightsJson = contextMenuRightsCommentStart + MeldanixWebControl.Json.FromDictionary("contextMenuRights", _contextMenuBoolValues) + "</script>\n";
			const string webConfigValuesCommentStart = "<script type=\"text/javascript\" id=\"WebConfigValuesJson\">";
			string webConfigValuesJson = webConfigValuesCommentStart + MeldanixWebControl.Json.FromDictionary("webConfigValues", _webConfigBoolValues) + "</script>\n";
			const string docOverridePrivilegesJsonStart = "<script type=\"text/javascript\" id=\"DocOverridePrivileges\">";
			string docOverridePrivilegesJson = docOverridePrivilegesJsonStart + MeldanixWebControl.Json.FromDictionary("docOverridePrivileges", _docOverridePrivileges) + "</script>\n";
			const string languageStringsJsonStart = "<script type=\"text/javascript\" id=\"LanguageStringsJson\">";
			string languageStringsJson = languageStringsJsonStart + MeldanixWebControl.Json.FromDictionary("languageStrings", _translatedStrings) + "</script>\n";
            const string queryStringValuesJsonStart = "<script type=\"text/javascript\" id=\"QueryStringValues\">";
            string queryStringValuesJson = queryStringValuesJsonStart + MeldanixWebControl.Json.FromDictionary("queryStringValues", _queryStringValues) + "</script>\n";
            const string workflowSystemTasksJsonStart = "<script type=\"text/javascript\" id=\"WorkflowSystemTasks\">";
            // The workflow system task list is serialized through FromElementList, with "Name" and
            // "ID" passed as the member names to read from each element.
            string workflowSystemTasksJson = workflowSystemTasksJsonStart + MeldanixWebControl.Json.FromElementList("workflowSystemTasks", _viewerModel.DataModel.Workflow.WorkflowSystemTasks, "Name", "ID") + "</script>\n";

            // Five blocks are registered under ViewerCtrl as the type. A block is identified by
            // its type plus key, so whichever control registers a given pair first decides the
            // content.
            Type contextKey = typeof(ViewerCtrl);
            // This guard stops the same block from being emitted twice when more than one viewer
            // control renders on the same page.
            if ( !Page.ClientScript.IsClientScriptBlockRegistered(contextKey, "ContextMenuRightsJson"))
            {
                Page.ClientScript.RegisterClientScriptBlock( contextKey, "ContextMenuRightsJson", contextMenuRightsJson );
            }
            Type webConfigKey = typeof(ViewerCtrl);
            if ( !Page.ClientScript.IsClientScriptBlockRegistered(webConfigKey , "WebConfigValuesJson" ))
            {
                Page.ClientScript.RegisterClientScriptBlock( webConfigKey , "WebConfigValuesJson" , webConfigValuesJson );
            }
            Type docOverridePrivilegesKey = typeof(ViewerCtrl);
            if ( !Page.ClientScript.IsClientScriptBlockRegistered( docOverridePrivilegesKey, "DocOverridePrivilegesJson" ))
            {
                Page.ClientScript.RegisterClientScriptBlock( docOverridePrivilegesKey, "DocOverridePrivilegesJson" , docOverridePrivilegesJson );
            }
            Type translatedStringsKey = typeof(ViewerCtrl);
			if( !Page.ClientScript.IsClientScriptBlockRegistered( translatedStringsKey, "LanguageStringsJson" ) )
			{
				Page.ClientScript.RegisterClientScriptBlock( translatedStringsKey, "LanguageStringsJson" , languageStringsJson );
			}
            Type queryStringValuesKey = typeof(ViewerCtrl);
            if (!Page.ClientScript.IsClientScriptBlockRegistered(queryStringValuesKey, "QueryStringValuesJson"))
            {
                Page.ClientScript.RegisterClientScriptBlock(queryStringValuesKey, "QueryStringValues", queryStringValuesJson);
            }
            // This block is keyed on the ActiveX type rather than ViewerCtrl, so it occupies a
            // separate registration slot.
            Type workflowSystemTasksKey = typeof(ActiveX);
            if (!Page.ClientScript.IsClientScriptBlockRegistered(workflowSystemTasksKey, "WorkflowSystemTaskJson"))
            {
                Page.ClientScript.RegisterClientScriptBlock(workflowSystemTasksKey, "WorkflowSystemTaskJson", workflowSystemTasksJson);
            }

			// Puts the request context location and the hit-highlight flag into global client
			// variables.
			if( !Page.ClientScript.IsClientScriptBlockRegistered( typeof( HTMLOnly ), "ContextLocation" ) )
			{
				Page.ClientScript.RegisterClientScriptBlock( typeof( HTMLOnly ), "ContextLocation", GetContextLocationScript() );
			}

			// The script resource is registered for use by the viewer.
			Page.ClientScript.RegisterClientScriptResource( typeof( ActiveX ), typeof( ActiveX ).Namespace + ".Scripts.HTMLOnly.HTMLOnlyControlJS.js" );

			// RegisterStartupScript is called with addScriptTags true, so it wraps the bare
			// statements from GetSetFocusScript in a script element near the end of the form,
			// after the viewer markup.
			if( _viewerModel.Configuration.FocusViewer )
			{
				Page.ClientScript.RegisterStartupScript( typeof( HTMLOnly ), "SetFocus", GetSetFocusScript(), true );
			}

            // Base pre-render runs last, after this control has registered its blocks.
            base.OnPreRender(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Defers entirely to the base class.
            base.OnLoad(e);
			
        }
        /// <summary>
        /// Draws the control and child controls.
        /// </summary>
        /// <param name="writer">Passes the html to the writer object.</param>
        protected override void Render( HtmlTextWriter writer )
        {
			// The popup and hidden inputs are written ahead of the child tree, so they appear
			// before divMain in the output.
			writer.Write( CreateClientSideCode() );
			// Makes sure CreateChildControls has run, so the toolbar, viewer and status bar exist
			// before rendering.
			EnsureChildControls();
			RenderChildren( writer );            
        }

        protected override void OnInit(EventArgs e)
        {
            // Defers entirely to the base class.
            base.OnInit(e);
        }
        /// <summary>
        /// Creates child controls.
        /// </summary>
        protected override void CreateChildControls()
        {

			// Builds divMain with the toolbar wrapper, viewer wrapper and status bar, in that
			// order. It then configures the viewer from the query string, document request and
			// model, and wires the viewer's toolbar events.
			HtmlGenericControl controlBound = new HtmlGenericControl();
            controlBound.TagName = "div";
            controlBound.ID = "divMain";
            controlBound.Attributes.Add("class", "HTMLIdolResultsFlexContainer");

            HtmlGenericControl toolbarDiv = new HtmlGenericControl();
            toolbarDiv.TagName = "div";
            toolbarDiv.Attributes.Add("class", "HTMLIdolResultsToolbarWrapper");

            ToolbarCtrl toolbarControl = new ToolbarCtrl();
            // The annotation types from the note model are handed to the toolbar.
            toolbarControl.AnnotationTypes = _viewerModel.DataModel.Note.annotationTypesElementList;
            
            toolbarDiv.Controls.Add(toolbarControl);

            HtmlGenericControl viewerDiv = new HtmlGenericControl();
            viewerDiv.TagName = "div";
            // Static mode keeps the client id exactly divHtmlViewer, even though this control is a
            // naming container, so client code can find the element by that literal id.
            viewerDiv.ClientIDMode = ClientIDMode.Static;
            viewerDiv.ID = "divHtmlViewer";
            viewerDiv.Attributes.Add("class", "HTMLIdolResultsViewerWrapper");
            
            ViewerCtrl viewerCtrl = new ViewerCtrl();
            // The toolbar is bound to this ID through ControlViewerId, so both strings must change
            // together.
            viewerCtrl.ID = "ViewerCtrl2";
            viewerCtrl.Attributes.Add("class", "HTMLIdolResultsControl");
            viewerDiv.Controls.Add(viewerCtrl);

			// This creates a two-way link: the status bar holds the viewer, and the viewer holds
			// the status bar.
			_statusBarControl.Viewer = viewerCtrl;
            viewerCtrl.StatusBarControl	= _statusBarControl;


			// The order in which children are added sets the render order: toolbar, then viewer,
			// then status bar.
			controlBound.Controls.Add( toolbarDiv );
			controlBound.Controls.Add( viewerDiv );
			controlBound.Controls.Add( _statusBarControl );

			Controls.Add( controlBound );

            #region ToolbarControl

            // ControlViewerId must equal viewerCtrl.ID for the binding to hold.
            toolbarControl.ID = "ToolBarCtrl1";				// bind the ToolbarControl to the Viewer Control
			toolbarControl.ControlViewerId = "ViewerCtrl2";
            #endregion



            #region ViewerControl
            // Starting page index, 0 when neither parameter is sent. pageid is used as given,
            // while page is treated as 1-based and overrides pageid: pageid=7 with page=3 gives 2.
            // A non-numeric value in either parameter throws FormatException.
            long pageId = 0;
			
            // if the user actually picked a page (in the case of a MedRecords item), use it
            if ( Context.Request.QueryString["pageid"] != null )
                pageId = Convert.ToInt64( Context.Request.QueryString["pageid"] );
			
            // if we reused the pageid variable to show a Find By ID query, use it
            if (Context.Request.QueryString["page"] != null)
				pageId = Convert.ToInt64(Context.Request.QueryString["page"]) - 1;
			

			// bind the ViewerControl
			viewerCtrl.DocumentId = _viewerModel.DataModel.Document.DocumentHandle;
            // The document handle and localized document type name tell the viewer what to load
            // and how to label it.
            viewerCtrl.DocumentTypeName = _viewerModel.DataModel.Document.DocumentTypeLocalizedName;

            // This is handling the idol viewing and setups.
            if (!Page.IsPostBack && IsIDOLHighlightedImage)
            {
                // Hit-highlight properties are copied only on the first, non-postback request and
                // only when full-text display is on; postbacks leave them unset here.
                viewerCtrl.IsIDOLHighlightedImage = IsIDOLHighlightedImage;
                viewerCtrl.IDOLHighlightText = IDOLHighlightText;
                viewerCtrl.IDOLHitDetails = IDOLHitDetails;
                viewerCtrl.IDOLFlags = IDOLFlags;

                // idolPageId is copied without subtracting 1, unlike page and userpageid.
                if ( Context.Request.QueryString["idolPageId"] != null )
                   viewerCtrl.IDOLFirstPageIndexWithHit = Convert.ToInt64( Context.Request.QueryString["idolPageId"] );
            }

            viewerCtrl.PageId = pageId;
            // Passes the configured menu mode (Disabled, Enabled or BuiltIn) straight through.
            viewerCtrl.ContextMenu = _viewerModel.Configuration.EnableContextMenu;
			viewerCtrl.ReadOnlyNotes = _viewerModel.Configuration.ReadOnlyNotes;

            viewerCtrl.DocTypeHasCrossReferences = _viewerModel.DataModel.Document.DocTypeHasCrossReferences;
            if ( Page.IsPostBack && Context.Request.QueryString["userpageid"] != "" )
            {
                // On postback, userpageid is read as 1-based and stored 0-based: userpageid=5
                // gives 4.
                viewerCtrl.UserPageId = Convert.ToInt64( Context.Request.QueryString["userpageid"] ) - 1;
            }
            //Idol S&H searches look through the whole document, user PageId wants to guide idol to the page they are viewing in OWA to avoid lag in their search
            if ( _viewerModel.DocumentRequest.PageId > 1 && _viewerModel.DocumentRequest.PageId <= _viewerModel.DataModel.Document.PageCount )
            {
                // A request page of 1 is excluded, and pages beyond PageCount are ignored. PageId
                // 4 of a 10-page document gives UserPageId 3. This runs after the postback step,
                // so a valid request page overrides userpageid.
                viewerCtrl.UserPageId = _viewerModel.DocumentRequest.PageId - 1;
            }
            // Text-search placement applies only to documents with the text file type.
            if (_viewerModel.DataModel.Document.FileTypeId == Convert.ToInt64 (FileTypes.Text))
            {
                // All five position values must be 0 or more. If any one is below 0, the viewer
                // gets no external search properties.
                if ( _viewerModel.Configuration.TextSearchPosition.X > -1 && _viewerModel.Configuration.TextSearchPosition.Y > -1 && 
                    _viewerModel.Configuration.TextSearchPosition.TextHitHeight > -1 && _viewerModel.Configuration.TextSearchPosition.TextHitWidth > -1 && 
                    _viewerModel.Configuration.TextSearchPosition.PageId > -1 )
                {
                    viewerCtrl.SetExternalTextSearchProperties(_viewerModel.Configuration.TextSearchPosition.X, _viewerModel.Configuration.TextSearchPosition.Y, 
                                                            _viewerModel.Configuration.TextSearchPosition.TextHitHeight, 
                                                            _viewerModel.Configuration.TextSearchPosition.TextHitWidth, 
                                                            _viewerModel.Configuration.TextSearchPosition.PageId);
                }
            }
            // Both the document transfer context and the desktop web client context set FromDKT.
            if(_viewerModel.DocumentRequest.ContextLocation == Contexts.DocumentTransferContext ||
               _viewerModel.DocumentRequest.ContextLocation == Contexts.DesktopWebClientContext )
            {
                viewerCtrl.FromDKT = true;
            }
            if (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkflowContext)
            {
                viewerCtrl.FromWorkflow = true;
                // In workflow context the viewer is read-only unless the Modify entry computed in
                // the constructor is True. That key is always added, and
                // Convert.ToBoolean("False") yields false.
                viewerCtrl.ReadOnly = ! Convert.ToBoolean( _docOverridePrivileges["Modify"] );
            }

            // The initial size is applied only when both dimensions are present and non-empty; a
            // non-numeric value throws FormatException.
            if (!string.IsNullOrEmpty(Context.Request.QueryString["ClientWindowHeight"])
                && !string.IsNullOrEmpty(Context.Request.QueryString["ClientWindowWidth"]))
            {
                long height = Convert.ToInt64(Context.Request.QueryString["ClientWindowHeight"]);
                long width = Convert.ToInt64(Context.Request.QueryString["ClientWindowWidth"]);
                // Example: a ClientWindowHeight of 800 gives 800 - 23 - 20 = 757. The width is
                // used unchanged.
                height -= 23; //removing the 23 height of the status bar
                height -= 20; //removing the 20 padding of the ViewerPage

                viewerCtrl.InitialViewerHeight = height;
                viewerCtrl.InitialViewerWidth = width;
            }

            viewerCtrl.RevisionId = _viewerModel.DataModel.Document.RevisionId;
            viewerCtrl.FileTypeId = _viewerModel.DataModel.Document.FileTypeId;
            viewerCtrl.PathVirtualRoot = _viewerModel.Configuration.VirtualRoot;
            // Reads toolbarControl.ID, which is assigned earlier in this method, so that
            // assignment must stay before this line.
            viewerCtrl.ControlToolbarId = toolbarControl.ID;

            // Reading PathPrint recomputes it from config at this point.
            viewerCtrl.PathPrint = PathPrint;
            // Form processing handler under the virtual root, for example "/app/FormProc.ashx".
            viewerCtrl.PathFormProc = _viewerModel.Configuration.VirtualRoot + "/FormProc.ashx";
            viewerCtrl.ForceOverlay = _viewerModel.DocumentRequest.ForceOverlay;
            viewerCtrl.EnableCrossReferences = _viewerModel.Configuration.EnableCrossReferences;
            #endregion

            // Forwards viewer events to the toolbar so the viewer can enable, disable, press,
            // depress or remove toolbar buttons. The subscriptions are made each time the child
            // tree is built.
            viewerCtrl.EnableButton += new ToolbarButtonsDelegate(toolbarControl.Public_ToolbarCtrl_EnableButton);
            viewerCtrl.DisableButton += new ToolbarButtonsDelegate(toolbarControl.Public_ToolbarCtrl_DisableButton);
            viewerCtrl.PressButton += new ToolbarButtonsDelegate(toolbarControl.Public_ToolbarCtrl_PressButton);
            viewerCtrl.DepressButton += new ToolbarButtonsDelegate(toolbarControl.Public_ToolbarCtrl_DepressButton);
            viewerCtrl.RemoveButton += new ToolbarButtonsDelegate(toolbarControl.Public_ToolbarCtrl_RemoveButton);

            // Base child-control creation runs after the tree and bindings are in place.
            base.CreateChildControls();
        }
		/// <summary>
		/// Returns bare statements without script tags, because the caller registers them with
		/// addScriptTags true. The doubled braces come out as literal braces. The script focuses
		/// the element whose id is the configured ClientID through $OB.accessibility.SetFocus, and
		/// only if that element exists.
		/// </summary>
		private string GetSetFocusScript()
		{
			return String.Format( "var ViewerDiv = document.querySelector(\"#{0}\");" +
			"if (ViewerDiv){{$OB.accessibility.SetFocus(ViewerDiv);}}", _viewerModel.Configuration.ClientID );
		}

        private string GetContextLocationScript()
        {
            // Includes its own script tags because it is registered without addScriptTags. The
            // doubled quotes in the verbatim string produce plain double quotes, so both values
            // become JavaScript strings, for example IsIDOLHitHighlightedImage = "True" rather
            // than a boolean.
            string contextLocationScript = string.Format(@"<script type='text/javascript'>
				var ContextLocation = ""{0}"";
				var IsIDOLHitHighlightedImage = ""{1}"";</script>",
                Convert.ToString(_viewerModel.DocumentRequest.ContextLocation), Convert.ToString(IsIDOLHighlightedImage));

            return contextLocationScript;
        }

        /// <summary>
        /// Creates additional code to be rendered.
        /// </summary>
        /// <returns></returns>
        private string CreateClientSideCode()
        {
			// Only Enabled mode, not BuiltIn, adds the go-to-page popup; the two hidden inputs are
			// always written.
			var sb = new StringBuilder( 512 );

			if( _viewerModel.Configuration.EnableContextMenu == ContextMenus.Enabled )
			{
				// The popup's title, label and button captions come from Localize. The text box
				// accepts at most 5 characters and calls ValidateKey, validateAndSubmitGoToPage
				// and cancelGoToPage, which the client script must define.
				sb.AppendFormat(
					@"<div id=""divGoToPageOptions"" class=""fullTextPopup"">
					<div class=""fullTextPopupTitle panelTitle"">{0}</div>
					<div style=""margin:10px;""><span>{1}</span>" +
					@"<input type=""text"" autocomplete=""off"" id=""txtPageID"" onkeydown=""ValidateKey(event);"" style=""margin:5px;"" size=""3"" maxlength=""5"" /></div>
					<div class=""fullTextPopupButtonBar"">
						<div class=""flexRow"">
							<button type=""button"" class=""btn btn-primary"" onclick=""validateAndSubmitGoToPage();"">{2}</button>
							<button type=""button"" class=""btn btn-ghost-primary"" onclick=""cancelGoToPage();"">{3}</button>
						</div></div></div>",
					Localize("STR_RC_GOTOPAGE"), Localize("STR_RC_PAGE"), Localize("STR_RC_OK"), Localize("STR_RC_CANCEL") );
			}

            // AppendFormat with no arguments acts as a plain append. This field is rendered with
            // no value.
            sb.AppendFormat(@"<input type=""hidden"" name=""userpageid"" id=""userpageid"" />");
            // pagecount gives the client the document's total page count.
            sb.AppendFormat(@"<input type=""hidden"" name=""pagecount"" id=""pagecount"" value=""{0}"" />", _viewerModel.DataModel.Document.PageCount );

			return sb.ToString();
		}

        #region State Storage Methods

        /// <summary>
        /// Collects the rights and document flags that client code uses to build the context menu.
        /// Each value is a bool rendered by ToString as "True" or "False", except the numeric font
        /// sizes.
        /// </summary>
        private StringDictionary GetContextMenuValues()
        {
            StringDictionary scriptValues = new StringDictionary();
            
            scriptValues.Add( "allowsMarkups", _viewerModel.DataModel.Document.AllowsMarkups.ToString() );
            scriptValues.Add( "overlay", _viewerModel.DataModel.Document.IsOverlayConfigured.ToString() );
            scriptValues.Add( "autoDisplayOverlay", _viewerModel.DataModel.Document.AutoDisplayOverlay.ToString() );
            // lockOverlay is True only when the request forces an overlay mode other than Default
            // and the document also locks its overlay.
            scriptValues.Add( "lockOverlay", ((_viewerModel.DocumentRequest.ForceOverlay != ForceOverlay.Default) && _viewerModel.DataModel.Document.LockOverlay).ToString() );
            // Both IsLocked and IsLockedAndEmpty come out True exactly when the lock was not
            // granted.
            scriptValues.Add( "IsLocked", (! _viewerModel.DataModel.DocumentLockStatus.IsLockGranted ).ToString());
            scriptValues.Add( "IsLockedAndEmpty", (!_viewerModel.DataModel.DocumentLockStatus.IsLockGranted).ToString() );
            scriptValues.Add( "textSearch", _viewerModel.DataModel.Document.TextSearchEnabled.ToString() );
            // Font height and width are sent as their ToString text.
            scriptValues.Add( "fontHeight", _viewerModel.DataModel.Document.FontHeight.ToString() );
            scriptValues.Add( "fontWidth", _viewerModel.DataModel.Document.FontWidth.ToString() );
            scriptValues.Add( "addnoterights", _viewerModel.DataModel.Note.HasNoteTypes.ToString() );
            // The print right comes from the document privilege flags, not from a user permission
            // property.
            scriptValues.Add( "printrights", (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.AbilityToPrintDocument) ).ToString() );
            scriptValues.Add( "documentHistoryRight", _viewerModel.DataModel.UserAccessPermissions.DocumentHistory.ToString() );
            scriptValues.Add( "envelopeRights", _viewerModel.DataModel.UserAccessPermissions.Envelopes.ToString() );
            scriptValues.Add( "folderingRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString() );
            scriptValues.Add("createHyperlinkRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.CreateHyperlink.ToString());
	        // The workflow rights need both the workflow license and the matching user permission;
	        // either one being false gives False.
	        scriptValues.Add("workflowrights",
		        (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.Workflow).ToString());
	        scriptValues.Add("workflowrestrictedrights",
		        (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted).ToString());
	        // The delete right is True if either delete privilege flag is set.
	        scriptValues.Add("deleterights",
		        (FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.AbilityToDelete )
		         || FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DeleteTransientDocument ) ).ToString() );
	        // These three compare the same context location against different values, so at most
	        // one of them is True.
	        scriptValues.Add("FromMedRecords", (_viewerModel.DocumentRequest.ContextLocation == Contexts.MedRecordsContext).ToString());
            scriptValues.Add("fromWorkflow", (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkflowContext).ToString());
            scriptValues.Add("isinworkflow", _viewerModel.DataModel.Workflow.IsInWorkflow.ToString());
	        scriptValues.Add("FromWorkView", (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkViewContext).ToString());
            
            // Packet rights are delegated to HasDocumentPacketsRights with the license and the
            // override-adjusted permissions.
            scriptValues.Add( "documentpacketsrights", HasDocumentPacketsRights(_viewerModel.DataModel.License, _viewerModel.DataModel.UserAccessPermissionsWithOverrides).ToString());
            
			// This entry is always "False".
			scriptValues.Add( "MailKeywordRestriction", false.ToString() );


            // OnPreRender adds two more entries to this dictionary later.
            return scriptValues;
        }

        /// <summary>
        /// Settings the client reads as web config values; BuildHtmlOnlyWebConfigValues appends
        /// more to the same dictionary.
        /// </summary>
        private StringDictionary GetWebConfigValues()
        {
            StringDictionary scriptValues = new StringDictionary();
            bool sendToPrintServerMenu;
            // A missing SendToPrintQueueMenu setting counts as false. A present value must be true
            // or false, or Convert.ToBoolean throws.
            if (WebConfigurationManager.AppSettings["SendToPrintQueueMenu"] != null)
            {
                sendToPrintServerMenu = Convert.ToBoolean(WebConfigurationManager.AppSettings["SendToPrintQueueMenu"]);
            }
            else
            {
                sendToPrintServerMenu = false;
            }
            // The menu flag needs both print queue access and the setting; access with the setting
            // missing gives False.
            scriptValues.Add( "sendToPrintQueueMenu", (_viewerModel.DataModel.UserAccessPermissions.HasPrintQueueAccess && sendToPrintServerMenu).ToString() );

            scriptValues.Add(  "retrievetransaction", _viewerModel.DataModel.WebConfig.RetrieveTransaction.ToString () );

            return scriptValues;
        }

        /// <summary>
        /// Privilege and license flags for the client. The Modify entry is also read on the server
        /// in CreateChildControls to set read-only mode in workflow.
        /// </summary>
        private StringDictionary GetDocOverridePrivileges()
        {
            StringDictionary scriptValues = new StringDictionary();

            scriptValues.Add( "HasDocViewPrivilege", FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewDocument ).ToString() );
            scriptValues.Add( "workflowrights", _viewerModel.DataModel.UserAccessPermissions.Workflow.ToString() );
            scriptValues.Add( "WorkflowRestrictedRights", _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted.ToString() );
            scriptValues.Add( "EnvelopeRights", _viewerModel.DataModel.UserAccessPermissions.Envelopes.ToString() );
            scriptValues.Add( "DocumentPropertiesViewRight", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.DocumentInformation.ToString() );
            scriptValues.Add( "Modify", (FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.AbilityToModify )).ToString() );
            scriptValues.Add( "HasWorkflowLicense", _viewerModel.DataModel.License.Workflow.ToString() );
            scriptValues.Add( "WorkViewRights", (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString() );
            scriptValues.Add( "RecordsManagementLicense", _viewerModel.DataModel.License.RecordManagement.ToString() );
            scriptValues.Add( "SignWithSignaturePad", FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ReadOnlyMetadataForSigning ).ToString() );
			
			var contextLocation = _viewerModel.DocumentRequest.ContextLocation;
			// isWait is true only in workflow context, and it is used only to choose how
			// ViewKeywords is computed.
			bool isWait = contextLocation == Contexts.WorkflowContext;
			bool viewKeywords = false;
			bool reindex = false;
			bool modifyKeywords = false;
			if( isWait )
			{
				// In workflow context, ModifyKeywords alone also grants viewing. Privileges
				// holding only ModifyKeywords give ViewKeywords True in workflow and False
				// elsewhere.
				viewKeywords = ( FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewGroupKeywordTypesOnly ) ||
					FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyKeywords ) );
			}
			else
			{
				viewKeywords = FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewGroupKeywordTypesOnly );
			}
			// Reindex and modify-keyword rights are read straight from their flags in every
			// context.
			reindex = FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.AbilityToIndexStandaloneDocument );
			modifyKeywords = FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyKeywords );

			scriptValues.Add( "ViewKeywords", viewKeywords.ToString() );
			scriptValues.Add( "ReindexRights", reindex.ToString() );
			scriptValues.Add( "ModifyKeywordsRights", modifyKeywords.ToString() );
			
			scriptValues.Add( "DocumentHistory", (FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewDocumentHistory )).ToString() );
            // folderingRights also appears in the context-menu dictionary with the same source
            // value; they are separate dictionaries, so there is no key clash.
            scriptValues.Add( "folderingRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString() );
            scriptValues.Add( "HasNoteTypes", _viewerModel.DataModel.Note.HasNoteTypes.ToString() );
            scriptValues.Add( "AddToReadingGroupPrivilege", _viewerModel.DataModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString() );
            scriptValues.Add( "DiscussionThreadsRights", _viewerModel.DataModel.License.Collaboration.ToString() );
            scriptValues.Add( "WorkspaceAddDocumentRights", _viewerModel.DataModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString() );
	        scriptValues.Add("PrintQueueExists", _viewerModel.DataModel.UserAccessPermissions.HasPrintQueueAccess.ToString());
            scriptValues.Add( "dataminemenu", _viewerModel.DataModel.License.DataMining.ToString() );
            scriptValues.Add( "InternalMailRights", FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SendInternalEmail ).ToString() );
            scriptValues.Add( "ExternalMailRights", FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SendExternalEmail ).ToString() );
			scriptValues.Add( "SystemCertificateBasedUserSignatures", _viewerModel.DataModel.License.CertificateBasedUserSignatures.ToString() );
			scriptValues.Add( "saveAndCopyRights", FlagUtility.IsFlagSet( _viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.CopyDocument ).ToString() );

            return scriptValues;
        }
        #endregion

        /// <summary>
        /// Looks up each resource once through a single localizer instance.
        /// </summary>
        private Dictionary<string, string> GetHtmlOnlyTranslatedStrings()
        {
            var localizeStrings = MeldanixWebUtility.LocalizeStrings.Instance;
            var emptyArgs = new object[] { };

            // Keys are lower-cased resource names, so client lookups use forms such as
            // "str_rc_addnote". Most values are HTML-escaped with no format arguments.
            // STR_RC_XREFNOTCONFIGURED is instead formatted with the document type name, and the
            // three signature entries use the one-argument overload. A repeated key in this
            // initializer would throw ArgumentException during construction.
            Dictionary<string, string> _translatedStrings = new Dictionary<string, string>()
            {
                { "STR_RC_ADDNOTE".ToLower(), localizeStrings.Localize( "STR_RC_ADDNOTE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_FIRSTPAGE".ToLower(), localizeStrings.Localize( "STR_RC_FIRSTPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PREVIOUSPAGE".ToLower(), localizeStrings.Localize( "STR_RC_PREVIOUSPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NEXTPAGE".ToLower(), localizeStrings.Localize( "STR_RC_NEXTPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_LASTPAGE".ToLower(), localizeStrings.Localize( "STR_RC_LASTPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_GOTOPAGE".ToLower(), localizeStrings.Localize( "STR_RC_GOTOPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ZOOMIN".ToLower(), localizeStrings.Localize( "STR_RC_ZOOMIN", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ZOOMOUT".ToLower(), localizeStrings.Localize( "STR_RC_ZOOMOUT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_WORKFLOW".ToLower(), localizeStrings.Localize( "STR_RC_WORKFLOW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_EXECUTEWORKFLOW".ToLower(), localizeStrings.Localize( "STR_RC_EXECUTEWORKFLOW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_OPENWORKFLOW".ToLower(), localizeStrings.Localize( "STR_RC_OPENWORKFLOW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_WORKFLOWQUEUES".ToLower(), localizeStrings.Localize( "STR_RC_WORKFLOWQUEUES", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_WORKFLOWSYSTEMTASKS".ToLower(), localizeStrings.Localize( "STR_RC_WORKFLOWSYSTEMTASKS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_REINDEX".ToLower(), localizeStrings.Localize( "STR_RC_REINDEX", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_SENDTO".ToLower(), localizeStrings.Localize( "STR_RC_SENDTO", EscapeType.HTML, emptyArgs ) },
				{ "STR_RC_SERVERPRINTQUEUE".ToLower(), localizeStrings.Localize( "STR_RC_SERVERPRINTQUEUE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PRINT".ToLower(), localizeStrings.Localize( "STR_RC_PRINT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_WORKVIEW".ToLower(), localizeStrings.Localize( "STR_RC_WORKVIEW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_EXECUTEFILTER".ToLower(), localizeStrings.Localize( "STR_RC_EXECUTEFILTER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_CREATEOBJECT".ToLower(), localizeStrings.Localize( "STR_RC_CREATEOBJECT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_DATAMINE".ToLower(), localizeStrings.Localize( "STR_RC_DATAMINE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PLATTERUNAVAILABLE".ToLower(), localizeStrings.Localize( "STR_RC_PLATTERUNAVAILABLE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NOVERSIONFOUND".ToLower(), localizeStrings.Localize( "STR_RC_NOVERSIONFOUND", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_INSUFFICIENTRIGHTSTOVIEW".ToLower(), localizeStrings.Localize( "STR_RC_INSUFFICIENTRIGHTSTOVIEW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_FILE".ToLower(), localizeStrings.Localize( "STR_RC_FILE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ENVELOPE".ToLower(), localizeStrings.Localize( "STR_RC_ENVELOPE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_REMOVEFROMENVELOPE".ToLower(), localizeStrings.Localize( "STR_RC_REMOVEFROMENVELOPE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ADDTOREADINGGROUP".ToLower(), localizeStrings.Localize( "STR_RC_ADDTOREADINGGROUP", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_KNOWLEDGETRANSFER".ToLower(), localizeStrings.Localize( "STR_RC_KNOWLEDGETRANSFER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_RETRIEVETRANSACTION".ToLower(), localizeStrings.Localize( "STR_RC_RETRIEVETRANSACTION", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_VIEWTHREADS".ToLower(), localizeStrings.Localize( "STR_RC_VIEWTHREADS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_CREATENEWTHREAD".ToLower(), localizeStrings.Localize( "STR_RC_CREATENEWTHREAD", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ADDTOWORKSPACE".ToLower(), localizeStrings.Localize( "STR_RC_ADDTOWORKSPACE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_COLLABORATION".ToLower(), localizeStrings.Localize( "STR_RC_COLLABORATION", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NAVIGATE".ToLower(), localizeStrings.Localize( "STR_RC_NAVIGATE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_SCALE".ToLower(), localizeStrings.Localize( "STR_RC_SCALE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PROCESS".ToLower(), localizeStrings.Localize( "STR_RC_PROCESS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NOTES".ToLower(), localizeStrings.Localize( "STR_RC_NOTES", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_SHOW_FOLDER_LOCATIONS".ToLower(), localizeStrings.Localize( "STR_RC_SHOW_FOLDER_LOCATIONS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_DISPLAYDISPOSITIONSTATUS".ToLower(), localizeStrings.Localize( "STR_RC_DISPLAYDISPOSITIONSTATUS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_DOCNOTINMANAGEDFOLDER".ToLower(), localizeStrings.Localize( "STR_RC_DOCNOTINMANAGEDFOLDER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_INTERNALUSER".ToLower(), localizeStrings.Localize( "STR_RC_INTERNALUSER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_CHECKOUTANOTHERUSER".ToLower(), localizeStrings.Localize( "STR_RC_CHECKOUTANOTHERUSER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_CHECKEDOUTBY".ToLower(), localizeStrings.Localize( "STR_RC_CHECKEDOUTBY", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_MODIFICATIONSNOTSAVED".ToLower(), localizeStrings.Localize( "STR_RC_MODIFICATIONSNOTSAVED", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ACTUALSIZE".ToLower(), localizeStrings.Localize( "STR_RC_ACTUALSIZE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_FITTOWINDOW".ToLower(), localizeStrings.Localize( "STR_RC_FITTOWINDOW", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_FITWIDTH".ToLower(), localizeStrings.Localize( "STR_RC_FITWIDTH", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ROTATELEFT".ToLower(), localizeStrings.Localize( "STR_RC_ROTATELEFT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ROTATERIGHT".ToLower(), localizeStrings.Localize( "STR_RC_ROTATERIGHT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_INVALIDPAGENUMBER".ToLower(), localizeStrings.Localize( "STR_RC_INVALIDPAGENUMBER", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_KEYWORDS".ToLower(), localizeStrings.Localize( "STR_RC_KEYWORDS", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_HISTORY".ToLower(), localizeStrings.Localize( "STR_RC_HISTORY", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PROPERTIES".ToLower(), localizeStrings.Localize( "STR_RC_PROPERTIES", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ERROR_LOADING_DOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_ERROR_LOADING_DOCUMENT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_ERROR_LOADING_CONTEXT_MENU".ToLower(), localizeStrings.Localize( "STR_RC_ERROR_LOADING_CONTEXT_MENU", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NO_FOLDERS_FOUND".ToLower(), localizeStrings.Localize( "STR_RC_NO_FOLDERS_FOUND", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_VIEWNOTES".ToLower(), localizeStrings.Localize( "STR_RC_VIEWNOTES", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_XREFNOTCONFIGURED".ToLower(), localizeStrings.Localize( "STR_RC_XREFNOTCONFIGURED", _viewerModel.DataModel.Document.DocumentTypeLocalizedName ) },
                { "STR_RC_DIGITALSIGNATURES".ToLower(), localizeStrings.Localize( "STR_RC_DIGITALSIGNATURES", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_SIGNDOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_SIGNDOCUMENT" ) },
                { "STR_RC_VERIFYDOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_VERIFYDOCUMENT" ) },
                { "STR_RC_VIEWSIGNATURES".ToLower(), localizeStrings.Localize( "STR_RC_VIEWSIGNATURES" ) },

                { "STR_RC_CREATEDOCPOPLINK".ToLower(), localizeStrings.Localize( "STR_RC_CREATEDOCPOPLINK", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_CREATEDOCPOPLINKTOPAGE".ToLower(), localizeStrings.Localize( "STR_RC_CREATEDOCPOPLINKTOPAGE", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_EMAILINGDOCPOPLINK".ToLower(), localizeStrings.Localize( "STR_RC_EMAILINGDOCPOPLINK", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_DELETEDOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_DELETEDOCUMENT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_PREVIOUSDOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_PREVIOUSDOCUMENT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_NEXTDOCUMENT".ToLower(), localizeStrings.Localize( "STR_RC_NEXTDOCUMENT", EscapeType.HTML, emptyArgs ) },
                { "STR_RC_GENERATE_PACKET".ToLower(), localizeStrings.Localize( "STR_RC_GENERATE_PACKET", EscapeType.HTML, emptyArgs ) }
            };

            // This local shadows the field of the same name; the constructor stores the result in
            // the field.
            return _translatedStrings;
        }

        /// <summary>
        /// Adds the menu keys through AddWebConfigValueToDictionary, passing a second string for
        /// each, then adds two entries computed here.
        /// </summary>
        private void BuildHtmlOnlyWebConfigValues(StringDictionary webConfigValues)
        {
            AddWebConfigValueToDictionary(webConfigValues, "reindexMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "fileMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "printMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "addNoteMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "workflowMenu", "true");
            AddWebConfigValueToDictionary(webConfigValues, "dmsVirtualRoot", "");
            // The active annotation id from the configuration, as its ToString text.
            webConfigValues.Add( "activeAnnotationID", _viewerModel.Configuration.ActiveAnnotationID.ToString() );
            var docPopSettings = Applications.Web.ConfigSections.DocPopConfigSection.GetDocPopSettings();
            // True only when DocPop settings exist and their DataSource value is non-empty.
            bool isDocPopConfigured = docPopSettings != null && !String.IsNullOrEmpty( docPopSettings.DataSource.Value );
            webConfigValues.Add( "IsDocPopConfigured", Convert.ToString( isDocPopConfigured ) );
        }

		/*
         * This method overrides the MeldanixWebControl implementation.
         * It appends a SaveNotes method to the viewer element that forwards to the note control.
         */
		protected override string GetSaveNotesScript()
		{
			// Builds a script that attaches SaveNotes to the element with the configured ClientID.
			// For ClientID "v1" the output is document.getElementById("v1").SaveNotes =
			// function(){ followed by the guarded call. Only the first line is formatted, so its
			// doubled brace becomes one, while the AppendLine braces stay as written. The call
			// does nothing when OBNoteControl or its saveNotes function is absent.
			StringBuilder sb = new StringBuilder( 128 );
			sb.AppendFormat( "document.getElementById(\"{0}\").SaveNotes = function(){{",
				_viewerModel.Configuration.ClientID );
			sb.AppendLine( "if (typeof(OBNoteControl) !== 'undefined' && typeof(OBNoteControl.saveNotes) === 'function'){" );
			sb.AppendLine( "OBNoteControl.saveNotes();}};" );
			return sb.ToString();
		}
    }
}
