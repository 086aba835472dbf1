/*
 * Builds the server side of a browser image viewer in ASP.NET Web Forms and hands its state to
 * client script. The constructor turns the supplied viewer model into a DocumentModel and a viewer
 * Configuration. It applies the request, user settings and web.config overrides in a fixed order,
 * and builds True/False rights dictionaries from which a feature set decides the available tools.
 * CreateChildControls adds stylesheet links, the context menu and an optional note control, and
 * fills the string keys and icon URLs. OnPreRender registers the HTML templates and emits the
 * model, strings, resources and configuration as script globals. A bootstrap script then creates
 * the client viewer once the window has loaded.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls;
using Meldanix.Applications.Web.Controls.GenericViewer;
using Meldanix.Applications.Web.Security;
using Meldanix.Common;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.UtilityControls;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;
using Meldanix.Core;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Web.Configuration;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.UtilityControls;
using Meldanix.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.UtilityControls;
using Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Core;

namespace Meldanix.Controls.Web.GenericViewer
{
	/// <summary>
	/// The page lifecycle sets the order of work. The constructor computes all document and
	/// configuration state. CreateChildControls adds child controls and fills _stringResources and
	/// _resources. OnPreRender serializes _model, those two collections and _config to the client.
	/// The nested DocOverridePrivilegeKeys names the keys of the privilege dictionary.
	/// </summary>
	internal class ImageViewer : ViewerControlBase
	{
		private string _configBlockName = string.Empty;
		/// <summary>
		/// Maps client-side resource names to embedded web resource URLs. It is initialized null
		/// and assigned only in CreateChildControls. RegisterResources serializes it as the
		/// imageViewerResources global.
		/// </summary>
		private Dictionary<string, string> _resources = null;
		/// <summary>
		/// Collects the resource string keys added in CreateChildControls. Its Strings property is
		/// what RegisterResources serializes as imageViewerStrings.
		/// </summary>
		private ResourceStringDictionary _stringResources = new ResourceStringDictionary();
		/// <summary>
		/// Assigned once, at the end of the constructor, from the local docModel. SetSecurity,
		/// SetUserSettings, SetWebConfig, CreateChildControls and RegisterResources all read it
		/// afterwards, and it becomes the client's documentModel.
		/// </summary>
		private DocumentModel _model = null;

		/// <summary>
		/// Static, so all viewers in the AppDomain share the one value built by the static
		/// constructor. Each instance adds it as its first stylesheet literal in
		/// CreateChildControls.
		/// </summary>
		private static string _stylesheetLink = string.Empty;
		/// <summary>
		/// Each key becomes the id of a text/template script block, and each value names the
		/// template file under the Templates resource folder. For example, "Page-Template" loads
		/// Page.html. RegisterResources registers one block per key, so a key must not be reused
		/// for a different template.
		/// </summary>
		private static Dictionary<string, string> _clientIdTemplateMapping = new Dictionary<string, string>
		{
			{ "Toolbar-Template", "Toolbar.html" },
			{ "TI-Button-Template", "ToolbarItem-Button.html" },
			{ "StatusBar-Template", "StatusBar.html" },
			{ "SB-NoteCount-Template", "StatusBarItem-NoteCount.html" },
			{ "SB-PageCount-Template", "StatusBarItem-PageCount.html" },
			{ "SB-RevisionCount-Template", "StatusBarItem-RevisionCount.html" },
			{ "SB-Staple-Template", "StatusBarItem-Staple.html" },
			{ "SB-ThreadCount-Template", "StatusBarItem-ThreadCount.html" },
			{ "SB-ImageQuality-Template", "StatusBarItem-ImageQuality.html" },
			{ "TextSearch-Template", "ToolbarItem-TextSearch.html" },
			{ "TextSearchModal-Template", "TextSearch-Modal.html" },
			{ "ThumbnailContainer-Template", "ThumbnailContainer.html" },
			{ "Thumbnail-Template", "Thumbnail.html" },
			{ "_layout", "_layout.html" },
			{ "PageViewer-Template", "PageViewer.html" },
			{ "PageIndexModifier-Template", "PageIndexModifier.html" },
			{ "Page-Template", "Page.html" },
			{ "SinglePageViewer-Template", "SinglePageViewer.html" },
			{ "ProgressBar-Template", "ProgressBar.html" },
			{ "TextSearchOptions-Template", "TextSearchOptions.html" },
			{ "GenerateListReport-Template", "GenerateListReport.html" },
			{ "RevisionRenditionContainer-Template", "RevisionRenditionViewer.html" },
			{ "RevisionRenditionItem-Template", "RevisionRenditionItem.html" },
			{ "PrintOptions-Template", "PrintOptions.html" },
			{ "Dialog-Template", "Dialog.html" },
			{ "GotoPage-Template", "GotoPage.html" },
			{ "AutoDisplayKeywordModal-Template", "AutoDisplayKeyword-Modal.html" },
			{ "InteractiveElementContainer-Template", "InteractiveElementContainer.html" },
			{ "Viewport-Boundary", "Viewport-Boundary.html" },
			{ "AutoNameBar-Template", "AutoNameBar.html" },
			{ "AnnotationControl-Template", "ToolbarItem-AnnotationControl.html" },
			{ "MarkupControl-Template", "ToolbarItem-MarkupControl.html" },
			{ "RedactionControl-Template", "ToolbarItem-RedactionControl.html" },
			{ "Toolbar-Separator", "Toolbar-Separator.html" },
			{ "ViewerOptions-Template", "ViewerOptions.html" },
			{ "CaptureSignatureDialog-Template", "CaptureSignatureDialog.html" },
			{ "CommentDialog-Template", "CommentDialog.html" },
			{ "RevisionSaveDialog-Template", "RevisionSaveDialog.html" }
		};

		/// <summary>
		/// Runs once per AppDomain, so the stylesheet link is computed once and shared by every
		/// viewer instance. An OEM stylesheet, when present, replaces the embedded one.
		/// </summary>
		static ImageViewer()
		{
			// A null or empty result means no replacement was found for ImageViewer_17.css. In
			// that case the URL of the embedded copy is built instead.
			var oemCssFile = MeldanixBasePage.tryGetOEMCssFile("ImageViewer_17.css");
			if(StringUtils.IsNullOrEmpty(oemCssFile))
			{
				// Outside a request there is no page to ask, so a throwaway Page is used just to
				// build the web resource URL.
				var tempPage = new Page();
				// The resource name must match the embedded stylesheet's manifest name exactly,
				// including its namespace and folder path.
				oemCssFile = tempPage.ClientScript.GetWebResourceUrl(typeof(ImageViewer), "Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Styles.ImageViewer_17.css");
			}
			// Whichever path produced the URL, it is placed into href as it stands. The link
			// element carries the id ImageViewer.
			_stylesheetLink = string.Format("<link id='ImageViewer' rel='stylesheet' href='{0}' />", oemCssFile);
		}

		/// <summary>
		/// Holds the constructor argument. The rights helpers and the setup methods read the
		/// request, configuration and data from it rather than from the page.
		/// </summary>
		private ViewerModel<HtmlImageViewerDataModel> _viewerModel { get; set; }
		/// <summary>
		/// Exposes the configuration assigned near the end of the constructor.
		/// </summary>
		internal UtilityControls.ImageViewer.Configuration Configuration => _config;
		private UtilityControls.ImageViewer.Configuration _config = null;

		/// <summary>
		/// Builds the document model and viewer configuration entirely in the constructor. The
		/// resulting _model, _config and token are later serialized to the client in OnPreRender.
		/// </summary>
		public ImageViewer(ViewerModel<HtmlImageViewerDataModel> viewerModel)
			: base(viewerModel, viewerModel.DataModel)
		{
			// Assigned first, because GetContextMenuValues, GetWebConfigValues,
			// GetDocOverridePrivileges and all of the setup below read the property rather than
			// the parameter.
			_viewerModel = viewerModel;

			var docModel = new DocumentModel();
			// Read once here and used twice: it is copied to collabLicensed, and when it is false
			// it hides the threads indicator further down.
			var collaborationLicensed = _viewerModel.DataModel.License.Collaboration;
			// These dictionaries are built before docModel is filled in, and only CreateFeatureSet
			// consumes them. Their values are "True" or "False" strings taken from licenses, user
			// permissions and document privilege flags.
			var contextMenuValues = GetContextMenuValues();
			var webConfigValues = GetWebConfigValues();
			var docOverridePrivileges = GetDocOverridePrivileges();
			var queryStringVars = GetQueryStringVars(_viewerModel.DataModel.Envelope);

			#region model setup
			// The id must not be 0, because SetSecurity throws for that value at the end of the
			// constructor.
			docModel.id = _viewerModel.DataModel.Document.DocumentHandle;
			docModel.revisionId = _viewerModel.DataModel.Document.RevisionId;
			docModel.fileType = _viewerModel.DataModel.Document.FileTypeId;
			docModel.numPages = _viewerModel.DataModel.Document.PageCount;
			// isOverlaid starts from the document's own state. The overlay rules and the
			// text-search handling below, and SetWebConfig afterwards, may change it.
			docModel.isOverlayConfigured = _viewerModel.DataModel.Document.IsOverlayConfigured;
			docModel.isOverlaid = _viewerModel.DataModel.Document.IsOverlaid;
			// This value is always overwritten further down by the combined lock rule, and a
			// text-search position may clear it again.
			docModel.lockOverlay = _viewerModel.DataModel.Document.LockOverlay;
			// Provisional: it is replaced below by a value that depends on the notes indicator
			// mode.
			docModel.noteCount = _viewerModel.DataModel.Document.NoteCount;
			docModel.revisionable = _viewerModel.DataModel.Document.Revisable;
			docModel.renditionable = _viewerModel.DataModel.Document.Renditionable;
			docModel.assumeRevision = _viewerModel.DataModel.Document.AssumeRevision;
			docModel.encoding = _viewerModel.DataModel.Document.Encoding;
			// The user's default inversion applies only when the invert button is visible.
			// Otherwise the document always starts uninverted.
			docModel.inverted = _viewerModel.Configuration.InvertButtonVisible ? _viewerModel.DataModel.UserAccessPermissions.InvertDocumentByDefault : false;
			
			// collabLicensed tells the client the license state separately from threadCount.
			// threadCount is copied whether or not collaboration is licensed.
			docModel.collabLicensed = collaborationLicensed;
			docModel.threadCount = _viewerModel.DataModel.Collaboration.ThreadCount;
			// This replaces the NoteCount set earlier, so the client sees zero notes whenever the
			// notes indicator is hidden.
			docModel.noteCount = _viewerModel.Configuration.StatusBarDisplayProperties.NotesIndicatorMode != DisplayMode.Hidden 
				? _viewerModel.DataModel.Document.NoteCount 
				: 0;
			// The displayRevisions condition below tests the same MaximumRevisionId, so a document
			// whose value is 0 never shows the revisions indicator.
			docModel.maxRevisionId = _viewerModel.DataModel.Document.MaximumRevisionId;
			docModel.documentName = _viewerModel.DataModel.Document.DocumentName;
			// Digits are substituted and right-to-left markers added. The HTML entity is then
			// turned into the real U+200F character, because the name reaches the client through
			// JSON rather than as HTML.
			docModel.displayName = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(docModel.documentName), true).Replace("&#8207;", "\u200F");
			docModel.scaleToGray = _viewerModel.Configuration.ViewerGrayscale;
			// Each source entry is copied field by field into a new RevisionRenditionModel, so the
			// client receives only these six fields. An empty source yields an empty list, not
			// null.
			docModel.revisionRenditions = new List<RevisionRenditionModel>();
			foreach (var revRendModel in _viewerModel.DataModel.RevisionsRenditions.RevisionsRenditionModels)
			{
				docModel.revisionRenditions.Add(new RevisionRenditionModel
				{
					comment = revRendModel.comment,
					displayTypeId = revRendModel.displayTypeId,
					documentId = revRendModel.documentId,
					fileTypeId = revRendModel.fileTypeId,
					fileTypeName = revRendModel.fileTypeName,
					revisionId = revRendModel.revisionId,
				});
			}

			// The auto-display keywords follow the same pattern: each name and value pair is
			// copied into a new model. An empty source gives an empty list.
			docModel.autoDisplayKeywords = new List<AutoDisplayKeywordModel>();
			foreach (var keyword in _viewerModel.DataModel.AutoDisplayKeywords.AutoDisplayKeywordsModels)
			{
				docModel.autoDisplayKeywords.Add(new AutoDisplayKeywordModel
				{
					name = keyword.name,
					value = keyword.value,
				});
			}
			docModel.autoDisplayKeywordsLocation = _viewerModel.DataModel.AutoDisplayKeywords._Location;
			docModel.displayType = _viewerModel.DataModel.Document.DisplayTypeId;
			docModel.docTypeId = _viewerModel.DataModel.Document.DocTypeId;
			// The overlay is locked when the document locks it, or when the request forces overlay
			// either on or off. Only ForceOverlay values other than On and Off leave the user free
			// to toggle it.
			docModel.lockOverlay = _viewerModel.DataModel.Document.LockOverlay || (_viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.On || _viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.Off);
			// idolOriginalPageId is taken as a zero-based page number and stored as one-based,
			// because the next step subtracts one. For example, "4" becomes PageId 5 and then
			// current page index 4. A value that does not parse leaves PageId unchanged.
			if (this.Context.Request.QueryString["idolOriginalPageId"] != null)
			{
				long queryOffset = 0;
				if (long.TryParse(this.Context.Request.QueryString["idolOriginalPageId"].ToString(), out queryOffset))
				{
					_viewerModel.DocumentRequest.PageId = queryOffset + 1;
				}
			}
			// A PageId of -1 means no page was requested. Because this check follows the
			// query-string step, a parsed idolOriginalPageId is handled the same way as a page
			// from the request. For example, a PageId of 3 selects page index 2.
			if (_viewerModel.DocumentRequest.PageId > -1)
			{
				// Setting the page here matters later, because SetWebConfig checks
				// CurrentPage.modified before applying gotoPageOR.
				docModel.CurrentPage.Set(_viewerModel.DocumentRequest.PageId - 1);
			}
			foreach (var bpm in _viewerModel.DataModel.BlankPages.BlankPagesModels)
			{
				// The ids are sent to the client together with the suppressBlankPages option,
				// which is set on the configuration further down.
				docModel.blankPageIds.Add(bpm.id);
			}

			// Off wins: a forced Off or an overlayOR of false clears the overlay even when the
			// request forces On. overlayOR being null means it has no say.
			if (docModel.isOverlayConfigured)
			{
				// When overlayOR is set and there is no text-search position, SetWebConfig later
				// assigns isOverlaid from overlayOR again. That later assignment is the value the
				// client receives.
				if (_viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.Off
					|| (WebConfig.Instance.overlayOR != null && !WebConfig.Instance.overlayOR.Value))
				{
					docModel.isOverlaid = false;
				}
				else if (_viewerModel.DocumentRequest.ForceOverlay == ForceOverlay.On
					|| (WebConfig.Instance.overlayOR != null && WebConfig.Instance.overlayOR.Value))
				{
					// This branch is also taken when ForceOverlay is neither On nor Off but
					// overlayOR is true. If neither source says anything, isOverlaid keeps the
					// document's own value.
					docModel.isOverlaid = true;
				}
			}

			// -1 in X or Y means there is no text-search position. Both must be set for the search
			// hit to be restored.
			if (_viewerModel.Configuration.TextSearchPosition.X != -1
				&& _viewerModel.Configuration.TextSearchPosition.Y != -1)
			{
				docModel.externalSearchConfig.searchString = _viewerModel.Configuration.TextSearchPosition.TextHitSearch;
				docModel.externalSearchConfig.currentPosition = new TextSearchPosition
				{
					X = _viewerModel.Configuration.TextSearchPosition.X,
					Y = _viewerModel.Configuration.TextSearchPosition.Y,
					TextHitHeight = _viewerModel.Configuration.TextSearchPosition.TextHitHeight,
					TextHitWidth = _viewerModel.Configuration.TextSearchPosition.TextHitWidth,
					PageId = _viewerModel.Configuration.TextSearchPosition.PageId
				};
				// The text-search PageId is used as the page index as is, without the minus-one
				// that the query and web.config page numbers get.
				docModel.CurrentPage.Set(_viewerModel.Configuration.TextSearchPosition.PageId);

				// stapled documents will have both overlay and textsearch so either we lock to first pg or unlock to lowest pg
				if (docModel.isOverlayConfigured && docModel.isOverlaid)
				{
					docModel.lockOverlay = false;
					docModel.isOverlaid = false;
				}
			}

			// This must run before htmlViewerConfig is built below, because displayThreads reads
			// this mode.
			if (!collaborationLicensed)
			{
				// This writes Hidden into the shared viewer configuration object itself, not into
				// a copy. Any later reader of _viewerModel.Configuration sees the indicator as
				// hidden too.
				_viewerModel.Configuration.StatusBarDisplayProperties.CollaborationThreadsIndicatorMode = DisplayMode.Hidden;
			}

			// Several entries combine conditions. displayRevisions needs the revision indicator
			// enabled, a MaximumRevisionId above 0 and revision renditions enabled. displayStaple
			// also needs the note data to allow creating staples. autoSaveRotation is dropped
			// unless the document lock was granted. overlaySelectionMode is FirstPage only for
			// first-page-only overlays. suppressBlankPages is one bit of the ViewerOptions flags.
			var htmlViewerConfig = new UtilityControls.ImageViewer.Configuration
			{
				virtualRoot = _viewerModel.Configuration.VirtualRoot,
				parentViewerId = _viewerModel.Configuration.ClientID,
				displayPageCount = _viewerModel.Configuration.StatusBarDisplayProperties.PageCountIndicatorEnabled,
				displayThreads = _viewerModel.Configuration.StatusBarDisplayProperties.CollaborationThreadsIndicatorMode,
				displayNotes = _viewerModel.Configuration.StatusBarDisplayProperties.NotesIndicatorMode,
				displayNotesReadOnly = _viewerModel.Configuration.ReadOnlyNotes,
				displayRevisions = _viewerModel.Configuration.StatusBarDisplayProperties.RevisionInfoEnabled
					&& _viewerModel.DataModel.Document.MaximumRevisionId > 0
					&& _viewerModel.Configuration.EnableRevisionRenditions,
				displayStaple = _viewerModel.Configuration.StatusBarDisplayProperties.StapleDragDropAreaEnabled
					&& _viewerModel.DataModel.Note.CreateStaple,
				overlaySelectionMode = _viewerModel.DataModel.Document.IsOverlayFirstPageOnly ? PageSelectionMode.FirstPage : PageSelectionMode.AllPages,
				crossReferences = UtilityControls.ImageViewer.CrossReference.FromElementList(_viewerModel.DataModel.Document.CrossReferences),
				workflowSystemTasks = WorkflowTask.FromElementList(_viewerModel.DataModel.Workflow.WorkflowSystemTasks),
				focusViewer = _viewerModel.Configuration.FocusViewer,
				annotationTypes = AnnotationType.FromElementList(viewerModel.DataModel.Note.annotationTypesElementList),
				autoSaveRotation = _viewerModel.DataModel.UserPreferences.AutoSaveRotation && _viewerModel.DataModel.DocumentLockStatus.IsLockGranted,
				useCommentsOnRevision = _viewerModel.DataModel.Document.UseCommentsOnRevision,
				forceComments = _viewerModel.DataModel.Document.ForceComments,
				activeAnnotationID = _viewerModel.Configuration.ActiveAnnotationID,
				suppressBlankPages = OnBaseUtility.IsFlagSet(_viewerModel.Configuration.ViewerOptions, UserOption.SuppressBlankPages),
				allowMarkupsWithoutRevisionStamp = _viewerModel.DataModel.GlobalClientSettings.AllowMarkupsWithoutRevisionStamp
			};
			// The feature set is built from docModel and the rights dictionaries gathered at the
			// top of the constructor, so docModel must be filled in before this call. Later steps
			// only show or hide features on the result.
			htmlViewerConfig.feature = UtilityControls.ImageViewer.Features.Instance.ViewerFeatureSet.CreateFeatureSet(
					_viewerModel.DocumentRequest.ContextLocation,
					docModel,
					_viewerModel.Configuration.EnableContextMenu,
					docOverridePrivileges,
					contextMenuValues,
					webConfigValues,
					queryStringVars,
					_viewerModel);
			// Assigned after CreateFeatureSet has run. It reaches the client with the rest of
			// docModel when RegisterResources serializes _model.
			docModel.isRedactionSupportedByDocType = _viewerModel.DataModel.Document.IsRedactionSupportedByDocType;
			if (_viewerModel.Configuration.InvertButtonVisible)
			{
				// Show is applied on top of whatever CreateFeatureSet produced for the invert
				// control. The same InvertButtonVisible setting also decides whether the user's
				// default inversion was applied to docModel.inverted.
				htmlViewerConfig.feature.invertControl.Show();
			}
			if (OnBaseUtility.IsFlagSet(_viewerModel.Configuration.ViewerOptions, UserOption.ThumbnailsCollapsed))
			{
				// Only the collapsed state is set here. SetWebConfig later decides whether
				// thumbnails are shown at all.
				htmlViewerConfig.feature.thumbnails.isCollapsed = true;
			}
			#endregion

			// The fields must be assigned before SetSecurity, SetUserSettings and SetWebConfig,
			// because those methods read _model and _config rather than taking parameters.
			_model = docModel;
			_config = htmlViewerConfig;
			// For an id of 0 this throws, so no token is created and neither user settings nor
			// web.config overrides are applied.
			SetSecurity();
			// This reads the token that SetSecurity has just created, so it must come after that
			// call.
			_documentToken = docModel.documentToken;

			// SetWebConfig runs after the user settings so that web.config zoom and page overrides
			// win over the user's ViewerFit.
			SetUserSettings(_viewerModel.Configuration);
			SetWebConfig();
		}

		/// <summary>
		/// Resources are registered before the base pre-render so that the scripts and templates
		/// are in place when the base control emits its output.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			RegisterResources();
			base.OnPreRender(e);
		}

		/// <summary>
		/// Applies the user's ViewerFit. A plain number such as "150" or "87.5" becomes a zoom
		/// percent with no fit mode. A DocumentViewMode name becomes the fit mode. Anything else
		/// resets to None. Null or empty leaves the model's defaults.
		/// </summary>
		private void SetUserSettings(ViewerConfiguration config)
		{
			if (StringUtils.IsNotNullOrEmpty(config.ViewerFit))
			{
				decimal zoomPercent;
				DocumentViewMode mode;
				// AllowDecimalPoint with the invariant culture accepts "87.5" but rejects a sign,
				// thousands separators and "87,5". Those fall through to the enum parse.
				if (decimal.TryParse(config.ViewerFit, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out zoomPercent))
				{
					// A zoom percent is paired with viewMode None so that no fit mode competes
					// with the explicit zoom. Input with a sign, such as "-20", fails this parse
					// and is passed to the enum branch.
					_model.viewMode = DocumentViewMode.None;
					_model.zoomPercent = zoomPercent;
				}
				else if (Enum.TryParse(config.ViewerFit, out mode) && Enum.IsDefined(typeof(DocumentViewMode), mode))
				{
					_model.viewMode = mode;
				}
				else
				{
					// Only viewMode is reset here. zoomPercent keeps whatever value it already
					// had.
					_model.viewMode = DocumentViewMode.None;
				}
			}
		}

		/// <summary>
		/// Applies web.config overrides on top of the user settings. The zoom rectangle bounds are
		/// always copied. Other values apply only when set.
		/// </summary>
		private void SetWebConfig()
		{
			// Everything below comes from the WebConfig singleton, except the text-search position
			// and the viewer configuration's display switches.
			WebConfig config = WebConfig.Instance;

			// For example, "FitToWidth" lowercases to "fittowidth" and selects FitWidth. Because
			// this runs after SetUserSettings, a recognized value replaces the user's fit mode,
			// but a zoomPercent from the user setting is left as it was.
			if (config.zoomLevelOR != null)
			{
				// Matching ignores case. An unrecognized value leaves the current view mode
				// unchanged.
				switch (config.zoomLevelOR.ToLowerInvariant())
				{
					case "actualsize":
						_model.viewMode = DocumentViewMode.ActualSize;
						break;
					case "fittowindow":
						_model.viewMode = DocumentViewMode.FitWindow;
						break;
					case "fittowidth":
						_model.viewMode = DocumentViewMode.FitWidth;
						break;
					case "fittoheight":
						_model.viewMode = DocumentViewMode.FitHeight;
						break;
					case "zoomrect":
						// FitRectangle pairs with the zoomRect bounds that are copied just below.
						_model.viewMode = DocumentViewMode.FitRectangle;
						break;
				}
			}

			// Copied on every call, whatever the view mode, so the client always receives the four
			// web.config bounds.
			_model.zoomRect.left = config.rectLeftOR;
			_model.zoomRect.right = config.rectRightOR;
			_model.zoomRect.top = config.rectTopOR;
			_model.zoomRect.bottom = config.rectBottomOR;

			// The overlay override is skipped when a text-search position exists, so the unlock
			// done in the constructor for search hits stays in force.
			if (_model.isOverlayConfigured
				&& config.overlayOR != null
				&& _viewerModel.Configuration.TextSearchPosition.X == -1
				&& _viewerModel.Configuration.TextSearchPosition.Y == -1)
			{
				// When it applies, a set overlayOR replaces the value the constructor chose,
				// including one forced On or Off by the request.
				_model.isOverlaid = config.overlayOR.Value;
			}

			// gotoPageOR is one-based and 0 means not set; for example, 3 selects page index 2. It
			// does not replace a page already chosen from the request or a text search.
			if (!_model.CurrentPage.modified
				&& WebConfig.Instance.gotoPageOR != 0)
			{
				_model.CurrentPage.Set(WebConfig.Instance.gotoPageOR - 1);
			}

			// Each toolbar part is hidden when either web.config or the viewer configuration turns
			// it off. Nothing here re-shows a feature the feature set already hid.
			if (!WebConfig.Instance.enableThumbnailPages
				|| !_viewerModel.Configuration.DisplayThumbnails)
			{
				// The thumbnails stay visible only if the web.config switch and DisplayThumbnails
				// both allow them.
				_config.feature.thumbnails.Hide();
			}

			if (!WebConfig.Instance.enableAnnotationToolbar
				|| !_viewerModel.Configuration.ShowAnnotationsToolbar)
			{
				_config.feature.annotations.Hide();
			}

			// Redactions have only the web.config switch. No viewer configuration setting hides
			// them here.
			if (!WebConfig.Instance.enableRedactionToolbar)
			{
				_config.feature.redactions.Hide();
			}

			if (!WebConfig.Instance.enableViewerControlToolbar
				|| !_viewerModel.Configuration.DisplayToolbar)
			{
				// This hides the whole toolbar, independently of the annotation and redaction
				// parts handled above.
				_config.feature.toolbar.Hide();
			}
		}

		/// <summary>
		/// Requires a nonzero document id and stores a token created for it on the model. An id of
		/// 0 throws ArgumentException and stops construction of the viewer.
		/// </summary>
		private void SetSecurity()
		{
			if (_model.id == 0)
			{
				var msg = "A DocumentModel must have a valid ID";
				throw new System.ArgumentException(msg, "_model.id");
			}
			// The token is created from the document id alone. It is stored on _model, so it is
			// part of the document model that RegisterResources serializes.
			_model.documentToken = SecurityTokenMap.CreateToken(_model.id);
		}

		protected override void CreateChildControls()
		{
			// The base children are added first, so the stylesheet literals, the context menu and
			// the note control follow them in the control tree.
			base.CreateChildControls();

			// default viewer styles
			Controls.Add(new LiteralControl(_stylesheetLink));
			// ESignatureControl / SignatureControl
			Controls.Add(new LiteralControl(string.Format("<link id='SignatureControl' rel='stylesheet' href='{0}' />", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), "Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Styles.ESignatureControl.css"))));
			// MarkupControl
			Controls.Add(new LiteralControl(string.Format("<link id='MarkupControl' rel='stylesheet' href='{0}' />", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), "Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Styles.MarkupControl.css"))));

			// The context menu control is added for every viewer. The EnableContextMenu setting
			// was passed only to CreateFeatureSet in the constructor.
			Meldanix.Controls.Web.ContextMenu.ContextMenu menu = new Controls.Web.ContextMenu.ContextMenu(false);
			Controls.Add(menu);

			// The note control is added only when the notes feature is enabled. It is read-only if
			// either the feature or the configuration says so.
			if (_config.feature.notes.enabled)
			{
				// The note control takes its document, page and revision from _model, so it
				// reflects the page chosen by the constructor's request, text-search and
				// web.config steps.
				NoteCtrl noteCtrl = new NoteCtrl(false);
				noteCtrl.Configuration.docID = _model.id;
				noteCtrl.Configuration.pageID = _model.currentPage;
				noteCtrl.Configuration.revisionID = _model.revisionId;
				// The || operator binds tighter than ?:, so the condition is the whole OR and the
				// ternary just returns its result as a bool.
				noteCtrl.Configuration.notesReadOnly = _config.feature.notes.isReadOnly || Convert.ToBoolean(_config.displayNotesReadOnly) ? true : false;
				noteCtrl.Configuration.enableStapling = _viewerModel.Configuration.EnableStapling;
				noteCtrl.Configuration.appendBaseStylesOnServer = true;
				Controls.Add(noteCtrl);
			}

			#region Resource Strings
			// These keys are sent to the client as imageViewerStrings. A key removed here is
			// missing on the client.
			_stringResources.Add("STR_RC_PRINTRANGEINVALIDREVERSENUMBERS", EscapeType.None)
				.Add("STR_RC_PLEASEENTERVALIDPRINTRANGE", EscapeType.None)
				.Add("STR_RC_ONEPAGEENTEREDDOESNOTEXIST", EscapeType.None)
				.Add("STR_RC_PRINT_AS_PDF", EscapeType.None)
				.Add("STR_RC_PRINT", EscapeType.None)
				.Add("STR_RC_PRINTOPTIONS", EscapeType.None)
				.Add("STR_RC_ALLPAGES", EscapeType.None)
				.Add("STR_RC_CURRENTPAGE", EscapeType.None)
				.Add("STR_RC_PRINTRANGE", EscapeType.None)
				.Add("STR_RC_PRINTRANGEDIRECTIONS", EscapeType.None)
				.Add("STR_RC_CANCEL", EscapeType.None)
				.Add("STR_RC_NOTES", EscapeType.None)
				.Add("STR_RC_ADDNOTE", EscapeType.None)
				.Add("STR_RC_VIEWNOTES", EscapeType.None)
				.Add("STR_RC_KEYWORDS", EscapeType.None)
				.Add("STR_RC_HISTORY", EscapeType.None)
				.Add("STR_RC_REINDEX", EscapeType.None)
				.Add("STR_RC_FILE", EscapeType.None)
				.Add("STR_RC_SENDTO", EscapeType.None)
				.Add("STR_RC_SERVERPRINTQUEUE", EscapeType.None)
				.Add("STR_RC_INTERNALUSER", EscapeType.None)
				.Add("STR_RC_ENVELOPE", EscapeType.None)
				.Add("STR_RC_CLIPBOARD", EscapeType.None)
				.Add("STR_RC_COPYTOCLIPBOARD", EscapeType.None)
				.Add("STR_RC_GIS_MAP", EscapeType.None)
				.Add("STR_RC_DELETEDOCUMENT", EscapeType.None)
				.Add("STR_RC_NAVIGATE", EscapeType.None)
				.Add("STR_RC_GOTOPAGE", EscapeType.None)
				.Add("STR_RC_WORKFLOW", EscapeType.None)
				.Add("STR_RC_EXECUTEWORKFLOW", EscapeType.None)
				.Add("STR_RC_OPENWORKFLOW", EscapeType.None)
				.Add("STR_RC_COLLABORATION", EscapeType.None)
				.Add("STR_RC_CREATENEWTHREAD", EscapeType.None)
				.Add("STR_RC_VIEWTHREADS", EscapeType.None)
				.Add("STR_RC_KNOWLEDGETRANSFER", EscapeType.None)
				.Add("STR_RC_ADDTOREADINGGROUP", EscapeType.None)
				.Add("STR_RC_WORKVIEW", EscapeType.None)
				.Add("STR_RC_EXECUTEFILTER", EscapeType.None)
				.Add("STR_RC_CREATEOBJECT", EscapeType.None)
				.Add("STR_RC_SHOW_FOLDER_LOCATIONS", EscapeType.None)
				.Add("STR_RC_DISPLAYDISPOSITIONSTATUS", EscapeType.None)
				.Add("STR_RC_PROPERTIES", EscapeType.None)
				.Add("STR_RC_PREVIOUSDOCUMENT", EscapeType.None)
				.Add("STR_RC_NEXTDOCUMENT", EscapeType.None)
				.Add("STR_RC_DIGITALSIGNATURES", EscapeType.None)
				.Add("STR_RC_SIGNDOCUMENT", EscapeType.None)
				.Add("STR_RC_VERIFYDOCUMENT", EscapeType.None)
				.Add("STR_RC_VIEWSIGNATURES", EscapeType.None)
				.Add("STR_RC_CREATEDOCPOPLINK", EscapeType.None)
				.Add("STR_RC_COPYDOCPOPLINK", EscapeType.None)
				.Add("STR_RC_CREATEDOCPOPLINKTOPAGE", EscapeType.None)
				.Add("STR_RC_WORKFLOWQUEUES", EscapeType.None)
				.Add("STR_RC_ADDTOWORKSPACE", EscapeType.None)
				.Add("STR_RC_DATAMINE", EscapeType.None)
				.Add("STR_RC_RETRIEVETRANSACTION", EscapeType.None)
				.Add("STR_RC_REMOVEFROMENVELOPE", EscapeType.None)
				.Add("STR_RC_DOCNOTINMANAGEDFOLDER", EscapeType.None)
				.Add("STR_RC_NO_FOLDERS_FOUND", EscapeType.None)
				.Add("STR_RC_IMAGE_QUALITY_REDUCED", EscapeType.None)
				.Add("STR_RC_FIRSTPAGE", EscapeType.None)
				.Add("STR_RC_PREVIOUSPAGE", EscapeType.None)
				.Add("STR_RC_NEXTPAGE", EscapeType.None)
				.Add("STR_RC_LASTPAGE", EscapeType.None)
				.Add("STR_RC_ZOOMIN", EscapeType.None)
				.Add("STR_RC_ZOOMOUT", EscapeType.None)
				.Add("STR_RC_ROTATERIGHT", EscapeType.None)
				.Add("STR_RC_ROTATELEFT", EscapeType.None)
				.Add("STR_RC_ACTUALSIZE", EscapeType.None)
				.Add("STR_RC_FITWIDTH", EscapeType.None)
				.Add("STR_RC_FITHEIGHT", EscapeType.None)
				.Add("STR_RC_FITWINDOW", EscapeType.None)
				.Add("STR_RC_FINDNEXT", EscapeType.None)
				.Add("STR_RC_FINDPREVIOUS", EscapeType.None)
				.Add("STR_RC_GENERATE_REPORT", EscapeType.None)
				.Add("STR_RC_REPORT_DESC", EscapeType.None)
				.Add("STR_RC_LINES_BEFORE_LABEL", EscapeType.None)
				.Add("STR_RC_LINES_AFTER_LABEL", EscapeType.None)
				.Add("STR_RC_UNABLETOVIEWSEARCHREPORT", EscapeType.None)
				.Add("STR_RC_OVERLAY", EscapeType.None)
				.Add("STR_RC_SHOWALTERNATERENDITION", EscapeType.None)
				.Add("STR_RC_PAGE", EscapeType.None)
				.Add("STR_RC_PAGECOUNT", EscapeType.None)
				.Add("STR_RC_NOTECOUNT", EscapeType.None)
				.Add("STR_RC_COLLAB_THREADCOUNT", EscapeType.None)
				.Add("STR_RC_OK", EscapeType.None)
				.Add("STR_RC_INVALIDPAGENUMBER", EscapeType.None)
				.Add("STR_RC_ENTER_X_CHARACTERS", EscapeType.None)
				.Add("STR_RC_ENTER_ONE_CHARACTER", EscapeType.None)
				.Add("STR_RC_TEXTSEARCHOPTIONS", EscapeType.None)
				.Add("STR_RC_TEXTSEARCH", EscapeType.None)
				.Add("STR_RC_APPLY", EscapeType.None)
				.Add("STR_RC_STARTCOLUMN", EscapeType.None)
				.Add("STR_RC_ENDCOLUMN", EscapeType.None)
				.Add("STR_RC_COLUMNSEARCH", EscapeType.None)
				.Add("STR_RC_TEXT_HIT_X_OF_Y", EscapeType.None)
				.Add("STR_GENERATEREPORT", EscapeType.None)
				.Add("STR_RC_SEARCH_TERM_LABEL", EscapeType.None)
				.Add("STR_RC_REVISIONRENDITION", EscapeType.None)
				.Add("STR_RC_COMMENT", EscapeType.None)
				.Add("STR_RC_FILEFORMAT", EscapeType.None)
				.Add("STR_RC_REVISIONNUMBER", EscapeType.None)
				.Add("STR_RC_OFFICEADDIN_NOTES", EscapeType.None)
				.Add("STR_RC_REVISIONNUMBEROFMAXREVISION", EscapeType.None)
				.Add("STR_RC_DISCUSSION_COUNT", EscapeType.None)
				.Add("STR_RC_CLOSE", EscapeType.None)
				.Add("STR_RC_COLLAPSE", EscapeType.None)
				.Add("STR_RC_EXPAND", EscapeType.None)
				.Add("STR_RC_ANNOTATIONS", EscapeType.None)
				.Add("STR_RC_TOGGLEANNOTATION", EscapeType.None)
				.Add("STR_LOADING", EscapeType.None)
				.Add("STR_RC_PROCESS", EscapeType.None)
				.Add("STR_RC_ROTATEALLONEEIGHTY", EscapeType.None)
				.Add("STR_RC_DOCUMENTONLYHASXPAGES", EscapeType.None)
				.Add("STR_RC_STARTENDCOLUMNSGREATERZERO", EscapeType.None)
				.Add("STR_RC_VERIFYSTARTANDENDCOLUMNS", EscapeType.None)
				.Add("STR_RC_EMAILINGDOCPOPLINK", EscapeType.None)
				.Add("STR_RC_SUPPRESS_BLANK_PAGES", EscapeType.None)
				.Add("STR_RC_MAXTHUMBWIDTHINPIXELS", EscapeType.None)
				.Add("STR_RC_THUMBWIDTHBETWEENRANGE", EscapeType.None)
				.Add("STR_RC_THUMBWIDTHSMALL", EscapeType.None)
				.Add("STR_RC_THUMBWIDTHMEDIUM", EscapeType.None)
				.Add("STR_RC_THUMBWIDTHLARGE", EscapeType.None)
				.Add("STR_RC_THUMBWIDTHCUSTOM", EscapeType.None)
				.Add("STR_RC_VIEWOPTIONS", EscapeType.None)
				.Add("STR_RC_SIGNATURE_CAPTURE", EscapeType.None)
				.Add("STR_RC_SIGNATURE_BEGIN_CAPTURE_TEXT", EscapeType.None)
				.Add("STR_RC_APPLY_SIGNATURE_TO_ALL", EscapeType.None)
				.Add("STR_RC_SIGNATURE_BEGIN_CAPTURE", EscapeType.None)
				.Add("STR_RC_CLEAR_SIGNATURE", EscapeType.None)
				.Add("STR_RC_CLEAR_LOCATION", EscapeType.None)
				.Add("STR_RC_ACCEPT", EscapeType.None)
				.Add("STR_RC_WORKFLOWSYSTEMTASKS", EscapeType.None)
				.Add("STR_RC_THUMBNAILS", EscapeType.None)
				.Add("STR_RC_STATUSBAR", EscapeType.None)
				.Add("STR_RC_ENCODING", EscapeType.None)
				.Add("STR_RC_ENCODING_ARABIC", EscapeType.None)
				.Add("STR_RC_ENCODING_CENTRAL_EUROPEAN", EscapeType.None)
				.Add("STR_RC_ENCODING_CHINESE_SIMPLIFIED_GB2312", EscapeType.None)
				.Add("STR_RC_ENCODING_CHINESE_SIMPLIFIED_GB18030", EscapeType.None)
				.Add("STR_RC_ENCODING_CHINESE_TRADITIONAL_BIG5", EscapeType.None)
				.Add("STR_RC_ENCODING_CYRILLIC", EscapeType.None)
				.Add("STR_RC_ENCODING_GREEK", EscapeType.None)
				.Add("STR_RC_ENCODING_HEBREW", EscapeType.None)
				.Add("STR_RC_ENCODING_JAPANESE", EscapeType.None)
				.Add("STR_RC_ENCODING_KOREAN", EscapeType.None)
				.Add("STR_RC_ENCODING_THAI", EscapeType.None)
				.Add("STR_RC_ENCODING_TURKISH", EscapeType.None)
				.Add("STR_RC_ENCODING_UNICODE_UTF8", EscapeType.None)
				.Add("STR_RC_ENCODING_UNICODE_UTF16LE", EscapeType.None)
				.Add("STR_RC_ENCODING_UNICODE_UTF16BE", EscapeType.None)
				.Add("STR_RC_ENCODING_WESTERN_EUROPEAN", EscapeType.None)
				.Add("STR_RC_SAVE_ENCODING", EscapeType.None)
				.Add("STR_RC_SCALETOGRAY", EscapeType.None)
				.Add("STR_RC_NOCROSSREFERENCECONFIGURED", EscapeType.None)
				.Add("STR_RC_CROSSREFERENCES", EscapeType.None)
				.Add("STR_RC_INVERT", EscapeType.None)
				.Add("STR_RC_SAVEROTATION", EscapeType.None)
				.Add("STR_RC_ROTATIONSAVED", EscapeType.None)
				.Add("STR_RC_MAILRECIPIENT_ASATTACHMENT", EscapeType.None)
				.Add("STR_RC_CREATENEWDOCUMENT", EscapeType.None)
				.Add("STR_RC_REDACTIONS", EscapeType.None)
				.Add("STR_RC_BLACKREDACTION", EscapeType.None)
				.Add("STR_RC_WHITEREDACTION", EscapeType.None)
				.Add("STR_RC_TOGGLEREDACTION", EscapeType.None)
				.Add("STR_RC_SAVEREDACTION", EscapeType.None)
				.Add("STR_RC_REDACTIONSUCCESSFUL", EscapeType.None)
				.Add("STR_RC_NOCOMMENT", EscapeType.None)
				.Add("STR_RC_CHARS_REMAINING", EscapeType.None)
				.Add("STR_RC_ENTERCOMMENT", EscapeType.None)
				.Add("STR_RC_UNSAVEDREDACTIONS", EscapeType.None)
				.Add("STR_RC_ORIGINAL_DOC_DELETED_NEW_DISPLAYED", EscapeType.None)
				.Add("STR_RC_DOCUMENTREVISIONS", EscapeType.None)
				.Add("STR_RC_COMMENT_LENGTH_OVER_LIMIT", EscapeType.None)
				.Add("STR_RC_MUSTENTERCOMMENT", EscapeType.None)
				.Add("STR_RC_GENERATE_PACKET", EscapeType.None)
				.Add("STR_RC_CAPTURE_SIGNATURE", EscapeType.None)
				.Add("STR_RC_SAVESIGNATURES", EscapeType.None)
				.Add("STR_RC_SIGNWITHSIGNATUREPAD", EscapeType.None)
				.Add("STR_RC_NO_SIGNATURE_APPLIED", EscapeType.None)
				.Add("STR_RC_NO_SIGNATURE_SAVED_UNSAVED_REDACTIONS", EscapeType.None)
				.Add("STR_RC_SIGNATURE_SAVED", EscapeType.None)
				.Add("STR_RC_NO_SIGNATURE_SAVED", EscapeType.None)
				.Add("STR_RC_DELETE", EscapeType.None)
				.Add("STR_RC_SAVEASREVISION", EscapeType.None)
				.Add("STR_RC_SAVEASNEWDOC", EscapeType.None)
				.Add("STR_RC_DELETEPAGE", EscapeType.None)
				.Add("STR_RC_CONFIRMDELETEPAGE", EscapeType.None)
				.Add("STR_RC_MOVE_PAGE_FIRST", EscapeType.None)
				.Add("STR_RC_MOVE_PAGE_LAST", EscapeType.None)
				.Add("STR_RC_ERRORSAVINGPAGEDELETIONS", EscapeType.None)
				.Add("STR_RC_ERRORSAVINGPAGEDELETIONS_AS_DOCUMENT_CHECKED_OUT", EscapeType.None)
				.Add("STR_RC_NO_PAGE_DELETED_UNSAVED_REDACTIONS", EscapeType.None)
				.Add("STR_RC_MODIFY_DOCUMENT", EscapeType.None)
				.Add("STR_RC_INSUFFICIENT_PRIVILEGE_TO_MODIFY_DOCUMENT", EscapeType.None)
				.Add("STR_RC_CANNOTMODIFYREADONLYDOCUMENT", EscapeType.None)
				.Add("STR_RC_REORDERPAGE", EscapeType.None)
				.Add("STR_RC_TOGGLE_MARKUP_TOOLBAR", EscapeType.None)
				.Add("STR_RC_MARKUPS_LINE", EscapeType.None)
				.Add("STR_RC_MARKUPS_RECTANGLE", EscapeType.None)
				.Add("STR_RC_MARKUPS_ELLIPSE", EscapeType.None)
				.Add("STR_RC_MARKUPS_ARROW", EscapeType.None)
				.Add("STR_RC_MARKUPS_CHECKMARK", EscapeType.None)
				.Add("STR_RC_MARKUPS_HIGHLIGHT", EscapeType.None)
				.Add("STR_RC_MARKUPS_FREEHAND", EscapeType.None)
				.Add("STR_RC_MARKUPS_REPEAT_MARKUP_MODE", EscapeType.None)
				.Add("STR_RC_MARKUPS_WEIGHT", EscapeType.None)
				.Add("STR_RC_MARKUPS_COLOR", EscapeType.None)
				.Add("STR_RC_MARKUPS_TEXTBOX", EscapeType.None)
				.Add("STR_RC_MARKUPS_FONT", EscapeType.None)
				.Add("STR_RC_MAKRUPS_FONTSIZE", EscapeType.None)
				.Add("STR_RC_MARKUPS_BOLD", EscapeType.None)
				.Add("STR_RC_MARKUPS_ITALIC", EscapeType.None)
				.Add("STR_RC_MARKUPS_UNDERLINE", EscapeType.None)
				.Add("STR_RC_MARKUPS_REVISIONSTAMP", EscapeType.None)
				.Add("STR_RC_MARKUPS_PREVIOUSMARKUP", EscapeType.None)
				.Add("STR_RC_MARKUPS_NEXTMARKUP", EscapeType.None)
				.Add("STR_RC_MARKUPS_SAVE", EscapeType.None)
				.Add("STR_RC_MARKUPS_MUSTHAVEREVISION", EscapeType.None)
				.Add("STR_RC_ADDPAGE", EscapeType.None)
				.Add("STR_RC_ERRORSAVINGPAGEREORDERS", EscapeType.None)
				.Add("STR_RC_ERRORSAVINGPAGEREADDITIONS", EscapeType.None);
			#endregion

			// Icon URLs point to embedded resources. IconLocationPathSuffix selects the image
			// folder variant, so every name must exist in each variant folder.
			_resources = new Dictionary<string, string>()
			{
				{ "nextPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.NextPage20x20.png", IconLocationPathSuffix)) },
				{ "previousPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.PreviousPage20x20.png", IconLocationPathSuffix)) },
				{ "nextDocumentIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.NextDocument20x20.png", IconLocationPathSuffix)) },
				{ "previousDocumentIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.PreviousDocument20x20.png", IconLocationPathSuffix)) },
				{ "zoomInIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomIn20x20.png", IconLocationPathSuffix)) },
				{ "zoomOutIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ZoomOut20x20.png", IconLocationPathSuffix)) },
				{ "overlayIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Overlay20x20.png", IconLocationPathSuffix)) },
				{ "firstPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FirstPage20x20.png", IconLocationPathSuffix)) },
				{ "lastPageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.LastPage20x20.png", IconLocationPathSuffix)) },
				{ "nextTextHitIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.GoToNextTextsearch20x20.png", IconLocationPathSuffix)) },
				{ "prevTextHitIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.GoToPrevTextsearch20x20.png", IconLocationPathSuffix)) },
				{ "textSearchOptionsIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.TextsearchOptions20x20.png", IconLocationPathSuffix)) },
				{ "rotateClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocRight20x20.png", IconLocationPathSuffix)) },
				{ "rotateCounterClockwiseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.RotateDocLeft20x20.png", IconLocationPathSuffix)) },
				{ "textSearchIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Text_Search_24x24.png", IconLocationPathSuffix)) },
				{ "fitWidthIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWidth20x20.png", IconLocationPathSuffix)) },
				{ "fitHeightIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitHeight20x20.png", IconLocationPathSuffix)) },
				{ "fitWindowIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitWindow20x20.png", IconLocationPathSuffix)) },
				{ "fitActualIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.FitActual20x20.png", IconLocationPathSuffix)) },
				{ "stapleIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.StaplerRed_28x20.png", IconLocationPathSuffix)) },
				{ "annotationIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Annotation_Highlight_20x20.png", IconLocationPathSuffix)) },
				{ "markupIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Markups20x20.png", IconLocationPathSuffix)) },
				{ "closeIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Close_Modal_24x24.png", IconLocationPathSuffix)) },
				{ "expanderDown", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Expander_DOWN_15x15.png", IconLocationPathSuffix)) },
				{ "expanderDownWhite", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Expander_white_DOWN_15x15.png", IconLocationPathSuffix)) },
				{ "revisionRenditionIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.ShowAlternateRendition20x20.png", IconLocationPathSuffix)) },
				{ "printIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Print20x20.png", IconLocationPathSuffix)) },
				{ "thumbnailError", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_ERROR_120x155.png", IconLocationPathSuffix)) },
				{ "thumbnailLines", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_LINES_120x155.png", IconLocationPathSuffix)) },
				{ "thumbnailLoader", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Loader_120x155.gif", IconLocationPathSuffix)) },
				{ "thumbnailIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Doc_Thumbnail_120x155.png", IconLocationPathSuffix)) },
				{ "optionsIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Options_20x20.png", IconLocationPathSuffix)) },
				{ "scaleToGrayIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Scale_to_Gray_20x20.png", IconLocationPathSuffix)) },
				{ "invertImageIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Invert_20x20.png", IconLocationPathSuffix)) },
				{ "redactionIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Redaction_20x20.png", IconLocationPathSuffix)) },
				{ "saveIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.Viewer.ToolbarImages{0}.Save_20x20.png", IconLocationPathSuffix)) },
				{ "moreIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.More_20x20.png", IconLocationPathSuffix)) },
				{ "arrowIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Arrow20x20.png", IconLocationPathSuffix)) },
				{ "checkmarkIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Checkmark20x20.png", IconLocationPathSuffix)) },
				{ "ellipseIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Ellipse20x20.png", IconLocationPathSuffix)) },
				{ "freehandIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Freehand20x20.png", IconLocationPathSuffix)) },
				{ "highlightIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Highlight20x20.png", IconLocationPathSuffix)) },
				{ "lineIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Line20x20.png", IconLocationPathSuffix)) },
				{ "rectangleIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Rectangle20x20.png", IconLocationPathSuffix)) },
				{ "repeatmodeIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.RepeatMode20x20.png", IconLocationPathSuffix)) },
				{ "lineweightIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.LineWeight20x20.png", IconLocationPathSuffix)) },
				{ "textboxIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.TextBox20x20.png", IconLocationPathSuffix)) },
				{ "boldIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Bold20x20.png", IconLocationPathSuffix)) },
				{ "italicIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Italic20x20.png", IconLocationPathSuffix)) },
				{ "underlineIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Underline20x20.png", IconLocationPathSuffix)) },
				{ "revisionstampIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.RevisionStamp20x20.png", IconLocationPathSuffix)) },
				{ "previousIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Previous20x20.png", IconLocationPathSuffix)) },
				{ "nextIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Next20x20.png", IconLocationPathSuffix)) },
				{ "deleteIcon", Page.ClientScript.GetWebResourceUrl(typeof(ImageViewer), string.Format("Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Images{0}.Delete20x20.png", IconLocationPathSuffix)) }
			};
		}

		/// <summary>
		/// Attaches SaveNotes to the viewer's client element. It does nothing if the note control
		/// script is not loaded on the page.
		/// </summary>
		protected override string GetSaveNotesScript()
		{
			// 128 is only the initial capacity. The builder grows when the client id makes the
			// script longer.
			StringBuilder saveNotesScript = new StringBuilder(128);
			// With a client id of viewer1 this emits document.getElementById("viewer1").SaveNotes
			// = function() followed by a braced body. The {1} newline puts the opening brace on
			// its own line.
			saveNotesScript.AppendFormat("document.getElementById(\"{0}\").SaveNotes = function(){1}", _viewerModel.Configuration.ClientID, Environment.NewLine);
			saveNotesScript.AppendLine("{");
			// The note control is added only when the notes feature is enabled. On pages without
			// it, this guard lets SaveNotes return without calling anything.
			saveNotesScript.AppendLine("if (typeof(OBNoteControl) !== 'undefined' && typeof(OBNoteControl.saveNotes) === 'function')");
			saveNotesScript.AppendLine("{");
			saveNotesScript.AppendLine("OBNoteControl.saveNotes();");
			saveNotesScript.AppendLine("}");
			saveNotesScript.AppendLine("}");

			return saveNotesScript.ToString();
		}

		/// <summary>
		/// Templates go in as text/template script blocks, which the browser does not execute. Each
		/// key is registered once per page, because registration is keyed by type and key. The
		/// model, strings, resources and config variables are included before
		/// HtmlImageViewer.min.js and the bootstrap block, which read them.
		/// </summary>
		private void RegisterResources()
		{
			Type type = typeof(ImageViewer);

			// {0} is the mapping key, which becomes the block's id, and {1} is the template file's
			// HTML.
			string injectedScripts = "<script type=\"text/template\" id=\"{0}\">{1}</script>";
			string fragment = string.Empty;
			foreach (var nameToTemplateKvp in _clientIdTemplateMapping)
			{
				// For the pair "Page-Template" and "Page.html", the resource name is this type's
				// namespace followed by .UtilityControls.ImageViewer.Templates.Page.html.
				fragment = ResourceManager.GetHTMLResource(type.Namespace + ".UtilityControls.ImageViewer.Templates." + nameToTemplateKvp.Value);
				// The last argument, addScriptTags, is false because the format string already
				// supplies the script element and its text/template type.
				Page.ClientScript.RegisterClientScriptBlock(type, nameToTemplateKvp.Key, string.Format(injectedScripts, nameToTemplateKvp.Key, fragment), false);
			}

			// These globals are read by name in the bootstrap block, so renaming one means
			// changing the bootstrap script as well.
			embeddedResourceManager.Scripts.IncludeInnerText(string.Format("var documentModel = {0};", Json.SerializeObject(_model)));
			embeddedResourceManager.Scripts.IncludeInnerText(string.Format("var imageViewerStrings = {0};", Json.SerializeObject(_stringResources.Strings)));
			embeddedResourceManager.Scripts.IncludeInnerText(string.Format("var imageViewerResources = {0};", Json.SerializeObject(_resources)));
			embeddedResourceManager.Scripts.IncludeInnerText(string.Format("var imageViewerConfig = {0};", Json.SerializeObject(_config)));
			// jQuery, jQuery Migrate and the templating library are included from URLs in the
			// client configuration. They are listed ahead of HtmlImageViewer.min.js.
			embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryPath);
			embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryMigratePath);
			embeddedResourceManager.Scripts.IncludeUrl(WebClientConfig.Instance.JQueryTemplatingPath);

			// OBStorage.js is registered on the page through EmbeddedScripts rather than through
			// embeddedResourceManager like the surrounding scripts.
			EmbeddedScripts.RegisterClientScriptResource(
				 this.Page,
				 "Meldanix.Web.Resources.Scripts.OBStorage.js");
			// The viewer script is included after its data globals and libraries. The bootstrap
			// block comes last, because it constructs ImageViewer from this script.
			embeddedResourceManager.Scripts.Include<ImageViewer>("HtmlImageViewer.min.js");
			embeddedResourceManager.Scripts.IncludeInnerText(GenerateBootstrapBlock());

		}

		/// <summary>
		/// The doubled braces are format escapes that produce single braces in the script. {0} is
		/// the parent viewer's client id, which the viewer attaches to.
		/// </summary>
		private string GenerateBootstrapBlock()
		{
			StringBuilder str = new StringBuilder();

			// The script waits for the window load event and copies the string and resource
			// globals onto the ImageViewer class. It then creates the client viewer from
			// documentModel, imageViewerConfig and the GenericViewer global, and attaches it to
			// the element whose id is parentViewerId. Finally it stores the viewer as
			// window.viewer and raises its loaded event.
			str.AppendFormat(
@"$OB(window).addEvent(""load"", function ()            
            {{

				ImageViewer.Strings = imageViewerStrings;
				ImageViewer.Resources = imageViewerResources;

                // the script tags containing the templates and class definitions 
                // may not be ready until the document is fully loaded
                var viewer = new ImageViewer(window.documentModel, window.imageViewerConfig, GenericViewer);
                viewer.attach(document.querySelector(""#{0}""));
                window.viewer = viewer;
                viewer.raiseLoadedEvent();
            }});", _config.parentViewerId);

			return str.ToString();
		}

		/// <summary>
		/// Values are stored as bool.ToString() text, "True" or "False". StringDictionary stores
		/// keys in lowercase and throws on a duplicate key.
		/// </summary>
		public StringDictionary GetContextMenuValues()
		{
			// Called from the constructor before docModel exists. The result is passed to
			// CreateFeatureSet as the context menu values.
			StringDictionary contextMenuValues = new StringDictionary();

			// Lookups work with either spelling, for example "envelopeRights" or "enveloperights",
			// because the keys are stored in lowercase.
			contextMenuValues.Add("envelopeRights", _viewerModel.DataModel.UserAccessPermissions.Envelopes.ToString());
			contextMenuValues.Add("esrimaprights", _viewerModel.DataModel.License.IntegrationForEsri.ToString());
			contextMenuValues.Add("geolocationenabled", _viewerModel.DataModel.Document.IsGeolocationEnabled.ToString());
			contextMenuValues.Add("createHyperlinkRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.CreateHyperlink.ToString());
			contextMenuValues.Add("lockGranted", _viewerModel.DataModel.DocumentLockStatus.IsLockGranted.ToString());
			// Either unconditional or conditional delete privilege counts as delete rights for the
			// menu.
			contextMenuValues.Add("deleterights", (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.Delete) || FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DeleteConditionally)).ToString());
			// Workflow entries need both the workflow license and the user permission. A licensed
			// system with a user who lacks the Workflow permission yields "False".
			contextMenuValues.Add("workflowrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.Workflow).ToString());
			contextMenuValues.Add("workflowrestrictedrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted).ToString());
			contextMenuValues.Add("documentHistoryRight", FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewHistory).ToString());
			// fromWorkflow is the only entry here that depends on the request rather than on
			// licenses, permissions or privileges.
			contextMenuValues.Add("fromWorkflow", (_viewerModel.DocumentRequest.ContextLocation == Contexts.Workflow).ToString());

			return contextMenuValues;
		}

		/// <summary>
		/// A missing SendToPrintQueueMenu setting counts as false. A value that is not a boolean
		/// makes Convert.ToBoolean throw.
		/// </summary>
		public StringDictionary GetWebConfigValues()
		{
			// Called from the constructor, and the result goes to CreateFeatureSet alongside the
			// other two rights dictionaries.
			StringDictionary webConfigValues = new StringDictionary();

			// "true", "True" and "TRUE" all give true. An empty string or "yes" throws
			// FormatException, which stops the viewer's constructor.
			bool sendToPrintQueueMenu =
				WebConfigurationManager.AppSettings["SendToPrintQueueMenu"] == null ? false :
				Convert.ToBoolean(WebConfigurationManager.AppSettings["SendToPrintQueueMenu"]);
			// The menu entry is offered only when the user has print queue access and the setting
			// is on.
			webConfigValues.Add("sendToPrintQueueMenu", (_viewerModel.DataModel.UserAccessPermissions.HasPrintQueueAccess && sendToPrintQueueMenu).ToString());
			// RetrieveTransaction comes from the data model's WebConfig, not from AppSettings like
			// the setting above.
			webConfigValues.Add("retrievetransaction", _viewerModel.DataModel.WebConfig.RetrieveTransaction.ToString());

			return webConfigValues;
		}

		/// <summary>
		/// Builds the privilege flags passed to the feature set. Each key from
		/// DocOverridePrivilegeKeys may be added only once, because StringDictionary.Add throws on
		/// a duplicate key, and keys differing only in case count as duplicates.
		/// </summary>
		public StringDictionary GetDocOverridePrivileges()
		{
			// Every value is a bool written as "True" or "False". The feature set receives this
			// dictionary together with the context menu and web.config dictionaries.
			StringDictionary groups = new StringDictionary();
			// Most entries test one bit of the document Privileges flags. Others copy a license or
			// user permission, and a few require both.
			groups.Add(DocOverridePrivilegeKeys.ViewDocumentRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.View).ToString());
			groups.Add(DocOverridePrivilegeKeys.WorkflowRights, _viewerModel.DataModel.UserAccessPermissions.Workflow.ToString());
			groups.Add(DocOverridePrivilegeKeys.WorkflowRestrictedRights, _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted.ToString());
			groups.Add(DocOverridePrivilegeKeys.EnvelopeRights, _viewerModel.DataModel.UserAccessPermissions.Envelopes.ToString());
			groups.Add(DocOverridePrivilegeKeys.ViewDocumentPropertiesRights, _viewerModel.DataModel.UserAccessPermissionsWithOverrides.DocumentInformation.ToString());
			groups.Add(DocOverridePrivilegeKeys.ModifyDocumentRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.Modify).ToString());
			groups.Add(DocOverridePrivilegeKeys.CreateRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.Create).ToString());
			groups.Add(DocOverridePrivilegeKeys.WorkflowLicenseRights, _viewerModel.DataModel.License.Workflow.ToString());
			// WorkViewRights is "True" only when the WorkView license and the user permission are
			// both present.
			groups.Add(DocOverridePrivilegeKeys.WorkViewRights, (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString());
			groups.Add(DocOverridePrivilegeKeys.CreateDocumentRights, _viewerModel.DataModel.UserAccessPermissionsWithOverrides.CreateDocument.ToString());
			groups.Add(DocOverridePrivilegeKeys.RecordsManagementLicenseRights, _viewerModel.DataModel.License.RecordManagement.ToString());
			groups.Add(DocOverridePrivilegeKeys.DocDeletePageRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DeleteOrMoveRowsOrColumns).ToString());
			groups.Add(DocOverridePrivilegeKeys.CreateDeleteRevisionsRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyRevisions).ToString());
			groups.Add(DocOverridePrivilegeKeys.DocumentPacketsRights, HasDocumentPacketsRights(_viewerModel.DataModel.License, _viewerModel.DataModel.UserAccessPermissionsWithOverrides).ToString());

			// These four start false and are then set from the privilege flags below.
			bool viewKeywordsRights = false;
			bool reindexRights = false;
			bool modifyKeywordsRights = false;
			bool deleteRights = false;

			// In a workflow context, the right to modify keywords in workflow also grants viewing
			// keywords. Outside workflow, only ViewKeywords counts.
			bool isWorkflowContext = _viewerModel.DocumentRequest.ContextLocation == Contexts.Workflow;
			if (isWorkflowContext)
			{
				viewKeywordsRights = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewKeywords)
					|| FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyKeywordsInWorkflow);
			}
			else
			{
				viewKeywordsRights = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewKeywords);
			}
			// ReindexRights comes from the ModifyKeywords bit, and ModifyKeywordsRights from
			// ModifyKeywordsInWorkflow, so the two keys carry different privileges.
			reindexRights = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyKeywords);
			modifyKeywordsRights = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyKeywordsInWorkflow);
			// DeleteRights needs the plain Delete bit. The context menu's deleterights, by
			// contrast, also accepts DeleteConditionally.
			deleteRights = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.Delete);
			groups.Add(DocOverridePrivilegeKeys.ViewKeywordsRights, viewKeywordsRights.ToString());
			groups.Add(DocOverridePrivilegeKeys.ReindexRights, reindexRights.ToString());
			groups.Add(DocOverridePrivilegeKeys.ModifyKeywordsRights, modifyKeywordsRights.ToString());
			groups.Add(DocOverridePrivilegeKeys.DeleteRights, deleteRights.ToString());
			groups.Add(DocOverridePrivilegeKeys.DocumentHistoryRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ViewHistory).ToString());
			groups.Add(DocOverridePrivilegeKeys.FolderingRights, _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());

			// From here on each entry copies a single license, permission or privilege bit, with
			// no combined conditions.
			groups.Add(DocOverridePrivilegeKeys.NoteTypesRights, _viewerModel.DataModel.Note.HasNoteTypes.ToString());
			groups.Add(DocOverridePrivilegeKeys.AddToReadingGroupRights, _viewerModel.DataModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());
			// Discussion threads depend only on the collaboration license; no user permission is
			// checked.
			groups.Add(DocOverridePrivilegeKeys.DiscussionThreadsRights, _viewerModel.DataModel.License.Collaboration.ToString());
			groups.Add(DocOverridePrivilegeKeys.WorkspaceAddDocumentRights, _viewerModel.DataModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());
			groups.Add(DocOverridePrivilegeKeys.PrintRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.Print).ToString());
			// PrintQueueRights copies HasPrintQueueAccess without the SendToPrintQueueMenu setting
			// that GetWebConfigValues adds.
			groups.Add(DocOverridePrivilegeKeys.PrintQueueRights, _viewerModel.DataModel.UserAccessPermissions.HasPrintQueueAccess.ToString());
			groups.Add(DocOverridePrivilegeKeys.DataminingRights, _viewerModel.DataModel.License.DataMining.ToString());
			groups.Add(DocOverridePrivilegeKeys.InternalMailRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.CreateInternalMailMessageForDocument).ToString());
			groups.Add(DocOverridePrivilegeKeys.ExternalMailRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.CreateExternalMailMessageForDocument).ToString());
			groups.Add(DocOverridePrivilegeKeys.SystemCertificateBasedUserSignaturesRights, _viewerModel.DataModel.License.CertificateBasedUserSignatures.ToString());
			groups.Add(DocOverridePrivilegeKeys.SaveRotationRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.ModifyRotation).ToString());
			groups.Add(DocOverridePrivilegeKeys.SaveAndCopyRights, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.AllowSaveACopy).ToString());
			groups.Add(DocOverridePrivilegeKeys.SignWithSignaturePad, FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.SignWithSignaturePad).ToString());
			return groups;
		}

		/// <summary>
		/// These strings are the keys the feature set looks up. StringDictionary ignores their
		/// case, but changing their spelling disconnects a privilege from its feature.
		/// </summary>
		public static class DocOverridePrivilegeKeys
		{
			/// <summary>
			/// The spellings vary in case, for example "workflowrights" and
			/// "WorkflowRestrictedRights". Only the letters matter for lookup, because
			/// StringDictionary ignores case.
			/// </summary>
			public static string ViewDocumentRights = "HasDocViewPrivilege";
			public static string WorkflowRights = "workflowrights";
			public static string WorkflowRestrictedRights = "WorkflowRestrictedRights";
			public static string EnvelopeRights = "EnvelopeRights";
			public static string ViewDocumentPropertiesRights = "DocumentPropertiesViewRight";
			public static string ModifyDocumentRights = "Modify";
			public static string CreateRights = "Create";
			public static string WorkflowLicenseRights = "HasWorkflowLicense";
			public static string WorkViewRights = "WorkViewRights";
			public static string CreateDocumentRights = "CreateDocument";
			public static string RecordsManagementLicenseRights = "RecordsManagementLicense";
			public static string ViewKeywordsRights = "ViewKeywords";
			public static string ReindexRights = "ReindexRights";
			public static string DeleteRights = "DeleteRights";
			public static string ModifyKeywordsRights = "ModifyKeywordsRights";
			public static string DocumentHistoryRights = "DocumentHistory";
			public static string FolderingRights = "folderingRights";
			public static string NoteTypesRights = "HasNoteTypes";
			public static string AddToReadingGroupRights = "AddToReadingGroupPrivilege";
			public static string DiscussionThreadsRights = "DiscussionThreadsRights";
			public static string WorkspaceAddDocumentRights = "WorkspaceAddDocumentRights";
			public static string PrintRights = "PrintRights";
			/// <summary>
			/// The feature set finds each entry by the string value, not by the field name.
			/// PrintQueueRights is therefore stored under "PrintQueueExists".
			/// </summary>
			public static string PrintQueueRights = "PrintQueueExists";
			/// <summary>
			/// "dataminemenu" carries the DataMining license flag.
			/// </summary>
			public static string DataminingRights = "dataminemenu";
			public static string InternalMailRights = "InternalMailRights";
			public static string ExternalMailRights = "ExternalMailRights";
			public static string SystemCertificateBasedUserSignaturesRights = "SystemCertificateBasedUserSignaturesRights";
			/// <summary>
			/// "SaveRotation" holds the ModifyRotation privilege bit.
			/// </summary>
			public static string SaveRotationRights = "SaveRotation";
			public static string SaveAndCopyRights = "saveAndCopyRights";
			public static string DocumentPacketsRights = "documentpackets";
			public static string SignWithSignaturePad = "SignWithSignaturePad";
			/// <summary>
			/// "DocDeletePageRights" holds the DeleteOrMoveRowsOrColumns privilege bit.
			/// </summary>
			public static string DocDeletePageRights = "DocDeletePageRights";
			/// <summary>
			/// "CreateDeleteRevisionsRights" holds the ModifyRevisions privilege bit.
			/// </summary>
			public static string CreateDeleteRevisionsRights = "CreateDeleteRevisionsRights";
		}
	}
}
