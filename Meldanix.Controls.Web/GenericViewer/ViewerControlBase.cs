/*
 * Base class for generic viewer controls that turns a viewer model and its data model into the
 * client-side GenericViewer setup. The model constructor stores the model, the document and the
 * lock status, then maps a GoToPage request value into the document request's PageId.
 * CreateChildControls calls GenerateScripts, which does the rest in order. It adds an inline init
 * script and an unload cleanup script as literal child controls, then registers a SaveNotes
 * startup stub. It adds a lock alert when the lock was refused and the message is configured, and
 * stores the document's privileges in session. The protected token fields are never assigned here;
 * whatever they hold when the cleanup script is built decides its query string. The remaining
 * helpers build localized string tables, filtered query-string values and a document packet rights
 * check.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.EmbeddedResourceProvider;
using Meldanix.Applications.Web.Locking;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Drawing;
using Meldanix.Common;
using Meldanix.Applications.Web.Controls;
using System.Web.SessionState;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    public abstract class ViewerControlBase : MeldanixWebControl
    {
        /// <summary>
        /// When this is non-empty, it identifies the document in the cleanup request in place of
        /// DocumentId and DocGuid.
        /// </summary>
        protected string _documentToken { get; set; }
        protected string _viewerToken { get; set; }
        protected string _mediaToken { get; set; }
        /// <summary>
        /// This also keys the session privileges entry as "priv_" plus this value. A null value
        /// concatenates as empty, which gives the key "priv_".
        /// </summary>
        protected string _docGuid { get; set; }
        /// <summary>
        /// These handles are localized into the per-session table that reaches the client as
        /// GenericViewer.Localization.
        /// </summary>
        private static readonly string[] _stringTranslationHandles = new string[] { "STR_RC_ACTION_NOT_SUPPORTED" };

        private static readonly string GENERIC_VIEWER_LOCALIZATION_SESSION_KEY = "gvLocalization";

        /// <summary>
        /// The table is built once per session. On the first read, each handle is localized without
        /// escaping and stored under a lowercased key in session. Later reads return that cached
        /// dictionary, so changes to the handle list only show up in new sessions.
        /// </summary>
        protected Dictionary<string, string> _genericStrings
        {
            get
            {
                Dictionary<string, string> stringDict;
                HttpSessionState session = HttpContext.Current.Session;

                if (session[GENERIC_VIEWER_LOCALIZATION_SESSION_KEY] == null)
                {
                    stringDict = new Dictionary<string, string>();
                    foreach (string stringHandle in _stringTranslationHandles)
                    {
                        // The values are stored unescaped; in this class the dictionary reaches
                        // the page only through ScriptSerializer in the init script.
                        AddTranslationToDict(stringDict, stringHandle, EscapeType.None);
                    }
                    session[GENERIC_VIEWER_LOCALIZATION_SESSION_KEY] = stringDict;
                }

                // This re-reads the session instead of reusing the local variable. If the stored
                // value is not a Dictionary<string, string>, the "as" cast yields null and an
                // empty dictionary is returned instead of an exception.
                stringDict = session[GENERIC_VIEWER_LOCALIZATION_SESSION_KEY] as Dictionary<string, string> ?? new Dictionary<string, string>();
                return stringDict;
            }
        }

        /// <summary>
        /// Holds every text-encoded type from StreamUtils except JAVA, VND_PRESENTATION_ML, the
        /// OpenXML presentation type and POST_SCRIPT. It is static, so all viewer instances share
        /// one set.
        /// </summary>
        protected static HashSet<Meldanix.DisplayType> TEXT_ENCODING_DISPLAYTYPES = new HashSet<Meldanix.DisplayType>(StreamUtils.TextEncodedTypes.Where(displayType => displayType != Meldanix.DisplayType.JAVA && displayType != Meldanix.DisplayType.VND_PRESENTATION_ML &&
            displayType != Meldanix.DisplayType.VND_OPENXMLFORMATS_OFFICEDOCUMENT_PRESENTATIONML_PRESENTATION && displayType != Meldanix.DisplayType.POST_SCRIPT));


        /// <summary>
        /// This field and the two below it are set only by the model constructor.
        /// </summary>
        private ViewerModel _ViewerModel { get; set; }
        private DocumentModel _DocumentModel { get; set; }
        /// <summary>
        /// When this is null, no lock alert is added and GenericViewer.UnlockDocument is written as
        /// false.
        /// </summary>
        private DocumentLockStatus? _DocumentLockStatus { get; set; }

        private EmbeddedResourceManager? _embeddedResourceManager;

        /// <summary>
        /// The manager is fetched from the current HttpContext on first access and then reused for
        /// the rest of this control's lifetime.
        /// </summary>
        protected EmbeddedResourceManager embeddedResourceManager
        {
            get
            {
                if (_embeddedResourceManager is null)
                {
                    _embeddedResourceManager = EmbeddedResourceManager.GetEmbeddedResourceManager(HttpContext.Current);
                }
                return _embeddedResourceManager;
            }
        }

        /// <summary>
        /// This constructor leaves the models unset. GenerateScripts, GetQueryStringVars and
        /// SetDocumentPrivileges all read them, so they need the model constructor.
        /// </summary>
        public ViewerControlBase()
        {
        }

        /// <summary>
        /// QueryParameterInputs runs last because it reads both _ViewerModel and _DocumentModel,
        /// which must already be assigned.
        /// </summary>
        protected ViewerControlBase(ViewerModel viewerModel, DefaultViewerDataModel documentModel)
        {
            _ViewerModel = viewerModel;
            _DocumentModel = documentModel.Document;
            _DocumentLockStatus = documentModel.DocumentLockStatus;
            // extract any query parameters we support and inject them into the document request
            QueryParameterInputs();
        }

        /// <summary>
        /// The Generic Viewer still supports direct usage of the GotoPage Query parameter hence we map the query parameter
        /// into the corresponding FileStream request props.
        /// </summary>
        private void QueryParameterInputs()
        {
            // GoToPage is looked up in the query string or the form. When it is absent, PageId
            // keeps whatever the request already had.
            if (MeldanixWebUtility.QueryStringOrForm(this.Context.Request, "GoToPage") is not null)
            {
                long parsedPageNumber;
                string queryParamValue = MeldanixWebUtility.QueryStringOrForm(this.Context.Request, "GoToPage");

                // Any value long.TryParse accepts is used as is. For example, GoToPage=7 gives
                // PageId 7. "Last", in any case, on a 12-page document gives 12, while "Last" on a
                // document with 0 pages leaves PageId unchanged. Any other text is ignored.
                if (long.TryParse(queryParamValue, out parsedPageNumber))
                {
                    _ViewerModel.DocumentRequest.PageId = parsedPageNumber;
                }
                else if (queryParamValue.Equals("Last", StringComparison.OrdinalIgnoreCase))
                {
                    if (_DocumentModel.PageCount > 0)
                    {
                        _ViewerModel.DocumentRequest.PageId = _DocumentModel.PageCount;
                    }
                }
            }
        }

        /// <summary>
        /// A subclass that adds child controls before calling this ends up with them ahead of the
        /// generated scripts, as the media stream control does with its iframe.
        /// </summary>
        protected override void CreateChildControls()
        {
            GenerateScripts();
            base.CreateChildControls();
        }

        /// <summary>
        /// The client data models are JSON-serialized and inserted as a literal value for
        /// GenericViewer.Data.
        /// </summary>
        private string GenerateClientSideModels()
        {
            return Json.SerializeObject(_ViewerModel.ClientDataModels);
        }

        /// <summary>
        /// The init literal defines GenericViewer.UnlockDocument, which the cleanup handler reads
        /// later at unload time. SaveNotes is registered under the GenericViewer type and the key
        /// "SaveNotes", so any further registration with the same type and key on the page is
        /// ignored.
        /// </summary>
        protected virtual void GenerateScripts()
        {
            Controls.Add(new LiteralControl(GetGenericViewerObjectInitScript()));

            Controls.Add(new LiteralControl(GetCleanupOnUnloadScript()));

            Page.ClientScript.RegisterStartupScript(typeof(GenericViewer), "SaveNotes", GetSaveNotesScript(), true);
            // The alert is shown only when a lock status exists, the lock was not granted and the
            // document model reports that the locked message is configured.
            if (_DocumentLockStatus != null && !_DocumentLockStatus.IsLockGranted && _DocumentModel.IsDisplayLockedMessageConfigured)
            {
                AddDocumentLockedMessage();
            }

            SetDocumentPrivileges();
        }

        /// <summary>
        /// The alert is appended as an inline script literal, so it renders after the init and
        /// cleanup scripts that GenerateScripts added before it.
        /// </summary>
        protected virtual void AddDocumentLockedMessage()
        {
            // The lock message passes through the script serializer, which emits it as a quoted
            // JS string.
            LiteralControl lockMsg = new LiteralControl("<script type='text/javascript'>$OB.notification.alert(" +
            MeldanixWebUtility.ScriptSerializer.Serialize(_DocumentLockStatus.ConstructLockMessage("STR_RC_LOCKED_BY_SYSTEM", "STR_RC_DOCUMENT_LOCKED_BY_ANOTHER_USER")) + ");</script>");
            Controls.Add(lockMsg);
        }

        /// <summary>
        /// The placeholders are filled in three ways. Strings, flags and the localization table go
        /// through ScriptSerializer and become JSON literals. Some booleans are written as bare
        /// true or false. The numeric ids and EnvelopeId are formatted directly. ContextLocation is
        /// the only value wrapped in quotes; it is written as the enum's numeric value, so a
        /// context value of 3 becomes '3'. The template has no literal braces, so any JS object
        /// literal added to it would need doubled braces.
        /// </summary>
        private string GetGenericViewerObjectInitScript()
        {
            var ret = string.Format(@"<script type='text/javascript'>
					GenericViewer.virtualRoot = {0};
					GenericViewer.Document.ID = {1};
					GenericViewer.Document.Type.ID = {2};
					GenericViewer.Document.Type.hasCrossReferencesConfigured = {3};
					GenericViewer.Document.Revision = {4};
					GenericViewer.Document.Name = {5};
					GenericViewer.noteHandlerURL = {6};
					GenericViewer.htmlOnly = {7};
					GenericViewer.Document.FileType = {8};
					GenericViewer.Document.DisplayType = {9};
					GenericViewer.FromWF = {10};
					GenericViewer.readOnly = {11};
					GenericViewer.disableRightClick = {12};
					GenericViewer.EnvelopeID = {13};
					GenericViewer.ContextLocation = '{14}';
					GenericViewer.Localization = {15};
					GenericViewer.PrintAsDialog = {16};
					GenericViewer.Document.Type.Revisable = {17};
					GenericViewer.Data = {18};
					GenericViewer.UnlockDocument = {19};
					GenericViewer.UseModalDialogs = {20};
					GenericViewer.enableBrowserPDFViewer = {21};
				</script>",
            MeldanixWebUtility.ScriptSerializer.Serialize(_ViewerModel.Configuration.VirtualRoot),
            _ViewerModel.DocumentRequest.DocumentId,
            _DocumentModel.DocTypeId,
            MeldanixWebUtility.ScriptSerializer.Serialize(_DocumentModel.DocTypeHasCrossReferences),
            _DocumentModel.RevisionId,
            MeldanixWebUtility.ScriptSerializer.Serialize(_DocumentModel.DocumentName),
            MeldanixWebUtility.ScriptSerializer.Serialize(String.Format("{0}{1}", _ViewerModel.Configuration.VirtualRoot, "/NoteHandler.ashx")),
            _ViewerModel.Configuration.HTMLOnlyViewer ? "true" : "false",
            _DocumentModel.FileTypeId,
            _DocumentModel.DisplayTypeId,
            _ViewerModel.DocumentRequest.ContextLocation == Contexts.Workflow ? "true" : "false",
            _ViewerModel.DocumentRequest.ReadOnly ? "true" : "false",
            _ViewerModel.Configuration.EnableContextMenu == ContextMenus.Disabled ? "true" : "false",
            _ViewerModel.DocumentRequest.EnvelopeId,
            Convert.ToInt64(_ViewerModel.DocumentRequest.ContextLocation),
            MeldanixWebUtility.ScriptSerializer.Serialize(_genericStrings),
            MeldanixWebUtility.ScriptSerializer.Serialize(_ViewerModel.Configuration.PrintAsDialog),
            MeldanixWebUtility.ScriptSerializer.Serialize(_DocumentModel.Revisable),                
            GenerateClientSideModels(),
            MeldanixWebUtility.ScriptSerializer.Serialize(_DocumentLockStatus != null && _DocumentLockStatus.IsLockGranted),
            MeldanixWebUtility.ScriptSerializer.Serialize(_ViewerModel.Configuration.UseModalDialogs),
            _ViewerModel.Configuration.EnableBrowserPdfViewer ?  "true" : "false"
            );

            return ret;
        }

        /// <summary>
        /// The query starts as action=CleanupDocument. Next comes documentToken when set, otherwise
        /// DocumentId from the document handle plus DocGuid when set, followed by viewerToken and
        /// mediaToken when set. For example, with no document token and handle 42, it starts
        /// "action=CleanupDocument&amp;DocumentId=42". The values are appended without URL encoding
        /// and end up inside a single-quoted JS string.
        /// </summary>
        private string GetCleanupOnUnloadScript()
        {
            // build the query string
            StringBuilder urlQueryString = new StringBuilder("action=CleanupDocument");
            if (StringUtils.IsNotNullOrEmpty(_documentToken))
            {
                urlQueryString.AppendFormat("&documentToken={0}", _documentToken);
            }
            else
            {
                urlQueryString.AppendFormat("&DocumentId={0}", _DocumentModel.DocumentHandle);
                if (StringUtils.IsNotNullOrEmpty(_docGuid))
                {
                    urlQueryString.AppendFormat("&DocGuid={0}", _docGuid);
                }
            }

			// figure out which internal streamed files were sent and attempt to flush them from memory
			if (StringUtils.IsNotNullOrEmpty(_viewerToken))
			{
				urlQueryString.AppendFormat("&viewerToken={0}", _viewerToken);
			}
			if (StringUtils.IsNotNullOrEmpty(_mediaToken))
			{
				urlQueryString.AppendFormat("&mediaToken={0}", _mediaToken);
			}

            // On mobile browsers, the handler is attached to the top frame's pagehide event
            // (Safari) or unload event; on other browsers it is registered with UnloadManager. A
            // normal unload sends a keep-alive POST. A call with fromRefresh set uses an async XHR
            // and marks success, so any later call resolves immediately without another request.
            // The handler is also exposed as window.PageUnloadHandler.
            StringBuilder scriptBody = new();
            scriptBody.Append(@"<script type='text/javascript'>
                (function() {{
                    var eventName, topFrame, isCleanUpSuccessful;
                    // If mobile browser add the unloadHandler directly to the top frame's unload/pagehide event
                    if ($OB.utils.browser.isMobile) {{
                        eventName = ($OB.utils.browser.isSafari) ? 'pagehide' : 'unload';
                        topFrame = $OB.utils.getTopFrame();
                        $OB(topFrame).addEvent(eventName, unloadHandler);
                    }}
                    else {{// else register the unloadHandler with UnloadManager
                        UnloadManager.RegisterFinalizer(unloadHandler);
                    }}

                    function unloadHandler(evt, fromRefresh) {{
                        if (isCleanUpSuccessful) return Promise.resolve(true);
                        var url = '{0}/GVCDocActions.ashx';
                        var params = '{1}';
                        if (GenericViewer.ImageCacheID) {{
                            params += '&ImageCacheID=' + GenericViewer.ImageCacheID;
                        }}
                        if (GenericViewer.UnlockDocument) {{
                            params += '&unlockDocument=' + GenericViewer.UnlockDocument;
                        }}

                        if (typeof fromRefresh === 'undefined' || !fromRefresh)
                        {{
                            return $OB.fetchWithKeepAlive({{type: 'POST', url: url, data: params}});
                        }}
                        else
                        {{
                            return $OB.asyncXhr({{url: url, data: params}}).then(function() {{
                                isCleanUpSuccessful = true;
                            }});
                        }}
                    }}

                    window.PageUnloadHandler = unloadHandler;
                }})();
            </script>");
            // The template goes through String.Format, which is why every JS brace in it is
            // doubled. Here {0} becomes the virtual root and {1} the built query string.
            return String.Format(scriptBody.ToString(), _ViewerModel.Configuration.VirtualRoot, urlQueryString);
        }

        /// <summary>
        /// Attaches a no-op SaveNotes function to the element whose id is Configuration.ClientID.
        /// Because it is registered as a startup script, it runs after that element is in the page.
        /// Subclasses may override this.
        /// </summary>
        protected virtual string GetSaveNotesScript()
        {
            return string.Format(@"document.getElementById(""{0}"").SaveNotes = function(){{}};",
                _ViewerModel.Configuration.ClientID);
        }

        /// <summary>
        /// Stores a DocumentPrivileges record in session under "priv_" plus _docGuid. FromWorkflow
        /// and MedicalRecords are set from the request's context location. Another viewer with the
        /// same guid in the same session overwrites the entry.
        /// </summary>
        protected virtual void SetDocumentPrivileges()
        {
            // Set Document Privileges for other handlers to query (NoteHandler)
            DocumentPrivileges docPrivs = new DocumentPrivileges
            {
                DocumentId = _DocumentModel.DocumentHandle,
                FromWorkflow = _ViewerModel.DocumentRequest.ContextLocation == Contexts.Workflow,
                MedicalRecords = _ViewerModel.DocumentRequest.ContextLocation == Contexts.MedicalRecords
            };
            Context.Session["priv_" + _docGuid] = docPrivs;
        }

        /// <summary>
        /// Request parameters are copied only if their name is logintype, gotopage, envelopepage,
        /// envelopeid or fromknowledgetransfer, compared case-insensitively.
        /// allowmarkupswithoutstamp and dochandle are always added. The envelope permission level
        /// and owner flag are added only when the envelope id is above 0. StringDictionary keys are
        /// case-insensitive, so the lookup of "gotoPage" below finds a GoToPage parameter in any
        /// case.
        /// </summary>
        protected StringDictionary GetQueryStringVars(EnvelopeModel envelopeModel)
        {
            // Create the dictionary that will be returned
            StringDictionary viewerQueryString = new StringDictionary();

            viewerQueryString.Add("allowmarkupswithoutstamp", _ViewerModel.Configuration.AllowMarkupsWithoutRevisionStamp);

            // Add the doc handle
            viewerQueryString.Add("dochandle", this._DocumentModel.DocumentHandle.ToString());

            // add in the query string params
            foreach (string paramName in HttpContext.Current.Request.QueryString)
            {
                // but only the supported ones
                if (string.Compare("logintype", paramName, true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                    string.Compare("gotopage", paramName, true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                    string.Compare("envelopepage", paramName, true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                    string.Compare("envelopeid", paramName, true, System.Globalization.CultureInfo.InvariantCulture) != 0 &&
                    string.Compare("fromknowledgetransfer", paramName, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
                {
                    // Every parameter not in the list above is skipped.
                    continue;
                }
                string paramValue = HttpContext.Current.Request.QueryString[paramName];
                viewerQueryString.Add(paramName, paramValue);
            }

            if (envelopeModel.EnvelopeId > 0)
            {
                // add envelope specific stuff
                viewerQueryString.Add("envelopePermissionLevel", envelopeModel.PermissionLevel.ToString());
                viewerQueryString.Add("isEnvelopeOwner", envelopeModel.IsEnvelopeOwner.ToString());
            }

            // validate the gotopage, use last page if last, or validate that the page requested is within the total pagecount
            string gotoPage = viewerQueryString["gotoPage"];
            if (StringUtils.IsNotNullOrEmpty(gotoPage))
            {
                long gotoPageNumber;
                long totalPageNumber = this._DocumentModel.PageCount;
                // if not a number (which would be restricted to > 0, see if looking for last
                if (false == long.TryParse(gotoPage, out gotoPageNumber))
                {
                    // if so, replace with the actual page number of last, or 1 if the document has no pages.
                    if (gotoPage.Equals("Last", StringComparison.OrdinalIgnoreCase))
                        viewerQueryString["gotoPage"] = totalPageNumber > 0 ? Convert.ToString(totalPageNumber) : "1";

                }

                // if the gotopagenum is > than count, set gotopagenum to 1
                // also prevents crash or error when doc has 0 pages (page 1 would be > total)
                if (totalPageNumber != 0 && gotoPageNumber > totalPageNumber)
                {
                    viewerQueryString["gotoPage"] = "1";
                }
            }

            return viewerQueryString;

        }

        /// <summary>
        /// This overload and the next one default to HTML escaping and pass formatValues on to
        /// Localize.
        /// </summary>
        protected void AddTranslationToDict(StringDictionary dict, string key, params object[] formatValues)
        {
            AddTranslationToDict(dict, key, EscapeType.HTML, formatValues);
        }

        protected void AddTranslationToDict(Dictionary<string, string> dict, string key, params object[] formatValues)
        {
            AddTranslationToDict(dict, key, EscapeType.HTML, formatValues);
        }

        /// <summary>
        /// StringDictionary stores the key lowercased itself. Add throws if the key is already
        /// present.
        /// </summary>
        protected void AddTranslationToDict(StringDictionary dict, string key, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            string translationValue = Localize(key, escapeType, formatValues);
            dict.Add(key, translationValue);
        }

        /// <summary>
        /// The key is lowercased with the invariant culture, the same form the StringDictionary
        /// overload ends up with; for example, STR_RC_ACTION_NOT_SUPPORTED is stored as
        /// str_rc_action_not_supported. Adding the same key twice throws.
        /// </summary>
        protected void AddTranslationToDict(Dictionary<string, string> dict, string key, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            var keyByStringMibrary = key.ToLowerInvariant();
            string translationValue = Localize(key, escapeType, formatValues);
            dict.Add(keyByStringMibrary, translationValue);
        }

        /// <summary>
        /// The appSettings value is used whenever the key exists, even if it is empty; otherwise
        /// the default is used. Add throws on a duplicate key.
        /// </summary>
        protected void AddWebConfigValueToDictionary(StringDictionary webConfigDict, string key, string defaultValue)
        {
            string configValue = defaultValue;
            if (System.Web.Configuration.WebConfigurationManager.AppSettings[key] != null)
            {
                configValue = System.Web.Configuration.WebConfigurationManager.AppSettings[key];
            }
            webConfigDict.Add(key, configValue);
        }

        /// <summary>
        /// Returns true only when all of these hold. The session's LoginContext must parse as the
        /// Login.Context enum. Both the license and the permissions must allow document packets.
        /// The context must include the WorkView or KnowledgeTransfer flag. A missing or unparsable
        /// session value gives false.
        /// </summary>
        protected bool HasDocumentPacketsRights(LicensingModel license, UserAccessPermissionsWithOverridesModel permissions)
        {
            bool documentPacketPermissions;
            Meldanix.Applications.Web.Login.Context loginContext;
            if (HttpContext.Current.Session["LoginContext"] != null &&
                Enum.TryParse(HttpContext.Current.Session["LoginContext"].ToString(), out loginContext))
            {
                documentPacketPermissions =
                    license.DocumentPackets &&
                    permissions.DocumentPackets &&
                    (loginContext.HasFlag(Meldanix.Applications.Web.Login.Context.WorkView) ||
                     loginContext.HasFlag(Meldanix.Applications.Web.Login.Context.KnowledgeTransfer));
            }
            else
            {
                documentPacketPermissions = false;
            }

            return documentPacketPermissions;
        }
    }
}
