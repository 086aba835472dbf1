/*
 * Serves the web form endpoint: ProcessHandlerRequest reads an "action" value and calls one method
 * per action. Each of these methods reads its inputs from the query string, the form post or
 * session state, builds a service request, runs it and writes JSON, HTML or an embedded file to
 * the response. Context is assigned at the start of each dispatch and every parameter getter reads
 * through it, so no getter works before ProcessHandlerRequest has run. The document ID, doc guid,
 * override privileges, session ID and key-scoped session key are cached in fields for the life of
 * the instance. Every service request is created with the resolved session ID, and storing a form
 * can end by disconnecting that session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Applications.Web.Utilities;
using ClientUtility = Meldanix.Common.Utility.ClientUtility;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// Protected virtual members let a subclass change how requests are created and executed, what
    /// is sent when loading a form instance, how its HTML is post-processed and how modify
    /// privileges are resolved.
    /// </summary>
    public class UnityFormHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// One serializer instance serves the actions that answer in JSON through it: storing,
        /// dataset values, keyset expansion and date normalization.
        /// </summary>
        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer();
        /// <summary>
        /// Cache behind SessionID; empty until the first read that finds a value.
        /// </summary>
        private string _sessionID;

        /// <summary>
        /// Cache behind VirtualRoot; null means the setting has not been read yet or was not
        /// configured.
        /// </summary>
        private string _virtualRoot;
        /// <summary>
        /// Cache behind PrivateSessionIDKey, built from the "key" request value.
        /// </summary>
        private string _privateSessionIDKey;

        /// <summary>
        /// Assigned at the start of ProcessHandlerRequest; the getters below read Context.Request
        /// and Context.Session through it.
        /// </summary>
        protected HttpContext Context;
        /// <summary>
        /// Name of the initial integration value that carries the hash for the validating create;
        /// CreateNewForm sends that value as "hash" and not as a field value.
        /// </summary>
        private const string parameterHash = "ufprehash";
        private const long PrintAllPagesPageValue = 0L;
        #region Context Parameter Properties

        /// <summary>
        /// Reads DocumentID from the query string or the form and stores it in _documentId. When no
        /// value is sent, the cached value is returned, which is 0 unless it was set earlier here
        /// or in CleanupDocument.
        /// </summary>
        protected long GetDocumentID()
        {
            object documentID = MeldanixWebUtility.QueryStringOrForm(Context.Request, "DocumentID");
            // The ID is cached after the first non-zero parse, so a DocumentID of "0" is parsed
            // again on each call. A value that is not a number throws FormatException.
            if (_documentId == 0 && documentID != null)
            {
                _documentId = Convert.ToInt64(documentID);
            }
            return _documentId;
        }
        /// <summary>
        /// A missing readOnly value means false; Convert.ToBoolean accepts "true" or "false" in any
        /// letter case and throws FormatException on anything else.
        /// </summary>
        protected bool GetIsReadonly()
        {
            object readOnly = MeldanixWebUtility.QueryStringOrForm(Context.Request, "readOnly");
            return readOnly != null && Convert.ToBoolean(readOnly);
        }

        /// <summary>
        /// Shared by GetDocumentID, CleanupDocument and ClearDocumentPrivileges; 0 means the ID is
        /// not known yet.
        /// </summary>
        private long _documentId;
        /// <summary>
        /// Null until GetOverrideModifyPrivileges resolves it; after that it keeps its value for
        /// the instance.
        /// </summary>
        private bool? _overridePrivileges;
        /// <summary>
        /// Null until read. getDocGuidID stores an empty string when no DocGuid was sent, while
        /// CleanupDocument treats empty as unknown and reads "docGuid" from the request.
        /// </summary>
        private string _docGuid;

        /// <summary>
        /// Tests presence only, so an empty DocumentID still counts as existing, and GetDocumentID
        /// then throws FormatException when it parses "".
        /// </summary>
        private bool DocumentIDExists()
        {
            return (MeldanixWebUtility.QueryStringOrForm(Context.Request, "DocumentID") != null);
        }

        private bool GetDisconnect()
        {
            // Disconnect requires both flags to be true; a missing field converts to false, and a
            // value other than "true" or "false" throws.
            bool disconnect = Convert.ToBoolean(Context.Request.Form["disconnect"]);
            bool hasTargetUrl = Convert.ToBoolean(Context.Request.Form["hasTargetUrl"]);
            return disconnect && hasTargetUrl;
        }

        /// <summary>
        /// Each string getter here that calls UrlDecode decodes a value ASP.NET has already decoded
        /// once, and returns an empty string when the field is missing. The second decode turns a
        /// plus sign into a space, so a posted value that arrives as "a+b" is returned as "a b".
        /// </summary>
        private string GetCulture()
        {
            object culture = Context.Request.Form["culture"];
            if (culture != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(culture));
            }
            return string.Empty;
        }

        private string GetShortdatePattern()
        {
            object shortdatepattern = Context.Request.Form["shortdatepattern"];
            if (shortdatepattern != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(shortdatepattern));
            }
            return string.Empty;
        }

        private string GetDateTimePattern()
        {
            object datetimepattern = Context.Request.Form["datetimepattern"];
            if (datetimepattern != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(datetimepattern));
            }
            return string.Empty;
        }

        private bool GetIsDateTime()
        {
            object isdatetime = Context.Request.Form["isdatetime"];
            return isdatetime != null && Convert.ToBoolean(isdatetime);
        }

        private string GetCalendar()
        {
            object calendar = Context.Request.Form["calendar"];
            if (calendar != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(calendar));
            }
            return string.Empty;
        }

        /// <summary>
        /// A missing operationID gives 0, while an empty or non-numeric value throws
        /// FormatException; the other long getters in this region behave the same way.
        /// </summary>
        private long GetOperationID()
        {
            object operation = Context.Request.Form["operationID"];
            if (operation != null)
            {
                return Convert.ToInt64(operation);
            }
            return 0;
        }

        private string GetFormInstanceData()
        {
            object formInstanceData = Context.Request.Form["formInstanceData"];
            if (formInstanceData != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(formInstanceData));
            }
            return string.Empty;
        }

        /// <summary>
        /// The result is sent as "modifyRights" both when storing a form and when loading an
        /// instance. It can be true only when a DocumentID is present, a DocGuid is known, and
        /// session holds a DocumentPrivileges entry under "priv_" plus that guid with the same
        /// DocumentId. Example: DocGuid "g1", DocumentID 42 and an entry "priv_g1" with DocumentId
        /// 42 and MedicalRecords true give true; the same entry with DocumentId 7 gives false.
        /// </summary>
        protected virtual bool GetOverrideModifyPrivileges()
        {
            // Privileges are resolved once per handler instance; later calls return the cached
            // value, even if the request changes.
            if (DocumentIDExists() && _overridePrivileges == null)
            {
                var docGuidID = getDocGuidID();
                if ((StringUtils.IsNotNullOrEmpty(docGuidID)) && (HttpContext.Current.Session["priv_" + docGuidID] != null))
                {
                    // Get the privileges from Session
                    var privileges = (DocumentPrivileges)HttpContext.Current.Session["priv_" + docGuidID];
                    // Session privileges apply only when they belong to the same document ID; a
                    // stale entry for another document under the same guid is ignored and the
                    // result falls back to false.
                    if (privileges.DocumentId == GetDocumentID())
                    {
                        _overridePrivileges = privileges.MedicalRecords;
                    }
                }
            }
            if (_overridePrivileges == null)
            {
                _overridePrivileges = false;
            }
            return _overridePrivileges.Value;
        }


        /// <summary>
        /// TemplateID may come from the query string or the form, while the revision number below
        /// is read from the form only.
        /// </summary>
        private long GetTemplateID()
        {
            object templateid = MeldanixWebUtility.QueryStringOrForm(Context.Request, "TemplateID");
            if (templateid != null)
            {
                return Convert.ToInt64(templateid);
            }
            return 0;
        }

        private long GetRevisionNum()
        {
            object revisionnum = Context.Request.Form["RevisionNum"];
            if (revisionnum != null)
            {
                return Convert.ToInt64(revisionnum);
            }
            return 0;
        }

        private string GetXmlData()
        {
            object xmldata = Context.Request.Form["XmlData"];
            if (xmldata != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(xmldata));
            }
            return string.Empty;
        }

        private string GetFormInstanceID()
        {
            object instanceid = Context.Request.Form["InstanceID"];
            if (instanceid != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(instanceid));
            }
            return string.Empty;
        }

        private string GetIntegrationReferenceID()
        {
            object integrationReferenceID = Context.Request.Form["IntegrationRefID"];
            if (integrationReferenceID != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(integrationReferenceID));
            }
            return string.Empty;
        }

        /// <summary>
        /// Lets BuildUnityFormInstanceRequest leave out revisionID entirely when the query string
        /// has none, so it does not send 0; RenditionIDExists serves renditionID in the same way.
        /// </summary>
        private bool RevisionIDExists()
        {
            return Context.Request.QueryString["RevisionID"] != null;
        }

        /// <summary>
        /// Read from the query string only, unlike DocumentID, which may also come from the form.
        /// </summary>
        private long GetRevisionID()
        {
            object revisionID = Context.Request.QueryString["RevisionID"];
            if (revisionID != null)
            {
                return Convert.ToInt64(revisionID);
            }
            return 0;
        }

        private bool RenditionIDExists()
        {
            return Context.Request.QueryString["RenditionID"] != null;
        }

        private long GetRenditionID()
        {
            object renditionID = Context.Request.QueryString["RenditionID"];
            if (renditionID != null)
            {
                return Convert.ToInt64(renditionID);
            }
            return 0;
        }

        private string GetFieldID()
        {
            object fieldid = Context.Request.Form["FieldID"];
            if (fieldid != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(fieldid));
            }
            return string.Empty;
        }

        private string GetValue()
        {
            object value = Context.Request.Form["Value"];
            if (value != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(value));
            }
            return string.Empty;
        }

        private string GetParentValues()
        {
            object parentValues = Context.Request.Form["ParentValues"];
            if (parentValues != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(parentValues));
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the "parentvalues" parameter for dataset lookups and validation. A missing or
        /// empty ParentValues gives an empty list. Example: ["US","CA"] gives two "pvalue" elements
        /// whose pvalue properties are "US" and then "CA".
        /// </summary>
        private ElementList GetParentValuesElementList()
        {
            var pvaluesList = new ElementList("pvalue");
            var parentValues = GetParentValues();
            if (StringUtils.IsNotNullOrEmpty(parentValues))
            {
                // ParentValues must be a JSON string array; each entry becomes one "pvalue"
                // element, in order.
                var pvalueValues = ClientUtility.DeserializeJson<List<string>>(parentValues);
                foreach (string pvalue in pvalueValues)
                {
                    var e = new Element("pvalue");
                    e.SetProperty("pvalue", pvalue);
                    pvaluesList.Add(e);
                }
            }
            return pvaluesList;
        }

        private string GetDatasetFilterList()
        {
            object datasetFilterList = Context.Request.Form["DatasetFilterList"];
            if (datasetFilterList != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(datasetFilterList));
            }
            return string.Empty;
        }

        private bool SearchTermExists()
        {
            return Context.Request.Form["SearchTerm"] != null;
        }

        private string GetSearchTerm()
        {
            object searchterm = Context.Request.Form["SearchTerm"];
            if (searchterm != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(searchterm));
            }
            return string.Empty;
        }

        private long GetActionID()
        {
            object actionID = Context.Request.Form["ActionID"];
            if (actionID != null)
            {
                return Convert.ToInt64(actionID);
            }
            return 0;
        }

        private string GetPrimaryValue()
        {
            object primaryValue = Context.Request.Form["PrimaryValue"];
            if (primaryValue != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(primaryValue));
            }
            return string.Empty;
        }

        private string GetSearchConstraints()
        {
            object searchConstraints = Context.Request.Form["SearchConstraints"];
            if (searchConstraints != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(searchConstraints));
            }
            return string.Empty;
        }

        /// <summary>
        /// The resource name comes from the query string and is URL-decoded again, as the form
        /// getters are.
        /// </summary>
        private string GetResourceName()
        {
            object resourceName = Context.Request.QueryString["resource"];
            if (resourceName != null)
            {
                return HttpUtility.UrlDecode(Convert.ToString(resourceName));
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null when the query string has no initalkeywordvaluesguid, or when the session
        /// value is not a Dictionary&lt;long, string&gt;; CreateNewForm then sends no
        /// initialKeywordValues parameter.
        /// </summary>
        private Dictionary<long, string> GetInitialKeywordValues()
        {
            var guid = Context.Request.QueryString["initalkeywordvaluesguid"];
            if (!string.IsNullOrEmpty(guid))
            { 
                var sessionKey = "Keyword_" + guid;

                // The stored dictionary is consumed on first read: the session entry is removed,
                // so a second create with the same guid gets null and sends no keyword values.
                var initialKeywordValues = Context.Session[sessionKey] as Dictionary<long, string>;
                Context.Session.Remove(sessionKey);
                return initialKeywordValues;
            }
            return null;
        }

        /// <summary>
        /// Supplies contextAllowsRetrievalWindow when a form instance is loaded.
        /// </summary>
        private bool GetIfContextAllowsRetrievalDialog()
        {
            // The guard signals a disallowed context by throwing. Any exception becomes false
            // here, so the retrieval window is simply not offered.
            try
            {
                ApplicationSessionGuard(SessionGuardUtility.GetAllowedContextForRetrievalWindow());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// CreateServiceRequest attaches this value to every service request. Convert.ToString of a
        /// missing entry gives "", so when neither entry exists the field stays empty and is looked
        /// up again on the next read. Once a value is found, later changes to session state within
        /// the same instance are not seen.
        /// </summary>
        private string SessionID
        {
            get
            {
                // Resolved once per instance. The key-scoped session entry takes precedence over
                // the general "sessionid" entry.
                if (string.IsNullOrEmpty(_sessionID))
                {
                    if (HttpContext.Current.Session[PrivateSessionIDKey] != null)
                    {
                        _sessionID = Convert.ToString(HttpContext.Current.Session[PrivateSessionIDKey]);
                    }
                    else
                    {
                        _sessionID = Convert.ToString(HttpContext.Current.Session["sessionid"]);
                    }
                }
                return _sessionID;
            }

        }

        /// <summary>
        /// Used only by GetDisplayFormForInput, which therefore needs a valid wfUserInterfaceKey in
        /// the query string.
        /// </summary>
        private string WFUserInterfaceKey
        {
            get
            {
                // Guid.Parse throws when the query value is missing or malformed. Otherwise the
                // guid is written in its canonical hyphenated form, so
                // "ABCDEF00112233445566778899AABBCC" becomes
                // "abcdef00-1122-3344-5566-778899aabbcc".
                return Guid.Parse(Context.Request.QueryString["wfUserInterfaceKey"]).ToString();
            }

        }

        /// <summary>
        /// Reads the "dmsVirtualRoot" app setting on first use. If the setting is missing, the
        /// field stays null and the setting is read again on the next get. The setter replaces the
        /// value outright; setting null makes the next get read the setting again. The service root
        /// and both resource paths are built from this value.
        /// </summary>
        public string VirtualRoot
        {
            get
            {
                if (_virtualRoot == null)
                {
                    var virtualRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
                    if (virtualRoot != null)
                    {
                        _virtualRoot = virtualRoot;
                    }
                }
                return _virtualRoot;
            }
            set
            {
                _virtualRoot = value;
            }
        }

        /// <summary>
        /// DocGuid comes from the query string or the form and is read once. When it is absent, the
        /// empty string is cached, so later calls return "" without reading the request again.
        /// </summary>
        private string getDocGuidID()
        {
            if (_docGuid == null)
            {
                object docGuidID = MeldanixWebUtility.QueryStringOrForm(Context.Request, "DocGuid");
                if (docGuidID != null)
                {
                    _docGuid = Convert.ToString(docGuidID);
                }
                else
                {
                    _docGuid = string.Empty;
                }
            }
            return _docGuid;
        }

        /// <summary>
        /// Returns the name/value pairs that CreateNewForm turns into field values, or null when
        /// the query string has no initialvaluesguid.
        /// </summary>
        private List<Tuple<string, string>> GetInitialIntegrationValues()
        {
            List<Tuple<string, string>> initialIntegrationValues = null;
            var guid = Context.Request.QueryString["initialvaluesguid"];
            if (StringUtils.IsNotNullOrEmpty(guid))
            {
                var sessionKey = "Integration_" + guid;

                // Consumed once like the keyword values; a value of another type reads as null,
                // and the session entry is still removed.
                initialIntegrationValues = Context.Session[sessionKey] as List<Tuple<string, string>>;
                Context.Session.Remove(sessionKey);
            }
            return initialIntegrationValues;
        }

        /// <summary>
        /// Read from the query string only; 0, including a missing value, makes CreateNewForm take
        /// the keyword branch.
        /// </summary>
        private long GetIntegrationID()
        {
            object integrationID = Context.Request.QueryString["integrationid"];
            if (integrationID != null)
            {
                return Convert.ToInt64(integrationID);
            }
            return 0;
        }

        /// <summary>
        /// The raw "key" value from the query string or the form; it is read again on every access
        /// and is never cached.
        /// </summary>
        private string PublicSessionIDKey
        {
            get
            {
                return MeldanixWebUtility.QueryStringOrForm(HttpContext.Current.Request, "key");
            }
        }

        /// <summary>
        /// Example: a key "k1" gives "SessionID_k1", the session entry that SessionID and
        /// DisconnectSession read the service session ID from.
        /// </summary>
        private string PrivateSessionIDKey
        {
            get
            {
                // The key is built lazily and only when a "key" value is present; without it this
                // stays null. In that case session lookups use a null key and DisconnectSession
                // reads no key-scoped entry.
                if (_privateSessionIDKey == null && PublicSessionIDKey != null)
                {
                    // There may be a chance that the _privateSessionIDKey could be a non-Guid, but we want this endpoint to work with anything!
                    _privateSessionIDKey = "SessionID_" + PublicSessionIDKey;
                }
                return _privateSessionIDKey;
            }
        }

        #endregion

        /// <summary>
        /// Virtual seam for request creation; the default goes through the shared accessor and
        /// attaches SessionID.
        /// </summary>
        protected virtual IRequest CreateServiceRequest(string provider, string name)
        {
            return MeldanixWebUtility.SoaAccessor.Instance.CreateRequest(provider, name, SessionID);
        }

        protected virtual Response ExecuteServiceRequest(IRequest request)
        {
            return (Response)MeldanixWebBase.Soa.ExecuteRequest(request);
        }

        /// <summary>
        /// Runs the request together with an unlock of docIdToUnlock; CleanupDocument uses this
        /// path when it is asked to unlock.
        /// </summary>
        protected virtual Response ExecuteServiceRequestWithUnlock(IRequest request, long docIdToUnlock)
        {
            return (Response)MeldanixWebBase.Soa.ExecuteWithAddedUnlockRequest(request, docIdToUnlock);
        }

        /// <summary>
        /// The action may come from the query string or the form and is matched in lowercase, so
        /// "StoreUnityFormData" and "storeunityformdata" both reach StoreFormData.
        /// </summary>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            string action = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(context.Request, "action"));

            // Must be assigned before any case runs, since every action reads its parameters
            // through Context.
            Context = context;
            if (!string.IsNullOrEmpty(action))
            {
                switch (action.ToLowerInvariant())
                {
                    case "getunityforminstance":
                        WriteFormInstance();
                        break;

                    case "storeunityformdata":
                        StoreFormData();
                        break;
                    case "expandkeyset":
                        ExpandKeyset();
                        break;
                    case "executereverselookup":
                        ExecuteReverseLookup();
                        break;
                    case "createnewform":
                        CreateNewForm();
                        break;
                    case "getdatasetvalues":
                        GetDatasetValues();
                        break;
                    case "getdisplayformforinput":
                        GetDisplayFormForInput();
                        break;
                    case "validatedatasetvalue":
                        ValidateDatasetValue();
                        break;
                    case "normalizedate":
                        NormalizeDate();
                        break;
                    case "resource":
                        GetResource();
                        break;
                    case "logprint":
                        LogPrint();
                        break;
                    case "executeunityscriptforcustomaction":
                        ExecuteUnityScriptForCustomAction();
                        break;
                    case "disconnectsession":
                        DisconnectSession();
                        break;
                    default:
                        // An unknown action answers 501; an empty action writes nothing.
                        context.Response.StatusCode = 501;
                        break;
                }
            }
        }

        /// <summary>
        /// Overridden as a no-op so the base cache headers are not applied; GetResource sets its
        /// own caching.
        /// </summary>
        protected override void SetCacheHeader(HttpContext context) { }

        /// <summary>
        /// Serves a file embedded in the assembly that defines UnityForm, named by the "resource"
        /// query value; GetStaticResourcePath builds URLs that point back here with
        /// Action=resource.
        /// </summary>
        private void GetResource()
        {
            var assembly = Assembly.GetAssembly(typeof(UnityForm));
            var resourceName = GetResourceName();
            GetResource(resourceName, assembly);
        }

        /// <summary>
        /// Takes the assembly as a parameter, so a caller can serve files from an assembly other
        /// than the default one.
        /// </summary>
        protected void GetResource(string resourceName, Assembly assembly)
        {
            // An unknown resource name gives a null stream, and CopyTo then throws
            // NullReferenceException after the content type has already been set.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                Context.Response.ContentType = GetContentType(resourceName);

                Encoding contentEncoding = GetContentEncoding(resourceName);
                if (contentEncoding != null)
                {
                    Context.Response.ContentEncoding = contentEncoding;
                }

                // Browser caching of seven days is used only when debugging is off, so edited
                // scripts and styles show up at once while debugging.
                if (!Context.IsDebuggingEnabled)
                {
                    Context.Response.Cache.SetCacheability(HttpCacheability.Private);
                    Context.Response.Cache.SetExpires(DateTime.Now.AddDays(7));
                }

                stream.CopyTo(Context.Response.OutputStream);
            }
        }

        protected static string GetContentType(string resourceName)
        {
            return EmbeddedUnityFormResource.GetResourceContentType(resourceName);
        }

        /// <summary>
        /// The extension is taken from the lowercased name. Example: "Scripts/Form.JS" gives ".js"
        /// and UTF-8, while "logo.png" gives null.
        /// </summary>
        protected static Encoding GetContentEncoding(string resourceName)
        {
            string extension = Path.GetExtension(resourceName.ToLowerInvariant());
            // Only scripts and styles get an explicit UTF-8 encoding; other resources keep the
            // response default.
            return extension == ".js" || extension == ".css" ? Encoding.UTF8 : null;
        }

        /// <summary>
        /// Sends the posted form XML, together with template, revision, instance and integration
        /// reference, to the store service, and writes the StoreFormResult it returns as JSON.
        /// </summary>
        public void StoreFormData()
        {
            // Starts as null, so the finally block can tell whether the service returned a result.
            StoreFormResult storeResult = null;
            try
            {
                // Create Storage Request Object
                var request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\StoreUnityFormDataForWeb");
                request.AddParameter("templateid", GetTemplateID());
                request.AddParameter("revisionNum", GetRevisionNum());
                request.AddParameter("xmldata", GetXmlData());
                request.AddParameter("instanceID", GetFormInstanceID());
                request.AddParameter("integrationReferenceID", GetIntegrationReferenceID());

                // Doc Id won't exist for initial creates
                if (DocumentIDExists())
                {
                    request.AddParameter("documentID", GetDocumentID());
                }

                // Override could be true for initial creates
                request.AddParameter("modifyRights", GetOverrideModifyPrivileges());

                // At this point we know we were launched from the client.  The forms Module sets this before making the request.
                request.AddParameter("clientFormContext", GetClientFormContext());

                // Execute service
                var response = ExecuteServiceRequest(request);

                // Deserialize the response
                storeResult = StoreFormResult.Deserialize(Convert.ToString(response.Parameters.Values["storeResult"]));

                // Make json Response
                Context.Response.ContentType = "application/json";
                Context.Response.ContentEncoding = Encoding.UTF8;

                Context.Response.Write(serializer.Serialize(storeResult));
            }
            finally
            {
                // Disconnect runs only after a successful store that asked for it, and also when
                // writing the JSON fails after a successful result. It does not run when the
                // service call or deserialization throws.
                if (storeResult != null && storeResult.Success && GetDisconnect())
                {
                    DisconnectSession();
                }
            }
        }

        /// <summary>
        /// Releases the service session tied to the "key" value. Every step runs inside the try, so
        /// any failure is logged and not rethrown, and a caller such as StoreFormData still
        /// completes.
        /// </summary>
        public void DisconnectSession()
        {
            try
            {
                // Read straight from the key-scoped session entry, not through the cached
                // SessionID, and before the session-state call below, so the ID to disconnect is
                // captured before that call runs.
                var sessionId = Convert.ToString(HttpContext.Current.Session[PrivateSessionIDKey]);
                var applicationType = SessionManager.ApplicationType.AltId;
                // Context.Request[...] searches the query string, form, cookies and server
                // variables. A missing flag converts to false, and a value that is not a boolean
                // throws, which the catch logs.
                if (Convert.ToBoolean(Context.Request["isEmbeddedForm"]))
                {
                    DiagnosticsLogger.WriteTraceMessage("Logging out of an Embedded Forms");
                    // Embedded forms also release the document (with unlock) and drop its cached
                    // privileges. Cleanup must run first, because it fills _docGuid and
                    // _documentId, which ClearDocumentPrivileges reads.
                    CleanupDocument(true);
                    ClearDocumentPrivileges();
                }
                else
                {
                    DiagnosticsLogger.WriteTraceMessage("Logging out of a Shared Unity Forms");
                }
                var sessionManager = SessionManager.Current;
                if (sessionManager.IsLoaded)
                {
                    // Session state is removed first, so the instance check below sees this
                    // instance as gone.
                    Login.RemoveAndClearSessionStateIfLastApplication(Context, applicationType, PrivateSessionIDKey, false);

                    // Disconnecting happens only after the last active instance for this key and
                    // application type has gone.
                    if (!sessionManager.ActiveInstancesExist(PrivateSessionIDKey, applicationType))
                    {
                        // The shared session is ended only when it differs from the caller's own
                        // session, which keeps the hosting user's own session open.
                        if (sessionId != Convert.ToString(HttpContext.Current.Session["sessionid"]))
                        {
                            Login.DisconnectSession(sessionId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                //also swallow if the session DNE
                ErrorViewerWriter.Write(new Exception("Failed to release Session.", e), null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Loads the form instance for DocumentID and writes its HTML. With no DocumentID, or no
        /// "html" in the service response, nothing is written and the response body stays empty.
        /// </summary>
        public void WriteFormInstance()
        {
            if (DocumentIDExists())
            {
                IRequest request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\GetFormInstanceForWeb");

                // Add the parameters.
                BuildUnityFormInstanceRequest(request);

                // Perform the request
                Response response;
                try
                {
                    response = ExecuteServiceRequest(request);
                }
                catch (ServiceException se)
                {
                    string code = se.Error.ErrorCode;
                    // These codes are rethrown as a plain Exception carrying the service message.
                    // Other service errors propagate unchanged.
                    if (code == "InvalidFormInstanceException" || code == "InvalidFormRevisionException" 
                        || code == "InvalidFormRenditionException" || code == "REQUESTED_DOCUMENT_NOT_FORM")
                    {
                        throw new Exception(se.Error.Message, se);
                    }
                    throw;
                }

                // Make html Response
                if (response["html"] != null)
                {
                    Context.Response.ContentType = "text/html";
                    Context.Response.ContentEncoding = Encoding.UTF8;

                    // The service returns the page as Base64 text; decoding throws FormatException
                    // when that text is not valid Base64.
                    byte[] formData = Convert.FromBase64String(Convert.ToString(response["html"]));

                    // See if the inheriting UnityFormHandler wants to modify the form data
                    byte[] modifiedHtmlData = GetModifiedHtmlData(formData);
                    
                    // If we got something back, use it.  It not, then go with what the server gave us.
                    if (modifiedHtmlData != null)
                    {
                        formData = modifiedHtmlData;
                    }

                    using (MemoryStream memoryStream = new MemoryStream(formData))
                    {
                        StreamUtils.CopyStreamToStream(memoryStream, Context.Response.OutputStream);
                    }
                }
            }
        }

        protected virtual byte[] GetModifiedHtmlData(byte[] htmlData)
        {
            return null;
        }

        /// <summary>
        /// Fills the parameters for loading an instance and is virtual, so a subclass can add or
        /// change them. Revision and rendition IDs are sent only when the query string has them.
        /// </summary>
        protected virtual void BuildUnityFormInstanceRequest(IRequest request)
        {
            request.AddParameter("documentID", GetDocumentID());
            request.AddParameter("resourcePath", GetStaticResourcePath());
            request.AddParameter("dynamicResourcePath", GetDynamicResourcePath());
            request.AddParameter("httpServiceRoot", GetHttpServiceRoot());
            // On postback the doc guid is sent empty.
            request.AddParameter("docGuid", Context.Request.QueryString["postback"] == "true" ? "" : getDocGuidID());
            request.AddParameter("debug", Context.IsDebuggingEnabled);
            request.AddParameter("readOnly", GetIsReadonly());

            // The UI culture of the current thread as an IETF tag, for example "en-US".
            request.AddParameter("langCode", CultureInfo.CurrentUICulture.IetfLanguageTag);

            if (RevisionIDExists())
            {
                request.AddParameter("revisionID", GetRevisionID());
            }

            if (RenditionIDExists())
            {
                request.AddParameter("renditionID", GetRenditionID());
            }

            request.AddParameter("modifyRights", GetOverrideModifyPrivileges());

            // Both values are fixed here: item type 0 and rule-based instances.
            request.AddParameter("itemTypeNum", 0L);
            request.AddParameter("instanceType", Meldanix.Common.Forms.DataSourceType.RULE);

            request.AddParameter("contextAllowsRetrievalWindow", GetIfContextAllowsRetrievalDialog());
        }

        /// <summary>
        /// Used by both StoreFormData and AddCreateNewFormParametersCore for the
        /// "clientFormContext" parameter.
        /// </summary>
        private long GetClientFormContext()
        {
            // A missing or non-ClientFormContext session value falls back to None, and the enum
            // value is passed on as its numeric long.
            return (long)((HttpContext.Current.Session["ClientFormContext"] as ClientFormContext?)
                ?? ClientFormContext.None);
        }

        /// <summary>
        /// Example: VirtualRoot "/app" and key "a b" give
        /// "/app/CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx?_key=a+b&amp;resourceid=".
        /// Without a key, the part after "?" is just "resourceid=". In both cases the string ends
        /// with an empty resourceid value.
        /// </summary>
        private string GetDynamicResourcePath()
        {
            return VirtualPathUtility.AppendTrailingSlash(VirtualRoot)
                    + string.Format("{0}?{1}resourceid=",
                    "CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx",
                            string.IsNullOrEmpty(PublicSessionIDKey) ? "" : "_key=" + HttpUtility.UrlEncode(PublicSessionIDKey) + "&");
        }

        /// <summary>
        /// Adds a trailing slash to VirtualRoot, so "/app" becomes "/app/" and "/app/" stays as it
        /// is.
        /// </summary>
        private string GetHttpServiceRoot()
        {
            return VirtualPathUtility.AppendTrailingSlash(VirtualRoot);
        }

        /// <summary>
        /// The query carries Action=resource, the "version_num" app setting and OBToken, in that
        /// order, and the collection's ToString URL-encodes each value.
        /// </summary>
        private string GetStaticResourcePath()
        {
            // UriBuilder needs an absolute URI, so VirtualRoot must be absolute here or this
            // throws. A null VirtualRoot becomes "/".
            var uriBuilder = new UriBuilder(string.Format("{0}UnityFormHandler.ashx", VirtualPathUtility.AppendTrailingSlash(VirtualRoot)));
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query.Add("Action", "resource");
            query.Add("version", WebConfigurationManager.AppSettings["version_num"]);
            query.Add("OBToken", OBToken);
            // The resource parameter is left empty and placed last, so the form appends the
            // resource name after "resource=".
            query.Add("resource", "");
            uriBuilder.Query = query.ToString();
            return uriBuilder.ToString();
        }

        /// <summary>
        /// Asks the service for one field's dataset values, narrowed by the filter list, the parent
        /// values and an optional search term, and writes them as JSON through DataSetResults.
        /// </summary>
        public void GetDatasetValues()
        {
            IRequest request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\GetDatasetValues");
            request.AddParameter("templateid", GetTemplateID());
            request.AddParameter("revisionNum", GetRevisionNum());
            request.AddParameter("fieldid", GetFieldID());
            request.AddParameter("datasetFilterList", GetDatasetFilterList());
            // Presence decides, not content: a posted empty SearchTerm still sends "searchterm" as
            // "", while a missing field sends no such parameter.
            if (SearchTermExists())
            {
                request.AddParameter("searchterm", GetSearchTerm());
            }

            request.AddParameter("parentvalues", GetParentValuesElementList());
            Response response = ExecuteServiceRequest(request);

            var results = new DataSetResults((ElementList)response.Parameters.AccessList("values"));

            Context.Response.ContentType = "application/json";
            Context.Response.ContentEncoding = Encoding.UTF8;
            Context.Response.Write(serializer.Serialize(results));
        }


        /// <summary>
        /// Runs system action ActionID with a single parameter named "primaryValue", and writes the
        /// "result" element, wrapped in ExpandKeysetResult, as JSON.
        /// </summary>
        public void ExpandKeyset()
        {
            var request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\ExecuteSystemAction");
            request.AddParameter("actionid", GetActionID());

            var parms = new ElementList("parms");
            var primaryValueElement = new Element("parm");
            primaryValueElement.SetProperty("name", "primaryValue");
            primaryValueElement.SetProperty("value", GetPrimaryValue());

            parms.Add(primaryValueElement);
            request.AddParameter("parms", parms);

            Response response = ExecuteServiceRequest(request);
            var result = new ExpandKeysetResult((Element)response.Parameters.AccessElement("result"));

            Context.Response.ContentType = "application/json";
            Context.Response.ContentEncoding = Encoding.UTF8;
            Context.Response.Write(serializer.Serialize(result));
        }

        /// <summary>
        /// Turns the SearchConstraints JSON into a KeyedValue element list, runs the lookup and
        /// writes one dictionary of values for each returned element.
        /// </summary>
        public void ExecuteReverseLookup()
        {
            var request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\ExecuteReverseLookup");
            request.AddParameter("templateid", GetTemplateID());
            request.AddParameter("revisionNum", GetRevisionNum());
            request.AddParameter("actionid", GetActionID());
            // An empty constraint string is still deserialized; what that yields depends on
            // ClientUtility.
            var constraintList = KeyedValue.SerializeToElementList(ClientUtility.DeserializeJson<List<KeyedValue>>(GetSearchConstraints()));
            request.AddParameter("searchconstraints", constraintList);

            Response response = ExecuteServiceRequest(request);
            var result = ReverseLookupResult.DeserializeElementList((ElementList)response.Parameters.AccessList("result"));

            Context.Response.ContentType = "application/json";
            Context.Response.ContentEncoding = Encoding.UTF8;
            // This response is serialized with ClientUtility.SerializeJson, not with the shared
            // serializer, so its JSON follows that utility's settings.
            var resultString = ClientUtility.SerializeJson<ReverseLookupResult>(result);
            Context.Response.Write(resultString);
        }

        /// <summary>
        /// Creates a new form and writes the HTML the service returns. Either branch builds its own
        /// request, and the shared template, path and context parameters are added afterwards.
        /// </summary>
        public void CreateNewForm()
        {
            var integrationId = GetIntegrationID();
            IRequest request = null;
            // A non-zero integrationid selects the validating create with integration values and
            // hash; otherwise keyword values from the session are used.
            if (integrationId != 0)
            {
                request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\ValidateAndCreateNewFormForWeb");
                request.AddParameter("integrationid", integrationId);
                var hash = string.Empty;
                var initialValues = GetInitialIntegrationValues();
                var fieldValues = new ElementList("FieldValues");
                if (initialValues != null && initialValues.Count > 0 )
                {
                    // Example: pairs ("f1","a"), ("ufprehash","h1") and ("f2","b") give FieldValue
                    // elements for f1 and f2 and a hash of "h1".
                    foreach (var value in initialValues)
                    {
                        // The ufprehash pair carries the hash sent on its own parameter and never
                        // becomes a field value; if it appears more than once, the last one wins.
                        // Without it the hash stays empty.
                        if (value.Item1.Equals(parameterHash, StringComparison.Ordinal))
                        {
                            hash = value.Item2;
                            continue;
                        }
                        var e = new Element("FieldValue");
                        e.SetProperty("fieldid", value.Item1);
                        e.SetProperty("value", value.Item2);
                        fieldValues.Add(e);
                    }
                }
                request.AddParameter("initialIntegrationValues", fieldValues);
                request.AddParameter("hash", hash);
            }
            else
            {
                request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\CreateNewFormForWeb");
                var keywords = GetInitialKeywordValues();
                // Without stored keywords, this branch sends no initialKeywordValues parameter,
                // while the integration branch always sends a field list (possibly empty) and a
                // hash.
                if (keywords != null)
                {
                    var keywordValues = new ElementList("KeywordValues");
                    foreach (var keyVal in keywords)
                    {
                        var e = new Element("KeywordValue");
                        e.SetProperty("keywordTypeID", keyVal.Key);
                        e.SetProperty("value", keyVal.Value);
                        keywordValues.Add(e);
                    }
                    request.AddParameter("initialKeywordValues", keywordValues);
                }
            }
            // Runs after the branch because both create requests need the same template, paths,
            // language, context and debug values.
            AddCreateNewFormParametersCore(request);

            Response response;

            try
            {
                response = ExecuteServiceRequest(request);
            }
            catch (ServiceException se)
            {
                // An accessibility failure is reported with a localized message; other errors
                // propagate.
                if (se.Error.ErrorCode == "FormAccessibilityException")
                {
                    throw new Exception(Meldanix.Localization.Strings.GetString("STR_RC_FORM_COULD_NOT_BE_CREATED"), se);
                }
                throw;
            }

            // Make html Response
            if (response["html"] != null)
            {
                Context.Response.ContentType = "text/html";
                Context.Response.ContentEncoding = Encoding.UTF8;

                using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(Convert.ToString(response["html"]))))
                {
                    StreamUtils.CopyStreamToStream(memoryStream, Context.Response.OutputStream);
                }
            }
        }

        /// <summary>
        /// sessionKey is added only when a "key" value was sent, so forms created without one carry
        /// no session key.
        /// </summary>
        private void AddCreateNewFormParametersCore(IRequest request)
        {
            request.AddParameter("templateid", GetTemplateID());
            request.AddParameter("resourcePath", GetStaticResourcePath());
            request.AddParameter("dynamicResourcePath", GetDynamicResourcePath());
            request.AddParameter("httpServiceRoot", GetHttpServiceRoot());
            request.AddParameter("langCode", CultureInfo.CurrentUICulture.IetfLanguageTag);
            request.AddParameter("clientFormContext", GetClientFormContext());
            if (!string.IsNullOrEmpty(PublicSessionIDKey))
            {
                request.AddParameter("sessionKey", PublicSessionIDKey);
            }
            request.AddParameter("debug", Context.IsDebuggingEnabled);
        }

        /// <summary>
        /// Asks the service to clean up the document, using the cached guid and ID or, when they
        /// are not known yet, the raw request values; DisconnectSession is its only caller and asks
        /// for an unlock.
        /// </summary>
        private void CleanupDocument(bool unlockDocument)
        {
            var request = CreateServiceRequest("ONBASE\\CLIENT", "DocumentProcess\\Cleanup");
            // The values fall back to the raw request only when they are not yet cached. A missing
            // documentId converts to 0.
            if (StringUtils.IsNullOrEmpty(_docGuid))
            {
                _docGuid = Context.Request["docGuid"];
            }
            if (_documentId == 0L)
            {
                _documentId = Convert.ToInt64(Context.Request["documentId"]);
            }

            request.AddParameter("DocGuid", _docGuid);
            request.AddParameter("DocumentId", _documentId);

            // With unlocking, the same cleanup request runs with an added unlock of _documentId,
            // which is 0 when no documentId was sent.
            if (unlockDocument)
            {
                ExecuteServiceRequestWithUnlock(request, _documentId);
            }
            else
            {
                ExecuteServiceRequest(request);
            }
        }

        /// <summary>
        /// Removes the cached privileges only when the stored entry's DocumentId equals the cached
        /// document ID, so privileges stored for another document under the same guid stay in
        /// session.
        /// </summary>
        private void ClearDocumentPrivileges()
        {
            if ((HttpContext.Current.Session["priv_" + _docGuid] != null)
               && ((DocumentPrivileges)HttpContext.Current.Session["priv_" + _docGuid]).DocumentId == _documentId)
            {
                HttpContext.Current.Session.Remove("priv_" + _docGuid);
            }
        }

        /// <summary>
        /// Loads the workflow display form for the user interface key and writes its HTML; a
        /// missing or malformed wfUserInterfaceKey throws before the request is executed.
        /// </summary>
        public void GetDisplayFormForInput()
        {
            IRequest request = CreateServiceRequest("UNITYFORMS", "Workflow\\GetDisplayFormForInput");
            request.AddParameter("resourcePath", GetStaticResourcePath());
            request.AddParameter("dynamicResourcePath", GetDynamicResourcePath());
            request.AddParameter("httpServiceRoot", GetHttpServiceRoot());
            request.AddParameter("userInterfaceKey", WFUserInterfaceKey);

            Response response = ExecuteServiceRequest(request);

            // Make html Response
            if (response["html"] != null)
            {
                Context.Response.ContentType = "text/html";
                Context.Response.ContentEncoding = Encoding.UTF8;

                using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(Convert.ToString(response["html"]))))
                {
                    StreamUtils.CopyStreamToStream(memoryStream, Context.Response.OutputStream);
                }
            }
        }

        /// <summary>
        /// Checks one value against a field's dataset, with the same parent values and filter list
        /// that GetDatasetValues uses, and writes the answer as a JSON boolean.
        /// </summary>
        private void ValidateDatasetValue()
        {
            IRequest request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\ValidateDatasetValue");
            request.AddParameter("templateid", GetTemplateID());
            request.AddParameter("revisionNum", GetRevisionNum());
            request.AddParameter("fieldid", GetFieldID());
            request.AddParameter("value", GetValue());
            request.AddParameter("parentvalues", GetParentValuesElementList());
            request.AddParameter("datasetFilterList", GetDatasetFilterList());

            Response response = ExecuteServiceRequest(request);

            // Make json Response
            bool valid = Convert.ToBoolean(response.Parameters.Values["valid"]);

            Context.Response.ContentType = "application/json";
            Context.Response.ContentEncoding = Encoding.UTF8;
            // Written as bare "true" or "false", which is valid JSON.
            Context.Response.Write(valid.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Parses the posted Value with the posted culture, calendar and pattern, and writes the
        /// NormalizeDateResult as JSON with IsValid and NormalizedValue.
        /// </summary>
        private void NormalizeDate()
        {
            // Both branches below assign a new result, so this first instance is never written.
            var results = new NormalizeDateResult();
            // Only the pattern differs: the date-time pattern when isdatetime is set, otherwise
            // the short date pattern.
            if (GetIsDateTime())
            {
                results = (NormalizationUtility.NormalizeDateTime(GetCulture(), GetCalendar(), GetDateTimePattern(), GetValue()));
            }
            else
            {
                results = (NormalizationUtility.NormalizeDate(GetCulture(), GetCalendar(), GetShortdatePattern(), GetValue()));
            }

            // Make json Response
            Context.Response.ContentType = "application/json";
            Context.Response.ContentEncoding = Encoding.UTF8;

            Context.Response.Write(serializer.Serialize(results));
        }

        /// <summary>
        /// Records a print of DocumentID with the service; the response body stays empty.
        /// </summary>
        private void LogPrint()
        {
            IRequest request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\LogPrint");
            request.AddParameter("documentID", GetDocumentID());
            ExecuteServiceRequest(request);
        }

        /// <summary>
        /// Unlike the other actions, this one catches failures: the client gets status 500 with the
        /// exception message as the body, and the exception is logged. On success the status is 200
        /// and the body is the formModificationResult text.
        /// </summary>
        private void ExecuteUnityScriptForCustomAction()
        {
            try
            {
                var request = CreateServiceRequest("CANVAS", "Core\\UnityForm\\ExecuteUnityScriptForCustomAction");
                request.AddParameter("templateID", GetTemplateID());
                request.AddParameter("revisionNum", GetRevisionNum());
                request.AddParameter("operationID", GetOperationID());
                request.AddParameter("formInstanceData", GetFormInstanceData());
                
                var response = ExecuteServiceRequest(request);

                Context.Response.ContentType = "text/html";
                Context.Response.ContentEncoding = Encoding.UTF8;

                var modifyResult = Convert.ToString(response["formModificationResult"]);

                Context.Response.StatusCode = 200;
                Context.Response.Write(modifyResult);
            }
            catch (Exception exception)
            {
                Context.Response.StatusCode = 500;
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
                Context.Response.Write(exception.Message);
            }
        }
    }
}
