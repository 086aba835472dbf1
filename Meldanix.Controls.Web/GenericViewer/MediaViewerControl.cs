/*
 * Renders an audio or video document as a page with an optional context menu bar above a player
 * area, and publishes everything the client script needs. The constructor does the data work: it
 * decides whether the context menu applies, builds localized strings and menu permission flags,
 * creates a media token from the file handle and stores a mediaInfo entry whose URL carries that
 * token. CreateChildControls later registers script blocks and resources, builds the menu unless
 * the request comes from a mobile or popup context, and wraps the player markup in a flex layout.
 * MimeSupported is a static check that callers can run against the fixed list of types.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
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

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class MediaViewerControl : ViewerControlBase
    {
        /// <summary>
        /// Fixed list read by MimeSupported; the match ignores case, so "audio/amr" matches the
        /// "audio/AMR" entry, and a type listed twice changes nothing because the lookup only asks
        /// whether any entry matches.
        /// </summary>
        private static string[] _SupportedMimeTypes = {
            "audio/mp3",
            "audio/mp4",
            "audio/ogg",
            "audio/wav",
            "audio/x-wav",
            "audio/vnd.qcelp",
            "audio/midi",
            "audio/x-midi",
            "audio/mid",
            "audio/basic",
            "audio/x-aiff",
            "audio/aiff",
            "audio/x-caf",
            "audio/x-aac",
            "audio/aac",
            "audio/AMR",
            "audio/x-gsm",
            "audio/x-mpeg",
            "audio/mpeg",
            "audio/x-m4b",
            "audio/x-m4p",
            "audio/x-m4a",
            "audio/mp4",
            "audio/3gpp",
            "audio/3gpp2",
            "audio/x-ms-wma",
            "audio/x-ms-wax",
            "video/mp4",
            "video/webm",
            "video/ogg",
            "video/flc",
            "video/quicktime",
            "video/sd-video",
            "video/3gpp",
            "video/3gpp2",
            "video/x-m4v",
            "video/x-msvideo",
            "video/x-mpeg",
            "video/x-ms-asf-plugin",
            "video/x-ms-asf",
            "video/x-ms-wm",
            "video/x-ms-wmv",
            "video/x-ms-wvx",
            "video/mpeg",
            "video/avi",
            "application/x-rtsp",
            "application/asx",
            "application/x-sdp",
            "application/sdp",
            "application/x-mplayer2",
            "application/x-mpeg"
        };

        /// <summary>
        /// True only when the configuration enables context menus and the request has a context
        /// location other than NoContext; CreateChildControls adds the menu bar only when this
        /// holds.
        /// </summary>
        private bool _contextMenuEnabled;

        /// <summary>
        /// Filled field by field in the constructor and then turned into the token that goes into
        /// the media URL.
        /// </summary>
        private MediaFileHandle _mediaFile;

        internal MediaViewerControl(Models.ViewerModel<MediaViewerDataModel> viewerModel) : base(viewerModel, viewerModel.DataModel)
        {
            // Must be assigned before SetContextMenuValues runs, because that method reads the
            // save-and-copy privilege through _viewerModel rather than through its parameter.
            _viewerModel = viewerModel;
            _serviceModel = viewerModel.DataModel;
            _contextMenuEnabled = _viewerModel.Configuration.EnableContextMenu == ContextMenus.Enabled && _viewerModel.DocumentRequest.ContextLocation != Contexts.NoContext;
            // The document type's localized name fills the cross-reference placeholder string; the
            // dictionary is serialized later by RegisterClientScripts.
            LocalizedStrings = getTranslatedStringsDictionary(_serviceModel.Document.DocumentTypeLocalizedName);
            _ctxMenuVals = SetContextMenuValues(_serviceModel, _viewerModel.DocumentRequest.ContextLocation);
            _mediaFile.FileLength = _viewerModel.DataModel.MediaFileModel.FileLength;
            _mediaFile.FileStreamID = _viewerModel.DataModel.MediaFileModel.FileStreamID;
            _mediaFile.MimeType = _viewerModel.DataModel.Document.MimeType;
            // The token must exist before createMediaURL is called below, since the URL carries it
            // in the docGUID parameter.
            _mediaToken = SecurityTokenMap.CreateToken(_mediaFile);

            var FireFoxPlayerMoveableOnClient = "true";
            // Convert.ToBoolean returns false for a missing setting and throws FormatException for
            // text that is not a boolean; when the setting is true the client is told the player
            // is not movable.
            if (Convert.ToBoolean(WebConfigurationManager.AppSettings["EnableCitrixVideoPlayback"]))
            {
                FireFoxPlayerMoveableOnClient = "false";
            }
            // Anonymous object handed to the client, with FireFoxPlayerMoveable sent as the string
            // "true" or "false" rather than as a boolean.
            _viewerModel.ClientDataModels.Add("mediaInfo", new { mime = _viewerModel.DataModel.Document.MimeType, mediaurl = createMediaURL(), extension = _viewerModel.DataModel.Document.FileExtension,  FireFoxPlayerMoveable = FireFoxPlayerMoveableOnClient });
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // ASP.NET allows one ScriptManager per page, so one is added only when the page has
            // none, at index 0 so that it precedes the other child controls.
            if (System.Web.UI.ScriptManager.GetCurrent(Page) == null)
                Controls.AddAt(0, new System.Web.UI.ScriptManager());
        }

        /// <summary>
        /// Stays null in mobile and popup contexts, and a null menu in turn suppresses the menu
        /// bar.
        /// </summary>
        private Infragistics.Web.UI.NavigationControls.WebDataMenu webMenu = null;
        private StringDictionary _localizedStrings = null;

        public static bool MimeSupported(string MimeType)
        {
            // Compares against each entry under the current culture, ignoring case; a type not in
            // the list returns false.
            return _SupportedMimeTypes.Any(m => StringUtils.EqualsCurrentCultureIgnoreCase(m, MimeType));
        }

        private StringDictionary LocalizedStrings
        {
            get { return _localizedStrings; }
            set { _localizedStrings = value; }
        }

        /// <summary>
        /// Permission flags from SetContextMenuValues, passed to WebDataMenuControl.CreateWebMenu
        /// when the menu is built.
        /// </summary>
        private StringDictionary _ctxMenuVals { get; set; }

        private ViewerModel<MediaViewerDataModel> _viewerModel { get; set; }
        private MediaViewerDataModel _serviceModel { get; set; }

        /// <summary>
        /// Render the control to the output.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Registered before any child is built; each block is guarded so that a second
            // instance on the same page does not register it again.
            RegisterClientScripts();

            Width = System.Web.UI.WebControls.Unit.Percentage(100);
            Height = System.Web.UI.WebControls.Unit.Percentage(100);

            // Mobile and Popup contexts get no web menu at all; every other context, NoContext
            // included, still builds one, but NoContext leaves _contextMenuEnabled false, so its
            // bar is not added.
            var isInPop = _viewerModel.DocumentRequest.ContextLocation == Contexts.Mobile || _viewerModel.DocumentRequest.ContextLocation == Contexts.Popup;

            if (!isInPop) webMenu = WebDataMenuControl.CreateWebMenu(Controls, _viewerModel, _serviceModel, _serviceModel.Workflow, _ctxMenuVals, true, false, false);

            var mediaViewerLayout = new HtmlGenericControl("div");
            mediaViewerLayout.Attributes.Add("class", "mediaViewerLayout flexColumn");
            // All three conditions are required: a built menu, context menus enabled and a
            // left-to-right locale, so right-to-left layouts get no menu bar.
            if (webMenu != null && _contextMenuEnabled && !Locale.IsRTL)
            {
                var mediaViewerMenuBar = new HtmlGenericControl("div");
                mediaViewerMenuBar.Attributes.Add("class", "mediaViewerMenuBar oleAndPdfControlMenu");
                mediaViewerMenuBar.Controls.Add(webMenu);
                mediaViewerLayout.Controls.Add(mediaViewerMenuBar);

                // For the IEWeb browser type, two hidden iframes pointing at blank.aspx and a
                // hidden menu text div are added directly to this control rather than to the
                // layout, so they render before the layout div.
                if (HttpContext.Current.Request.GetBrowserType() == BrowserType.IEWeb)
                {
                    string blankDocUrl = _viewerModel.Configuration.VirtualRoot + "/blank.aspx";
                    var aboveCtrl = new LiteralControl("<iframe id='coverFrame' src='" + blankDocUrl + "' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:1' scrolling='no'></iframe>");
                    var subAboveCtrl = new LiteralControl("<iframe id='subCoverFrame' src='" + blankDocUrl + "' style='display:none; border:0; width:140px; height:0px; position:absolute; left:0px; top:20px; z-index:1' scrolling='no'></iframe>");
                    var menuTextCtrl = new LiteralControl("<div id='menuTextDiv' class='igdm_MenuGroupVertical igdm_MenuItemVertical SubMenuItemStyle ProcessSubMenuItemStyle ChildProcessItem' style='position:absolute; border:none!important; visibility:hidden'></div>");
                    Controls.Add(aboveCtrl);
                    Controls.Add(subAboveCtrl);
                    Controls.Add(menuTextCtrl);
                }
            }

            var mediaViewerPlayerBar = new HtmlGenericControl("div");
            mediaViewerPlayerBar.Attributes.Add("class", "mediaViewerPlayerBar flexColumn");
            // The player area holds whatever createMediaControl returns.
            mediaViewerPlayerBar.Controls.Add(createMediaControl());
            mediaViewerLayout.Controls.Add(mediaViewerPlayerBar);

            Controls.Add(mediaViewerLayout);
            base.CreateChildControls();
        }
        /// <summary>
        /// Creates the necessary media player control to render media in the Viewer's IFrame.
        /// </summary>
        private LiteralControl createMediaControl()
        {
            // The markup holds only a container and a fallback message; the media URL and MIME
            // type reach the client through the mediaInfo entry set in the constructor.
            var unableToPlayMsg = MeldanixWebControl.Localize("STR_RC_WEB_CLIENT_HTML5_ENCODING_WARNING");

            var html = new StringBuilder();
            html.Append("<div class=\"media-container\">");
            html.Append("<span class=\"media-player-unable-to-play\">" + unableToPlayMsg + "</span>");
            html.Append("</div>");

            return new LiteralControl(html.ToString());
        }

        private string createMediaURL()
        {
            // Example: VirtualRoot "/app", DocumentHandle 42, token "a+b" and no OBToken give
            // "/app/DocumentDataHandler.ashx?action=getMediaBytes&docID=42&docGUID=a%2bb"; the
            // token is URL-encoded, the handle goes in as it is, and the OBToken parameter is
            // appended in its encoded form only when OBToken is non-empty.
            var url = string.Format("{0}/DocumentDataHandler.ashx?action=getMediaBytes&docID={1}&docGUID={2}{3}",
                                        _viewerModel.Configuration.VirtualRoot,
                                        _viewerModel.DataModel.Document.DocumentHandle,
                                        HttpUtility.UrlEncode(_mediaToken),
                                        (!StringUtils.IsNullOrEmpty(OBToken)) ? "&OBToken=" + OBTokenUrlEncoded : string.Empty);
            return url;
        }

        private void RegisterClientScripts()
        {
            var me = typeof(MediaViewerControl);

            // The check is keyed on this type and this name, so several media controls on one page
            // register the strings only once.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(me, "languageStrings"))
            {
                var strings = MeldanixWebControl.Json.FromDictionary("languageStrings", LocalizedStrings);
                Page.ClientScript.RegisterClientScriptBlock(me, "languageStrings", strings, true);
            }

            if (!Page.ClientScript.IsClientScriptBlockRegistered(me, "WorkflowSystemTasks"))
            {
                // Serializes the workflow system tasks under the name workflowSystemTasks, using
                // their Name and ID members.
                var wfSysTasks = Json.FromElementList("workflowSystemTasks", _serviceModel.Workflow.WorkflowSystemTasks, "Name", "ID");
                Page.ClientScript.RegisterClientScriptBlock(me, "WorkflowSystemTasks", wfSysTasks, true);
            }

            // Pulls in the media viewer's own script and stylesheet, the shared web menu event
            // script and the OleAndPdfControl stylesheet.
            embeddedResourceManager.Scripts.Include<MediaViewerControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.MediaViewerControl.mediaViewerControl.js");
            embeddedResourceManager.Styles.Include<MediaViewerControl>("mediaViewer", "Meldanix.Controls.Web.GenericViewer.UtilityControls.MediaViewerControl.mediaViewerControl.css");
            embeddedResourceManager.Scripts.Include<MediaViewerControl>(me.Namespace + ".Scripts.WebMenuEvents.js");
            embeddedResourceManager.Styles.Include<MediaViewerControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl_17.css");
        }

        protected static StringDictionary getTranslatedStringsDictionary(string documentTypeName)
        {
            // Each key equals its resource id, and only STR_RC_XREFNOTCONFIGURED takes an
            // argument, the document type name; StringDictionary.Add throws on a repeated key and
            // stores keys lowercased.
            var localizeThis = MeldanixWebUtility.LocalizeStrings.Instance;
            var translatedStrings = new StringDictionary();
            translatedStrings.Add("STR_RC_KEYWORDS", localizeThis.Localize("STR_RC_KEYWORDS"));
            translatedStrings.Add("STR_RC_HISTORY", localizeThis.Localize("STR_RC_HISTORY"));
            translatedStrings.Add("STR_RC_REINDEX", localizeThis.Localize("STR_RC_REINDEX"));
            translatedStrings.Add("STR_RC_PROPERTIES", localizeThis.Localize("STR_RC_PROPERTIES"));
            translatedStrings.Add("STR_RC_CROSSREFERENCES", localizeThis.Localize("STR_RC_CROSSREFERENCES"));
            translatedStrings.Add("STR_RC_XREFNOTCONFIGURED", localizeThis.Localize("STR_RC_XREFNOTCONFIGURED", documentTypeName));
            translatedStrings.Add("STR_RC_NOTES", localizeThis.Localize("STR_RC_NOTES"));
            translatedStrings.Add("STR_RC_REVISIONRENDITION", localizeThis.Localize("STR_RC_REVISIONRENDITION"));
            translatedStrings.Add("STR_RC_PRINT", localizeThis.Localize("STR_RC_PRINT"));
            translatedStrings.Add("STR_RC_FILE", localizeThis.Localize("STR_RC_FILE"));
            translatedStrings.Add("STR_RC_SHOW_FOLDER_LOCATIONS", localizeThis.Localize("STR_RC_SHOW_FOLDER_LOCATIONS"));
            translatedStrings.Add("STR_RC_EXECUTEFILTER", localizeThis.Localize("STR_RC_EXECUTEFILTER"));
            translatedStrings.Add("STR_RC_CREATEOBJECT", localizeThis.Localize("STR_RC_CREATEOBJECT"));
            translatedStrings.Add("STR_RC_EXECUTEWORKFLOW", localizeThis.Localize("STR_RC_EXECUTEWORKFLOW"));
            translatedStrings.Add("STR_RC_OPENWORKFLOW", localizeThis.Localize("STR_RC_OPENWORKFLOW"));
            translatedStrings.Add("STR_RC_WORKFLOWQUEUES", localizeThis.Localize("STR_RC_WORKFLOWQUEUES"));
            translatedStrings.Add("STR_RC_PREVIOUSDOCUMENT", localizeThis.Localize("STR_RC_PREVIOUSDOCUMENT"));
            translatedStrings.Add("STR_RC_NEXTDOCUMENT", localizeThis.Localize("STR_RC_NEXTDOCUMENT"));
            translatedStrings.Add("STR_RC_VIEW_IN_NATIVE_APP", localizeThis.Localize("STR_RC_VIEW_IN_NATIVE_APP"));
            translatedStrings.Add("STR_RC_REMOVEFROMENVELOPE", localizeThis.Localize("STR_RC_REMOVEFROMENVELOPE"));
            translatedStrings.Add("STR_RC_GENERATE_PACKET", localizeThis.Localize("STR_RC_GENERATE_PACKET"));

            return translatedStrings;
        }

        protected StringDictionary SetContextMenuValues(MediaViewerDataModel ServiceModel, Contexts context)
        {
            // Each value is a bool turned into text, so entries read "True" or "False";
            // StringDictionary lowercases keys, so "folderingRights" is stored as
            // "folderingrights".
            var values = new StringDictionary();
            values.Add("documenthistoryrights", ServiceModel.UserAccessPermissions.DocumentHistory.ToString());
            values.Add("printrights", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.Print).ToString());
            values.Add("folderingRights", ServiceModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());

            //Overlay becomes enabled if one of the document types has an overlay configured.
            values.Add("overlay", ServiceModel.Document.IsOverlayConfigured.ToString());
            values.Add("deleterights", (ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.Delete) || ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.SoftDelete)).ToString());
            //Notes becomes enabled if there is a notetype with create permission for the doctype.
            values.Add("addnoterights", ServiceModel.Note.HasNoteTypes.ToString());
            values.Add("readonly", ServiceModel.Document.ReadOnly.ToString());
            values.Add("readonlyhtml", ServiceModel.Document.ReadOnlyHTML.ToString());
            values.Add("reindexrights", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.Reindex).ToString());
            // The workflow, restricted workflow and, further down, WorkView flags each need both
            // the license and the matching user permission; either one missing yields False.
            values.Add("workflowrights", (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.Workflow).ToString());
            values.Add("workflowrestrictedrights", (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.WorkflowRestricted).ToString());

            // Granted by the check-in/out privilege alone, or by the version view privilege when
            // the document also has a stamped version; for example, the view privilege without a
            // stamped version gives False.
            bool checkoutrights = ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.Checkinout) ||
                (ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.VersionRevisionRendition_View) &&
                 ServiceModel.Document.HasStampedVersion);

            values.Add("hasRevisionRenditionRights", checkoutrights.ToString());

            values.Add("workviewrights", (ServiceModel.License.WorkView && ServiceModel.UserAccessPermissions.WorkView).ToString());
            // Only WorkflowFullView counts as coming from workflow.
            bool workflowcontext = (context == Contexts.WorkflowFullView);
            values.Add("fromWorkflow", workflowcontext.ToString());
            values.Add("discussionthreadrights", ServiceModel.License.Collaboration.ToString());
            values.Add("adddoctoworkspacerights", ServiceModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());
            values.Add("adddoctoreadinggrouprights", ServiceModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());
            values.Add("viewkeywordsrights", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.ViewKeywords).ToString());
            values.Add("propertiesrights", ServiceModel.UserAccessPermissions.DocumentInformation.ToString());
            values.Add("saveencoding", ServiceModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.SaveEncoding).ToString());
            // True only when an envelope is present (EnvelopeId above -1) and the user either owns
            // it or holds AddOrRemove; with EnvelopeId -1 the result is False whatever the
            // ownership.
            values.Add("removefromenvelope", (ServiceModel.Envelope.IsEnvelopeOwner || ServiceModel.Envelope.EnvelopePermissions.IsFlagSet(EnvelopePermissionFlags.AddOrRemove)) && ServiceModel.Envelope.EnvelopeId > -1 ? true.ToString() : false.ToString());
            // Reads through _viewerModel.DataModel, which the constructor passes in as
            // ServiceModel, so both refer to the same data model.
            values.Add("saveandcopyrights", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.SaveAndCopy).ToString());

            values.Add("documentpacketsrights", HasDocumentPacketsRights(ServiceModel.License, ServiceModel.UserAccessPermissionsWithOverrides).ToString());
            return values;
        }

        /// <summary>
        /// Ensure that the necessary script and styles are registered for this control.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // The includes are made before base.OnPreRender runs.
            embeddedResourceManager.Styles.Include<MediaViewerControl>("mediaViewer", "Meldanix.Controls.Web.GenericViewer.UtilityControls.MediaViewerControl.mediaViewerControl.css");
            embeddedResourceManager.Scripts.Include<MediaViewerControl>("Meldanix.Controls.Web.GenericViewer.UtilityControls.MediaViewerControl.mediaViewerControl.js");
            base.OnPreRender(e);
        }
    }
}
