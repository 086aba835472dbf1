/*
 * Renders a document viewer page control that hosts a client-side viewer object named
 * DRANERELActiveXViewer and wires it to page script. The constructor reads the viewer model once
 * into several string dictionaries (privileges, context-menu rights, query-string values,
 * translated strings and configuration values). It also settles request state: the read-only flag,
 * the start page, the search hit page and the context-menu mode. OnInit may add a ScriptManager.
 * CreateChildControls adds an optional menu bar with helper frames, then the viewer markup.
 * OnPreRender turns the dictionaries into JSON script blocks plus an initialization script that
 * pushes model values into the viewer and binds its events to page functions. Because OnPreRender
 * and the markup builders read what the constructor stored, that state must be fully built at
 * construction.
 */
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Core.ServiceHandlers;
using Meldanix.Types;
using Infragistics.Web.UI.NavigationControls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Globalization;
using Utilities = Meldanix.Applications.Web.Utilities;

namespace Meldanix.Controls.Web.GenericViewer
{
	/// <summary>
	/// ToolboxData gives the tag markup a designer inserts for this control; the {0} placeholder
	/// becomes the registered tag prefix.
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:ActiveX runat=server></{0}:ActiveX>")]
	internal class ActiveX : ViewerControlBase, INamingContainer
	{
		#region Private Variables and Properties
		/// <summary>
		/// File type id compared against the document's FileTypeId throughout. Documents of this
		/// type skip the query-string page shift, reset a positive search page to 0, may get the
		/// built-in context menu, and are the only ones that can get a ScriptManager and the menu
		/// bar.
		/// </summary>
		private const long WordGenericFileTypeId = 16;

		/// <summary>
		/// Translated UI strings keyed by resource name, filled in the constructor and sent to the
		/// client as the languageStrings JSON block in OnPreRender; CreateClientSideCode also reads
		/// the loading message from it.
		/// </summary>
		private Dictionary<string, string> _translatedStrings;
		/// <summary>
		/// Context-menu rights as "True"/"False" strings, sent to the client as contextMenuRights
		/// JSON and also passed to the WebDataMenu builder in CreateChildControls.
		/// </summary>
		private StringDictionary _contextMenuBoolValues;
		/// <summary>
		/// Per-document privilege flags plus a fresh GUID. StringDictionary lowercases keys, which
		/// is why OnPreRender can read the "ReadOnlyKeywords" entry with the key
		/// "readonlykeywords".
		/// </summary>
		private StringDictionary _docOverridePrivileges;
		/// <summary>
		/// Values taken from the envelope data through GetQueryStringVars and sent to the client as
		/// the queryStringValues JSON block.
		/// </summary>
		private StringDictionary _queryStringValues;
		/// <summary>
		/// Starts with the retrievetransaction entry from GetWebConfigValues;
		/// BuildActiveXWebConfigDictionary then adds menu, toolbar, override and DocPop entries
		/// before it is sent as webConfigValues JSON.
		/// </summary>
		private StringDictionary _webConfigBoolValues;

		/// <summary>
		/// Effective context-menu mode, set once in the constructor. Disabled becomes
		/// ContextMenuDisabled=1 in the init script, Enabled allows the menu bar and the status-bar
		/// double-click handler, and BuiltIn sets use_built_in_context_menu.
		/// </summary>
		private ContextMenus _ContextMenu { get; set; }
		#endregion

		#region Public Constructors

		/// <summary>
		/// Viewer model this control reads and, in the constructor, changes
		/// (DocumentRequest.ReadOnly, PageId and Configuration.TextSearchPosition.PageId).
		/// </summary>
		private ViewerModel<ActiveXViewerDataModel> _viewerModel { get; set; }

		/// <summary>
		/// The model's DataModel is passed on to the base class as well. The order of steps below
		/// matters: the dictionaries are built before the request state is adjusted, so the later
		/// changes to PageId and TextSearchPosition do not reach them.
		/// </summary>
		internal ActiveX(ViewerModel<ActiveXViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
		{
			// Assigned first because every Get* helper called next reads _viewerModel.
			_viewerModel = viewerModel;
			// Built before GetContextMenuValues and the rest; OnPreRender later reads its
			// readonlykeywords entry.
			_docOverridePrivileges = GetDocOverridePrivileges();
			_contextMenuBoolValues = GetContextMenuValues();
			_queryStringValues = GetQueryStringVars(_viewerModel.DataModel.Envelope);
			// Translated strings must exist before CreateChildControls runs, because
			// CreateClientSideCode indexes this dictionary for the loading message.
			_translatedStrings = GetTranslatedStrings();
			_webConfigBoolValues = GetWebConfigValues();
			// Adds the remaining configuration entries into the same dictionary object stored in
			// _webConfigBoolValues, so the field sees them without reassignment.
			BuildActiveXWebConfigDictionary(_webConfigBoolValues);

			// Read-only can only be turned on here, never off. A request that already asks for
			// read-only stays read-only, and so does any document whose privileges lack
			// ModifyAllowed.
			_viewerModel.DocumentRequest.ReadOnly = _viewerModel.DocumentRequest.ReadOnly || !FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyAllowed);

			//set pageid and display type accordingly based on actives own error handling
			if (!StringUtils.IsNullOrEmpty(Context.Request.QueryString["idolOriginalPageId"]))
			{
				//notes are processed from document page 0 in ActiveX
				if (_viewerModel.DataModel.Document.FileTypeId != WordGenericFileTypeId)
				{
					// Shifts the incoming page id up by one for every file type except the Word
					// generic type; for example "3" becomes PageId 4. A non-numeric value makes
					// Convert.ToInt64 throw a FormatException.
					_viewerModel.DocumentRequest.PageId = Convert.ToInt64(Context.Request.QueryString["idolOriginalPageId"]) + 1;
				}
			}

			// Only a positive search page is reset. A value of 0 or less is left alone, so HitPage
			// in the init script becomes 1 (0 + 1) after the reset.
			if (_viewerModel.DataModel.Document.FileTypeId == WordGenericFileTypeId && _viewerModel.Configuration.TextSearchPosition.PageId > 0)
			{
				//Notes are processed from page 0 in actives own error handling for HTML & Word. This will keep the note from rendering on the wrong page.
				_viewerModel.Configuration.TextSearchPosition.PageId = 0;
			}

			// The built-in menu is chosen only for a MedRecords context showing the Word generic
			// type. Every other case takes the configured EnableContextMenu value unchanged.
			_ContextMenu = (_viewerModel.DocumentRequest.ContextLocation == Contexts.MedRecords &&
							_viewerModel.DataModel.Document.FileTypeId == WordGenericFileTypeId) ? ContextMenus.BuiltIn : _viewerModel.Configuration.EnableContextMenu;
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Assembles one large script string: the OnInitControl handler, the value-setting calls,
		/// and one for/event block per viewer event. Each piece is registered under a type-and-key
		/// pair, so a repeated PreRender on the same page does not emit the same block twice. The
		/// embedded script resource and the base PreRender come last.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// Initial capacity only; the builder grows as needed.
			StringBuilder onInitControlScript = new StringBuilder(2000);

			// The for/event attributes bind this block to the OnInitControl event of the element
			// with id DRANERELActiveXViewer, so its body runs when the object raises that event,
			// not when the page parses the script.
			onInitControlScript.AppendFormat("<script type='text/javascript' id=\"OnInitControl\" for=\"DRANERELActiveXViewer\" event=\"OnInitControl\">");
			onInitControlScript.Append(Environment.NewLine);
			// The service address is the virtual root plus "/Service.asmx"; a root of "/app" gives
			// "/app/Service.asmx". The second argument is always an empty string.
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.InitializeControl(\"{0}\",\"\");", _viewerModel.Configuration.VirtualRoot + "/Service.asmx");
			onInitControlScript.Append(Environment.NewLine);
			// Document handle, revision and file type are quoted as strings in the emitted call,
			// whatever their .NET types.
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.ViewDocument(\"{0}\",\"{1}\",\"{2}\");", _viewerModel.DataModel.Document.DocumentHandle, _viewerModel.DataModel.Document.RevisionId, _viewerModel.DataModel.Document.FileTypeId);
			onInitControlScript.Append(Environment.NewLine);
			// AppendLine followed by Environment.NewLine leaves a blank line in the script, which
			// changes nothing in how it runs.
			onInitControlScript.AppendLine(string.Format("DRANERELActiveXViewer.OBToken = \"{0}\";", OBToken));
			onInitControlScript.Append(Environment.NewLine);
			// Boolean values formatted through {0} come out as "True" or "False", and the client
			// receives them as quoted strings.
			onInitControlScript.AppendLine(string.Format("DRANERELActiveXViewer.InvertButtonVisible = \"{0}\";", _viewerModel.Configuration.InvertButtonVisible));
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.DisplayTypeID = \"{0}\";", _viewerModel.DataModel.Document.DisplayTypeId);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"EnableCrossReference\", \"{0}\");", _viewerModel.Configuration.EnableCrossReferences);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"HitXPos\", \"{0}\");", _viewerModel.Configuration.TextSearchPosition.X);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"HitYPos\", \"{0}\");", _viewerModel.Configuration.TextSearchPosition.Y);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"HitWidth\", \"{0}\");", _viewerModel.Configuration.TextSearchPosition.TextHitWidth);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"HitHeight\", \"{0}\");", _viewerModel.Configuration.TextSearchPosition.TextHitHeight);
			onInitControlScript.Append(Environment.NewLine);
			// Converts the zero-based search page to the viewer's one-based page: PageId 0 becomes
			// "1" and PageId -1 becomes "0".
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"HitPage\", \"{0}\");", _viewerModel.Configuration.TextSearchPosition.PageId + 1);
			onInitControlScript.Append(Environment.NewLine);
			// Collapses the context-menu mode to 1 for Disabled and 0 for both Enabled and
			// BuiltIn.
			long contextMenuDisabled = _ContextMenu == ContextMenus.Disabled ? 1 : 0;

			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"ContextMenuDisabled\", \"{0}\");", Convert.ToString(contextMenuDisabled));
			onInitControlScript.Append(Environment.NewLine);
			// Uses the read-only value as adjusted in the constructor.
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.ReadOnly = \"{0}\";", _viewerModel.DocumentRequest.ReadOnly);
			onInitControlScript.Append(Environment.NewLine);
			// A null ReadOnlyNotes setting is sent as False.
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"ReadOnlyNotes\", \"{0}\");", _viewerModel.Configuration.ReadOnlyNotes.GetValueOrDefault(false));
			onInitControlScript.Append(Environment.NewLine);
			// Starts false so that a missing or unparsable readonlykeywords entry leaves keywords
			// editable.
			bool readOnly = false;
			// The StringDictionary indexer returns null for an absent key, and bool.TryParse on
			// null returns false with readOnly set to false.
			bool.TryParse(_docOverridePrivileges["readonlykeywords"], out readOnly);
			// The context overrides the privilege-derived value: a Workflow context always forces
			// editable keywords, and a WorkViewObject context always forces read-only keywords.
			if (_viewerModel.DocumentRequest.ContextLocation == Contexts.Workflow)
			{
				readOnly = false;
			}
			else if (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkViewObject)
			{
				readOnly = true;
			}
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"ReadOnlyKeywords\", \"{0}\");", readOnly);
			onInitControlScript.Append(Environment.NewLine);
			//NoteProcessing15not13 is pulled from the legacy WebViewerNoteProcessing15not13 web.config var.  Not sure when/why we should run something other than the
			//default (true).  But the need for this web.config var was eliminated.  This is just here in case it's still needed and required.
			if (!_viewerModel.Configuration.NoteProcessing15not13)
			{
				// Emitted only when NoteProcessing15not13 is false; otherwise the DirectZControl
				// property is not set at all.
				onInitControlScript.AppendFormat("DRANERELActiveXViewer.SetViewerProperty(\"DirectZControl\", \"FALSE\");");
				onInitControlScript.Append(Environment.NewLine);
			}
			//Some customization work requires the following flag to be setup
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.LangID = \"{0}\";", _viewerModel.Configuration.LanguageId);
			onInitControlScript.Append(Environment.NewLine);
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.MIMEType = \"{0}\";", _viewerModel.DataModel.Document.MimeType);
			onInitControlScript.Append(Environment.NewLine);
			// Doc type id and MIME type are set after the initial ViewDocument call in the same
			// handler body.
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.DocTypeID = \"{0}\";", _viewerModel.DataModel.Document.DocTypeId);
			onInitControlScript.Append(Environment.NewLine);

			// Picks which ForceOverlay values produce an explicit override.
			switch (_viewerModel.DocumentRequest.ForceOverlay)
			{
				// ForceErrorMessage, NoOverlay and None emit no DisplayOverlayOverride line, so
				// the viewer keeps its own overlay choice.
				case ForceOverlay.ForceErrorMessage:
				case ForceOverlay.NoOverlay:
				case ForceOverlay.None:
					break;
				default:
					// Any other ForceOverlay value emits the override, which is True only for
					// ForceOverlay.On and False for the remaining values.
					onInitControlScript.AppendFormat("DRANERELActiveXViewer.DisplayOverlayOverride = \"{0}\";",
											   _viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.On);
					onInitControlScript.Append(Environment.NewLine);
					break;
			}
			// currently showing annotations is the same as showing a forced overlay.  This might change though if they expand the options with ShowAnnotations.  currently the other options don't exist
			//in the IDOL Viewer
			onInitControlScript.AppendFormat("DRANERELActiveXViewer.LockOverlay = \"{0}\";", !(_viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.None) || _viewerModel.DataModel.Document.LockOverlay);
			onInitControlScript.AppendLine();
			// Ends the OnInitControl block; everything appended after this is separate script
			// elements in the same registered string.
			onInitControlScript.AppendFormat("</script>");
			// Each JSON payload is wrapped in its own script element with a fixed id, so client
			// code can find it by that id. These strings are registered separately further down.
			string ContextMenuRightsJson = string.Format("<script type=\"text/javascript\" id=\"ContextMenuRightsJson\">{0}</script>\n", MeldanixWebControl.Json.FromDictionary("contextMenuRights", _contextMenuBoolValues));
			string WebConfigValuesJson = string.Format("<script type=\"text/javascript\" id=\"WebConfigValuesJson\">{0}</script>\n", MeldanixWebControl.Json.FromDictionary("webConfigValues", _webConfigBoolValues));
			string DocOverridePrivilegesJson = string.Format("<script type=\"text/javascript\" id=\"DocOverridePrivileges\">{0}</script>\n", MeldanixWebControl.Json.FromDictionary("docOverridePrivileges", _docOverridePrivileges));
			string LanguageStringsJson = string.Format("<script type=\"text/javascript\" id=\"LanguageStringsJson\">{0}</script>\n", MeldanixWebControl.Json.FromDictionary("languageStrings", _translatedStrings));
			string QueryStringValuesJson = string.Format("<script type=\"text/javascript\" id=\"QueryStringValues\">{0}</script>\n", MeldanixWebControl.Json.FromDictionary("queryStringValues", _queryStringValues));
			// The workflow system tasks are serialized through their Name and ID members under the
			// name workflowSystemTasks.
			string WorkflowSystemTasksJson = string.Format("<script type=\"text/javascript\" id=\"WorkflowSystemTasks\">{0}</script>\n", MeldanixWebControl.Json.FromElementList("workflowSystemTasks", _viewerModel.DataModel.Workflow.WorkflowSystemTasks, "Name", "ID"));
			// Each of the following blocks forwards one viewer event to a page-level function of
			// the same purpose; the parameter names in the event attribute become the variables
			// the handler body uses.
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"ViewerReady()\">");
			onInitControlScript.AppendLine("ViewerReady();");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"HotSpotCrossReference(DocumentIDs)\">");
			onInitControlScript.AppendLine("ShowHotSpotCrossReference(DocumentIDs);");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"InvalidSession()\">");
			onInitControlScript.AppendLine("HandleInvalidAppServerSession();");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"MenuAction(strAction)\">");
			onInitControlScript.AppendLine("ViewerMenuAction(strAction);");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"NoteAction(noteId, noteAction)\">");
			onInitControlScript.AppendLine("ViewerNoteAction(noteId, noteAction);");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"CrossReferenceEx(PageID, xPos, yPos, targetDocumentTypeID)\">");
			onInitControlScript.AppendLine("GenericViewer.showCrossReferences({pageID: PageID, xPos: xPos, yPos: yPos, targetDocumentTypeID: targetDocumentTypeID});");
			onInitControlScript.AppendLine("</script>");
			// The status-bar double-click handler exists only when the context menu mode is
			// Enabled; Disabled and BuiltIn leave that event unbound.
			if (_ContextMenu == ContextMenus.Enabled)
			{
				onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"StatusBarDoubleClicked(pane)\">");
				onInitControlScript.AppendLine("StatusBarDblClick(pane);");
				onInitControlScript.AppendLine("</script>");
			}
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"PostSaveRedaction(isRedactionSuccessful, isOriginalDocumentDeleted, redactedDocumentID)\">");
			onInitControlScript.AppendLine("PostSaveRedaction(isRedactionSuccessful, isOriginalDocumentDeleted, redactedDocumentID);");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"DocumentDeleted()\">");
			onInitControlScript.AppendLine("DocumentDeleted();");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"StapleCrossReference(lDocID)\">");
			// The stapled-document handler does nothing once finalizeCalled is truthy, and it
			// reads context_location from the DynamicScriptVals object that GetDynamicValuesScript
			// produces.
			onInitControlScript.AppendLine("if (!finalizeCalled){GenericViewer.showStapledDocument(lDocID, DynamicScriptVals.context_location);}");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"OnNavigateList(direction)\">");
			// Navigation is ignored when no SourceList object exists on the page.
			onInitControlScript.AppendLine("if (SourceList) SourceList.navigate(direction);");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"OnScrollPastPageBeginning()\" > ");
			onInitControlScript.AppendLine("ScrollPreviousPage();");
			onInitControlScript.AppendLine("</script>");
			onInitControlScript.AppendLine("<script type=\"text/javascript\" for=\"DRANERELActiveXViewer\" event=\"OnScrollPastPageEnd()\" > ");
			onInitControlScript.AppendLine("ScrollNextPage();");
			onInitControlScript.AppendLine("</script>");

			// All registrations use this control's type, so the keys only have to be unique among
			// the blocks this class registers.
			var type = typeof(ActiveX);

			if (!Page.ClientScript.IsClientScriptBlockRegistered(type, "OnInitControl"))
			{
				// Registered without asking for script tags, because the string already carries
				// its own script elements.
				Page.ClientScript.RegisterClientScriptBlock(type, "OnInitControl", onInitControlScript.ToString());
			}
			// Only the local reference is cleared; the registered string is kept by ClientScript.
			onInitControlScript = null;
			var contextMenuType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(contextMenuType, "ContextMenuRightsJson"))
			{
				// Each JSON block is registered once per page under its own key, and the markup
				// carries its own script tags.
				Page.ClientScript.RegisterClientScriptBlock(contextMenuType, "ContextMenuRightsJson", ContextMenuRightsJson);
			}
			var webConfigValuesType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(webConfigValuesType, "WebConfigValuesJson"))
			{
				Page.ClientScript.RegisterClientScriptBlock(webConfigValuesType, "WebConfigValuesJson", WebConfigValuesJson);
			}
			var docOverridePrivilegesType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(docOverridePrivilegesType, "DocOverridePrivilegesJson"))
			{
				Page.ClientScript.RegisterClientScriptBlock(docOverridePrivilegesType, "DocOverridePrivilegesJson", DocOverridePrivilegesJson);
			}
			var languageJsonStringsType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(languageJsonStringsType, "LanguageStringsJson"))
			{
				Page.ClientScript.RegisterClientScriptBlock(languageJsonStringsType, "LanguageStringsJson", LanguageStringsJson);
			}
			var queryStringsValuesType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(queryStringsValuesType, "QueryStringValuesJson"))
			{
				Page.ClientScript.RegisterClientScriptBlock(queryStringsValuesType, "QueryStringValues", QueryStringValuesJson);
			}
			var workflowSystemTaskType = typeof(ActiveX);
			if (!Page.ClientScript.IsClientScriptBlockRegistered(workflowSystemTaskType, "WorkflowSystemTaskJson"))
			{
				Page.ClientScript.RegisterClientScriptBlock(workflowSystemTaskType, "WorkflowSystemTaskJson", WorkflowSystemTasksJson);
			}
			if (!Page.ClientScript.IsClientScriptBlockRegistered(typeof(ActiveX), "DynamicScriptVals"))
			{
				// Unlike the other blocks, this one passes addScriptTags true, because
				// GetDynamicValuesScript returns bare script without a script element.
				Page.ClientScript.RegisterClientScriptBlock(typeof(ActiveX), "DynamicScriptVals", GetDynamicValuesScript(), true);
			}

			// Loads an embedded script resource whose name is built from the namespace:
			// Meldanix.Controls.Web.GenericViewer.Scripts.ActiveX.ActiveXControlJS.js.
			Page.ClientScript.RegisterClientScriptResource(typeof(ActiveX),
				typeof(ActiveX).Namespace + ".Scripts.ActiveX.ActiveXControlJS.js");

			// The base PreRender runs after all registrations are queued.
			base.OnPreRender(e);
		}

		/// <summary>
		/// Adds a ScriptManager only when the page has none and the document is the Word generic
		/// type. That is also the only file type for which CreateChildControls can add the
		/// WebDataMenu.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			if (ScriptManager.GetCurrent(Page) == null && _viewerModel.DataModel.Document.FileTypeId == WordGenericFileTypeId) {
				// Inserted at index 0 so it comes before every other child of this control,
				// including those CreateChildControls adds later.
				this.Controls.AddAt(0, new ScriptManager());
			}

			// The base OnInit runs after the possible insertion.
			base.OnInit(e);
		}

		/// <summary>
		/// Builds the children in a fixed order: the optional menu bar and its three helper
		/// elements first, then the viewer markup last.
		/// </summary>
		protected override void CreateChildControls()
		{
			// The host element fills its container; the objectHolder layout inside
			// CreateClientSideCode relies on this sized parent.
			Style.Add("height", "100%");
			Style.Add("width", "100%");

			// Documents opened from a custom link protocol or a related-data link never get the
			// menu bar.
			bool isFromAWFileHyperlink = _viewerModel.DocumentRequest.ContextLocation == Contexts.OBCustomLinkProtocol || _viewerModel.DocumentRequest.ContextLocation == Contexts.OBRelatedDataLink;
			// This condition must stay identical to the one in CreateClientSideCode. That method
			// offsets objectHolder 24px down only under the same test, leaving room for the menu.
			if (_viewerModel.DataModel.Document.FileTypeId == WordGenericFileTypeId && !isFromAWFileHyperlink && _ContextMenu == ContextMenus.Enabled && !Utilities.Locale.IsRTL)
			{
				// The absolute-positioned frames and the objectHolder div are placed relative to
				// this element.
				Style.Add("position", "relative");
				// The menu is built from the model, its workflow data and the context-menu rights
				// dictionary; the boolean arguments are passed through to WebDataMenuControl as
				// literals.
				Infragistics.Web.UI.NavigationControls.WebDataMenu webMenu = WebDataMenuControl.CreateWebMenu(Controls, _viewerModel, _viewerModel.DataModel, _viewerModel.DataModel.Workflow, _contextMenuBoolValues, true, false, true);
				// The menu spans the full control width, above the offset objectHolder.
				webMenu.Width = Unit.Percentage(100);
				Controls.Add(webMenu);

				//Setup the FoiusFix Iframes
				string blankHtmlPath = _viewerModel.Configuration.VirtualRoot + "/blank.aspx";
				// Hidden frame loading blank.aspx, absolutely placed at 20px from the top with
				// z-index 1, 140px wide and 0px high until script changes its style.
				LiteralControl focusFixHolderIFRAME = new LiteralControl("<iframe id='coverFrame' src='" + blankHtmlPath +
					"' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:1' scrolling='no'></iframe>");

				// Second hidden frame with the same geometry but id subCoverFrame, kept separate
				// from coverFrame.
				LiteralControl focusFixHolderIFRAME_Submenu = new LiteralControl("<iframe id='subCoverFrame' src='" + blankHtmlPath +
					"' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:1' scrolling='no'></iframe>");

				// Hidden div pushed off-screen at left -999px, 185px wide with word wrapping,
				// identified as menuTextDiv.
				LiteralControl focusFixHolderDIV = new LiteralControl("<div id='menuTextDiv' style='" + "position:absolute; " + "left:-999px; " +
								   "width:185px; " + "word-wrap:break-word; " +
								   "visibility:hidden" + "'></div>");

				// Added after the menu so they follow it in the rendered markup.
				Controls.Add(focusFixHolderIFRAME);
				Controls.Add(focusFixHolderIFRAME_Submenu);
				Controls.Add(focusFixHolderDIV);
			}
			// The viewer markup is always added, whether or not the menu branch ran.
			LiteralControl clientsideObjectTag = new LiteralControl(CreateClientSideCode());
			Controls.Add(clientsideObjectTag);

			// The base call comes after the children are added.
			base.CreateChildControls();
		}

		/// <summary>
		/// Renders with all children already built, so the base Render writes the full menu and
		/// viewer markup.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			//Make sure all the child controls are created, this is called in Control Render() base method, but by the time we get there own rendering code we need all the child controls to have been created and rendered to our local control collection. so the base Render will have to be called at the end of our render instead of the beginning.
			EnsureChildControls();
			// The base Render writes the style set in CreateChildControls and then the child
			// controls in the order they were added.
			base.Render(writer);
		}

		#endregion

		#region Command Routines
		/// <summary>
		/// Builds script that attaches a SaveNotes function to the element with the configured
		/// ClientID. When called, it looks up the viewer by id and sends it the SaveNotes action.
		/// If the viewer element is missing the function does nothing.
		/// </summary>
		protected override string GetSaveNotesScript()
		{
			StringBuilder saveNotesScript = new StringBuilder(128);

			// {1} is a newline, so the output reads "...SaveNotes = function()" followed by the
			// opening brace on the next line.
			saveNotesScript.AppendFormat("document.getElementById(\"{0}\").SaveNotes = function(){1}",
				_viewerModel.Configuration.ClientID, Environment.NewLine);
			saveNotesScript.AppendLine("{");
			saveNotesScript.AppendLine("var activex = document.getElementById(\"DRANERELActiveXViewer\");");
			saveNotesScript.AppendLine("if (activex != null)");
			saveNotesScript.AppendLine("{");
			// The second DoAction argument is always an empty string.
			saveNotesScript.AppendLine("activex.DoAction(\"SaveNotes\", \"\");");
			saveNotesScript.AppendLine("}");
			saveNotesScript.AppendLine("}");
			return saveNotesScript.ToString();
		}
		#endregion
		#region Private Methods
		//Note: the new VM code is properly populating an error in _viewerModel.DocumentRequest.ApiResponse.Object.ErrorMessage, so we don't need these anymore.
		protected override void SetDocumentPrivileges()
		{
		}
		/// <summary>
		/// Empty override, so the base class's locked-document message is not added by this
		/// control.
		/// </summary>
		protected override void AddDocumentLockedMessage()
		{
		}

		/// <summary>
		/// Collects per-request values into a JSON object named DynamicScriptVals. OnPreRender
		/// registers it with script tags added. The stapled-document handler reads its
		/// context_location entry.
		/// </summary>
		private string GetDynamicValuesScript()
		{
			StringDictionary dynamicScriptVals = new StringDictionary();
			// Convert.ToString on the context enum gives its member name, for example "Workflow".
			dynamicScriptVals.Add("context_location", Convert.ToString(_viewerModel.DocumentRequest.ContextLocation));
			// "True" only when the constructor chose the BuiltIn mode.
			dynamicScriptVals.Add("use_built_in_context_menu", Convert.ToString(_ContextMenu == ContextMenus.BuiltIn));
			dynamicScriptVals.Add("readonlynotes", Convert.ToString(_viewerModel.Configuration.ReadOnlyNotes.GetValueOrDefault(false)));
			// The post-redaction URL is passed through unchanged and may be null.
			dynamicScriptVals.Add("post_redaction_url", _viewerModel.Configuration.PostRedactionURL);
			// The start page comes from getGotoPage, so -1 means none of its sources gave a
			// positive page.
			dynamicScriptVals.Add("gotopage", getGotoPage().ToString());
			dynamicScriptVals.Add("hasaccess", _viewerModel.DataModel.Document.HasAccess.ToString());
			// The StringDictionary holds its keys lowercased, so post_redaction_url and the other
			// keys already match what client code reads.
			return MeldanixWebControl.Json.FromDictionary("DynamicScriptVals", dynamicScriptVals);
		}

		//Overrides the gotopage of the document. Mainly needed for legacy reference documents
		private long getGotoPage()
		{
			// -1 is the result when no source gives a positive page.
			long gotoPage = -1;
			long gotoPage1 = _viewerModel.DocumentRequest.PageId;
			// The search page is converted to one-based here, so a search PageId of 0 gives 1 and
			// wins over every other source.
			long gotoPageSearch = _viewerModel.Configuration.TextSearchPosition.PageId + 1;
			// The gotopageor app setting is used only if present. A non-numeric value makes
			// Convert.ToInt64 throw.
			long gotooridleimagepage = WebConfigurationManager.AppSettings["gotopageor"] != null ? Convert.ToInt64(WebConfigurationManager.AppSettings["gotopageor"]) : -1;
			// Priority runs search page, then request page, then the app setting. For example, a
			// search PageId of -1 gives 0 and is skipped, so a request PageId of 4 is returned. If
			// both are zero or less and gotopageor is "7", the result is 7.
			if (gotoPageSearch > 0)
			{
				gotoPage = gotoPageSearch;
			}
			else if (gotoPage1 > 0)
			{
				gotoPage = gotoPage1;
			}
			else if (gotooridleimagepage > 0)
			{
				gotoPage = gotooridleimagepage;
			}
			return gotoPage;
		}
		/// <summary>
		/// Returns the markup placed last in CreateChildControls: a loading message, the
		/// objectHolder div and fixed starting parameters. The real document values arrive later
		/// through the OnInitControl script, not through these parameters.
		/// </summary>
		private string CreateClientSideCode()
		{
			StringBuilder clientObject = new StringBuilder(2500);
			clientObject.Append("<div id=\"ActiveXLoadMsg\">");
			// Reads the loading message from the translated strings built in the constructor; the
			// key is passed here in lowercase.
			clientObject.AppendFormat("<strong>{0}</strong>", _translatedStrings["str_rc_activexcontrolloading"]);
			clientObject.Append("</div>");

			//Add padding for the IDOL Viewer menu
			bool isFromAWFileHyperlink = _viewerModel.DocumentRequest.ContextLocation == Contexts.OBCustomLinkProtocol || _viewerModel.DocumentRequest.ContextLocation == Contexts.OBRelatedDataLink;

			// Same condition as in CreateChildControls. When the menu bar is present, the holder
			// is absolutely placed from 24px below the top to 1px from the bottom. Otherwise it
			// fills the full height.
			if (_viewerModel.DataModel.Document.FileTypeId == WordGenericFileTypeId && !isFromAWFileHyperlink && _ContextMenu == ContextMenus.Enabled && !Utilities.Locale.IsRTL)
			{
				clientObject.AppendLine("<div style='width:100%; position:absolute; top:24px; bottom:1px' id='objectHolder'>");
			}
			else
			{
				clientObject.AppendLine("<div style='width:100%; height:100%' id='objectHolder'>");
			}
			clientObject.Append(Environment.NewLine);
			// Everything from here to MIMEType is a constant starting value, except DocumentName.
			clientObject.Append("<param name=\"_Version\" value=\"65536\"/>");
			clientObject.Append("<param name=\"_ExtentX\" value=\"25665\"/>");
			clientObject.Append("<param name=\"_ExtentY\" value=\"15319\"/>");
			clientObject.Append("<param name=\"_StockProps\" value=\"0\"/>");
			clientObject.Append("<param name=\"Debug\" value=\"\"/>");
			clientObject.Append("<param name=\"LanguageID\" value=\"-1\"/>");
			clientObject.Append("<param name=\"RevisionID\" value=\"-1\"/>");
			clientObject.Append("<param name=\"FileTypeID\" value=\"0\"/>");
			clientObject.Append("<param name=\"DocumentID\" value=\"0\"/>");
			clientObject.Append("<param name=\"PageCount\" value=\"0\"/>");
			clientObject.Append("<param name=\"TextSearch\" value=\"1\"/>");
			clientObject.Append("<param name=\"Overlay\" value=\"0\"/>");
			clientObject.Append("<param name=\"HitXPos\" value=\"0\"/>");
			clientObject.Append("<param name=\"HitYPos\" value=\"0\"/>");
			clientObject.Append("<param name=\"HitWidth\" value=\"0\"/>");
			clientObject.Append("<param name=\"HitHeight\" value=\"0\"/>");
			// HitPage starts at -1; the init script later sets the computed one-based page.
			clientObject.Append("<param name=\"HitPage\" value=\"-1\"/>");
			clientObject.Append("<param name=\"AutoDisplayOverlay\" value=\"0\"/>");
			clientObject.Append("<param name=\"AutoDisplayNotes\" value=\"0\"/>");
			clientObject.Append("<param name=\"ReadOnly\" value=\"-1\"/>");
			clientObject.Append("<param name=\"ReadOnlyKeywords\" value=\"0\"/>");
			// SecurityElement.Escape replaces &, <, >, double and single quotes with XML entities,
			// so a name containing a quote cannot end the value attribute early.
			clientObject.AppendFormat("<param name=\"DocumentName\" value=\"{0}\"/>", SecurityElement.Escape(_viewerModel.DataModel.Document.DocumentName));
			clientObject.Append("<param name=\"DefaultPrintRange\" value=\"all\"/>");
			clientObject.Append("<param name=\"FontWidth\" value=\"0\"/>");
			clientObject.Append("<param name=\"FontHeight\" value=\"0\"/>");
			clientObject.Append("<param name=\"AutoOrientPrinting\" value=\"0\"/>");
			clientObject.Append("<param name=\"LockOverlay\" value=\"0\"/>");
			clientObject.Append("<param name=\"ContextMenuDisabled\" value=\"0\"/>");
			clientObject.Append("<param name=\"ShowAnnotations\" value=\"0\"/>");
			clientObject.Append("<param name=\"PrintButtonEnabled\" value=\"-1\"/>");
			clientObject.Append("<param name=\"DocumentNotIndexed\" value=\"0\"/>");
			clientObject.AppendLine("<param name=\"MIMEType\" value=\"\"/>");
			clientObject.Append("</object>");
			clientObject.AppendLine("</div>");
			return clientObject.ToString();
		}

		/// <summary>
		/// Builds the context-menu rights sent as contextMenuRights JSON and passed to the
		/// WebDataMenu. Each value is a bool or number turned into a string, so the client sees
		/// "True"/"False" or digits. Several entries combine a license with a user permission, or
		/// one privilege flag with another.
		/// </summary>
		private StringDictionary GetContextMenuValues()
		{
			StringDictionary contextMenuBooleans = new StringDictionary();
			contextMenuBooleans.Add("allowsMarkups", _viewerModel.DataModel.Document.AllowsMarkups.ToString());
			contextMenuBooleans.Add("overlay", _viewerModel.DataModel.Document.IsOverlayConfigured.ToString());
			contextMenuBooleans.Add("autoDisplayOverlay", _viewerModel.DataModel.Document.AutoDisplayOverlay.ToString());
			contextMenuBooleans.Add("viewkeywordsrights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewKeywords).ToString());
			contextMenuBooleans.Add("addnoterights", _viewerModel.DataModel.Note.HasNoteTypes.ToString());
			// Same lock rule as LockOverlay in OnPreRender: any ForceOverlay other than None, or a
			// document-level lock.
			contextMenuBooleans.Add("lockOverlay", (_viewerModel.DocumentRequest.ForceOverlay != ForceOverlay.None || _viewerModel.DataModel.Document.LockOverlay).ToString());
			contextMenuBooleans.Add("IsLocked", _viewerModel.DataModel.Document.IsLocked.ToString());
			contextMenuBooleans.Add("IsLockedByRecordsManagement", _viewerModel.DataModel.Document.IsLockedByRecordsManagement.ToString());
			contextMenuBooleans.Add("textSearch", _viewerModel.DataModel.Document.TextSearchEnabled.ToString());
			// Font sizes are numbers, not booleans, even though they share this dictionary.
			contextMenuBooleans.Add("fontHeight", _viewerModel.DataModel.Document.FontHeight.ToString());
			contextMenuBooleans.Add("fontWidth", _viewerModel.DataModel.Document.FontWidth.ToString());
			contextMenuBooleans.Add("documentHistoryRight", _viewerModel.DataModel.UserAccessPermissions.DocumentHistory.ToString());
			contextMenuBooleans.Add("documentPropertyRights", _viewerModel.DataModel.UserAccessPermissions.DocumentInformation.ToString());
			contextMenuBooleans.Add("envelopeRights", _viewerModel.DataModel.UserAccessPermissions.Envelopes.ToString());
			contextMenuBooleans.Add("folderingRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());
			contextMenuBooleans.Add("createHyperlinkRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.CreateHyperlink.ToString());
			contextMenuBooleans.Add("reindexrights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayReindex).ToString());
			contextMenuBooleans.Add("printrights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayPrint).ToString());
			// Delete is offered when the user may delete either the whole document or single
			// pages.
			contextMenuBooleans.Add("deleterights", (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DeleteAllowed)
				|| FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.PageDeleteAllowed)).ToString());
			// The workflow, restricted workflow and WorkView entries each need both the product
			// license and the user permission.
			contextMenuBooleans.Add("workflowrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.Workflow).ToString());
			contextMenuBooleans.Add("workflowrestrictedrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted).ToString());
			contextMenuBooleans.Add("workviewrights", (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString());
			// Revision display is allowed by the plain RevisionDisplay privilege, or by
			// StampedRevisionDisplay only when the document has a stamped version.
			contextMenuBooleans.Add("hasRevisionRenditionRights", (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.RevisionDisplay) ||
				(FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.StampedRevisionDisplay) && _viewerModel.DataModel.Document.HasStampedVersion)).ToString());
			contextMenuBooleans.Add("FromMedRecords", (_viewerModel.DocumentRequest.ContextLocation == Contexts.MedRecords).ToString());
			contextMenuBooleans.Add("fromWorkflow", (_viewerModel.DocumentRequest.ContextLocation == Contexts.Workflow).ToString());
			contextMenuBooleans.Add("isinworkflow", _viewerModel.DataModel.Workflow.IsInWorkflow.ToString());
			contextMenuBooleans.Add("FromWorkView", (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkView).ToString());
			// Always "False".
			contextMenuBooleans.Add("MailKeywordRestriction", (false).ToString());
			// cannot remove from envelope if we are inside the envelope or you don't have rights
			contextMenuBooleans.Add("removefromenvelope", ((_viewerModel.DataModel.Envelope.IsEnvelopeOwner ||
				FlagUtility.IsFlagSet(_viewerModel.DataModel.Envelope.EnvelopePermissions, EnvelopePermissionFlags.CanAddOrRemoveDocFromEnvelope))
				&& _viewerModel.DataModel.Envelope.EnvelopeId > -1).ToString());
			// Decided by HasDocumentPacketsRights from the license and the permissions that
			// include overrides.
			contextMenuBooleans.Add("documentpacketsrights", (HasDocumentPacketsRights(_viewerModel.DataModel.License, _viewerModel.DataModel.UserAccessPermissionsWithOverrides)).ToString());
			// AV-2647
			var revisionRenditionable = _viewerModel.DataModel.Document.RevisionRenditionable;
			contextMenuBooleans.Add("displayRevisionsMenu", revisionRenditionable.ToString());
			return contextMenuBooleans;
		}

		/// <summary>
		/// Starts the web-configuration dictionary with one entry; the constructor passes the
		/// returned object to BuildActiveXWebConfigDictionary, which adds the rest.
		/// </summary>
		private StringDictionary GetWebConfigValues()
		{
			StringDictionary webConfigBooleans = new StringDictionary();
			webConfigBooleans.Add("retrievetransaction", _viewerModel.DataModel.WebConfig.RetrieveTransaction.ToString());
			return webConfigBooleans;
		}

		/// <summary>
		/// Builds the per-document privilege flags sent as docOverridePrivileges JSON. The
		/// WorkViewResultsList context gets only view, print, reindex and rotation flags from the
		/// branch. Every other context also gets history, save-copy and both mail flags. The flags
		/// after the branch apply to both.
		/// </summary>
		private StringDictionary GetDocOverridePrivileges()
		{
			StringDictionary docOverridePrivileges = new StringDictionary();
			// A new GUID on every construction, so each control instance sends a different value.
			docOverridePrivileges.Add("activeXGUID", Guid.NewGuid().ToString());
			docOverridePrivileges.Add("HasDocModifyPrivilege", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyAllowed).ToString());

			// Each key is added once per path; StringDictionary.Add would throw on a second add of
			// the same key, which compares case-insensitively.
			if (_viewerModel.DocumentRequest.ContextLocation == Contexts.WorkViewResultsList)
			{
				//WorkView Results List
				docOverridePrivileges.Add("HasDocViewPrivilege", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewAllowed).ToString());
				docOverridePrivileges.Add("PrintRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayPrint).ToString());
				docOverridePrivileges.Add("ReindexRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayReindex).ToString());
				docOverridePrivileges.Add("SaveRotationRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SaveRotations).ToString());
			}
			else
			{
				docOverridePrivileges.Add("HasDocHistoryRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DocHistoryViewAllowed).ToString());
				docOverridePrivileges.Add("HasSaveCopyRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SaveCopyAllowed).ToString());
				docOverridePrivileges.Add("InternalMailRight", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.InternalEmailAllowed).ToString());
				docOverridePrivileges.Add("ExternalMailRight", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ExternalEmailAllowed).ToString());
				docOverridePrivileges.Add("HasDocViewPrivilege", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewAllowed).ToString());
				docOverridePrivileges.Add("PrintRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayPrint).ToString());
				docOverridePrivileges.Add("ReindexRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DisplayReindex).ToString());
				docOverridePrivileges.Add("SaveRotationRights", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SaveRotations).ToString());
			}

			docOverridePrivileges.Add("ViewKeywords", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewKeywords).ToString());
			// The value is the negation of the ViewKeywordsReadOnly flag. OnPreRender reads this
			// entry and may replace it for Workflow and WorkViewObject contexts.
			docOverridePrivileges.Add("ReadOnlyKeywords", (!FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewKeywordsReadOnly)).ToString());
			// BriefcaseLicensed mirrors the EDM license, and the remaining entries below copy
			// licenses or permissions directly.
			docOverridePrivileges.Add("BriefcaseLicensed", _viewerModel.DataModel.License.EDM.ToString());
			docOverridePrivileges.Add("WorkViewRights", (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString());
			docOverridePrivileges.Add("RecordsManagementLicense", _viewerModel.DataModel.License.RecordManagement.ToString());
			docOverridePrivileges.Add("hasCreateNewDocumentPrivilege", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.New).ToString());
			docOverridePrivileges.Add("AddToReadingGroupPrivilege", _viewerModel.DataModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());
			docOverridePrivileges.Add("DiscussionThreadsRights", _viewerModel.DataModel.License.Collaboration.ToString());
			docOverridePrivileges.Add("WorkspaceAddDocumentRights", _viewerModel.DataModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());
			docOverridePrivileges.Add("HasNoteTypes", _viewerModel.DataModel.Note.HasNoteTypes.ToString());
			docOverridePrivileges.Add("HasWorkflowLicense", _viewerModel.DataModel.License.Workflow.ToString());
			docOverridePrivileges.Add("EnableIRDPrinting", _viewerModel.DataModel.License.IRDPrinting.ToString());
			docOverridePrivileges.Add("EnableDigitalSignatures", _viewerModel.DataModel.License.CertificateBasedUserSignatures.ToString());
			docOverridePrivileges.Add("DataMine", _viewerModel.DataModel.License.DataMining.ToString());  //AB#35706

			return docOverridePrivileges;
		}

		/// <summary>
		/// Collects every translated string the client script may need, each escaped for JavaScript
		/// by AddTranslationToDict. The order of calls has no effect on the result.
		/// </summary>
		private Dictionary<string, string> GetTranslatedStrings()
		{
			Dictionary<string, string> jsonStrings = new Dictionary<string, string>();
			AddTranslationToDict(jsonStrings, "STR_RC_ADDNOTE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_FIRSTPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PREVIOUSPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NEXTPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_LASTPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_GOTOPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ZOOMIN", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ZOOMOUT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_WORKFLOW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_EXECUTEWORKFLOW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_WORKFLOWQUEUES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_OPENWORKFLOW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_WORKFLOWSYSTEMTASKS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_REINDEX", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_SENDTO", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_SERVERPRINTQUEUE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PRINT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_WORKVIEW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_EXECUTEFILTER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CREATEOBJECT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DATAMINE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PLATTERUNAVAILABLE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NOVERSIONFOUND", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_INSUFFICIENTRIGHTSTOVIEW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ENVELOPE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_REMOVEFROMENVELOPE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ADDTOREADINGGROUP", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_KNOWLEDGETRANSFER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_RETRIEVETRANSACTION", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_VIEWTHREADS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CREATENEWTHREAD", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ADDTOWORKSPACE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_COLLABORATION", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NAVIGATE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_SCALE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PROCESS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NOTES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_SHOW_FOLDER_LOCATIONS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DISPLAYDISPOSITIONSTATUS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DOCNOTINMANAGEDFOLDER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_INTERNALUSER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CHECKOUT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CHECKOUTANOTHERUSER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CHECKEDOUTBY", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MODIFICATIONSNOTSAVED", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DELETE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DELETEDOCUMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DELETEPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_HISTORY", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MAILRECIPIENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MAILRECIPIENT_ASATTACHMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_FILE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CLIPBOARD", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MARKUPS_MUSTHAVEREVISION", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_TEXTSEARCH", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MARKUPS_NOTSAVED", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MARKUPS_SAVE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MARKUP_COLOR_NOELLIPSIS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MARKUP_BITONAL", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DIGITALSIGNATURES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PAGES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_KEYWORDS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ADDTOBRIEFCASE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PRINTER", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_SAVEROTATION", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PROPERTIES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ERROR", EscapeType.Javascript);
			// This entry is the one CreateClientSideCode looks up for the loading message.
			AddTranslationToDict(jsonStrings, "STR_RC_ACTIVEXCONTROLLOADING", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ERRORDISPLAYINGDOCUMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_OBJECTLOADCOMPLETE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_MAXREQUESTEXCEEDED", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ERRORADDINGDOCUMENTTOENVELOPE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CREATENEWDOCUMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DISCUSSIONTHREADS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_VIEWIRD", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PRINTIRD", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_TOOLBARS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_VIEWNOTES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_BRIEFCASE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ANNOTATIONS", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_VIEWERCONTROL", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_REVISIONRENDITION", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_REVISIONRENDITION_NW", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_DISPLAY", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_ORIGINAL_DOC_DELETED", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NO_FOLDERS_FOUND", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NOTEDELETE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CROSSREFERENCES", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CREATEDOCPOPLINK", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_COPYDOCPOPLINK", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_CREATEDOCPOPLINKTOPAGE", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_EMAILINGDOCPOPLINK", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_PREVIOUSDOCUMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_NEXTDOCUMENT", EscapeType.Javascript);
			AddTranslationToDict(jsonStrings, "STR_RC_GENERATE_PACKET", EscapeType.Javascript);
			return jsonStrings;
		}

		/// <summary>
		/// Adds menu, toolbar and position entries through AddWebConfigValueToDictionary, each with
		/// a fixed string value. It then adds toolbar, status bar and thumbnail overrides from the
		/// configuration. Finally it adds entries computed here directly.
		/// </summary>
		private void BuildActiveXWebConfigDictionary(StringDictionary webConfigValues)
		{
			AddWebConfigValueToDictionary(webConfigValues, "workflowMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "reindexMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "printMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "addNoteMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "dmsVirtualRoot", "");
			AddWebConfigValueToDictionary(webConfigValues, "enableDataMine", "false");
			AddWebConfigValueToDictionary(webConfigValues, "viewerControlMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "textSearchMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "pagesMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "clipboardMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "createDocumentMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "mailRecipientMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "documentPropertiesMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "fileMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "firstPageMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "previousPageMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "nextPageMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "lastPageMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "gotoPageMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "zoomInMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "zoomOutMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "autoOrientPrinting", "false");
			AddWebConfigValueToDictionary(webConfigValues, "historyMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "useMAPIMail", "false");
			AddWebConfigValueToDictionary(webConfigValues, "keywordsMenu", "true");
			AddWebConfigValueToDictionary(webConfigValues, "zoomlevelOR", "");
			AddWebConfigValueToDictionary(webConfigValues, "gotoPageOR", "0");
			AddWebConfigValueToDictionary(webConfigValues, "rectLeftOR", "0");
			AddWebConfigValueToDictionary(webConfigValues, "rectTopOR", "0");
			AddWebConfigValueToDictionary(webConfigValues, "rectRightOR", "0");
			AddWebConfigValueToDictionary(webConfigValues, "rectBottomOR", "0");
			AddWebConfigValueToDictionary(webConfigValues, "enableViewerControlToolbar", "true");
			AddWebConfigValueToDictionary(webConfigValues, "enableThumbnailPages", "true");
			AddWebConfigValueToDictionary(webConfigValues, "enableAnnotationToolbar", "true");
			AddWebConfigValueToDictionary(webConfigValues, "enableRedactionToolbar", "true");
			AddWebConfigValueToDictionary(webConfigValues, "enableNoteToolbar", "true");
			// These three overrides take their values from the model configuration instead of a
			// fixed string.
			AddWebConfigValueToDictionary(webConfigValues, "toolbarOverride", _viewerModel.Configuration.DisplayToolbar.ToString());
			AddWebConfigValueToDictionary(webConfigValues, "statusBarOverride", _viewerModel.Configuration.DisplayStatusBar.ToString());
			AddWebConfigValueToDictionary(webConfigValues, "thumbnailOverride", _viewerModel.Configuration.DisplayThumbnails.ToString());
			// Added with StringDictionary.Add, which throws if the same key is already present.
			webConfigValues.Add("autoZoomThumbnail", AutoZoomThumbnail());
			// The active annotation id is sent as its string form.
			webConfigValues.Add("activeAnnotationID", _viewerModel.Configuration.ActiveAnnotationID.ToString());
			DocPopConfigSection docPopSettings = DocPopConfigSection.GetDocPopSettings();
			// DocPop counts as configured only when its settings section exists and its DataSource
			// value is neither null nor empty.
			var isDocPopConfigured = docPopSettings != null && !string.IsNullOrEmpty((docPopSettings).DataSource.Value);
			webConfigValues.Add("IsDocPopConfigured", Convert.ToString(isDocPopConfigured));
		}

		/// <summary>
		/// Maps the autoZoomThumbnail app setting to "1" for True and "0" for False, ignoring case.
		/// Any other value gives "2", and so does a missing setting, which is read as "Local". For
		/// example, "TRUE" gives "1" and "yes" gives "2".
		/// </summary>
		private string AutoZoomThumbnail()
		{
			// If REG use local so that when search results returns thumbnail,it will stay on local
			string autoZoomthumbnailValue = "2";
			string localAutoZoomvalue = WebConfigurationManager.AppSettings["autoZoomThumbnail"] != null ? Convert.ToString(WebConfigurationManager.AppSettings["autoZoomThumbnail"]) : "Local";
			// The comparison uses the invariant culture with ignoreCase true, so "true", "True"
			// and "TRUE" all match.
			if (string.Compare(localAutoZoomvalue, "True", true, CultureInfo.InvariantCulture) == 0)
			{
				autoZoomthumbnailValue = "1"; //true
			}
			else if (string.Compare(localAutoZoomvalue, "False", true, CultureInfo.InvariantCulture) == 0)
			{
				autoZoomthumbnailValue = "0";  //false
			}
			return autoZoomthumbnailValue;
		}
		#endregion
	}
}
