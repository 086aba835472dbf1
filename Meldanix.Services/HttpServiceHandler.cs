/*
 * Serves remote HTTP service calls. Each ASP.NET request, or an in-process call through the static
 * RouteRequest, gets a logging context and has its culture set from the lcid and lcidui values. It
 * is then handed to one shared HttpRequestRouter, which is built lazily under a lock together with
 * its method registry and is reused by every later request. For ASP.NET requests, nested classes
 * adapt the live HttpContext to the service abstractions: an authenticator resolves the session
 * from a sessionid parameter or a session cookie, and a context buffers the request body so values
 * can be looked up in the query string, the form, cookies or a JSON body. The logging context is
 * cleared in a finally block, so it is removed even when routing throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Server;
using Meldanix.Server.Diagnostics;
using Meldanix.Services.Attributes;
using Meldanix.Services.Common.Services.Http;

namespace Meldanix.Services
{
    /// <summary>
    /// Handles all remote http requests.
    /// </summary>
    public class HttpServiceHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// Written only inside EnsureRegistryAndRouter. A non-null value is the signal that _router
        /// is ready too, which is why it is assigned last there.
        /// </summary>
        private static HttpServiceMethodRegistry _registry = null;
        /// <summary>
        /// Guards the one-time construction of the registry and router when requests arrive at the
        /// same time.
        /// </summary>
        private static readonly object _registryLock = new object();
        /// <summary>
        /// Dispatches calls by relative URL. It is set together with _registry and is not
        /// reassigned once both exist.
        /// </summary>
        private static HttpRequestRouter _router = null;

        /// <summary>
        /// Indicates that this handler instance can be reused to service other requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                // False makes ASP.NET create a new handler instance for each request instead of
                // pooling one.
                return false;
            }
        }

        /// <summary>
        /// Process the http request as either a soap or json request, and set the culture information for
        /// the current request.
        /// </summary>
        /// <param name="context">
        /// The http context for the relevant web request.
        /// </param>
        public void ProcessRequest(HttpContext context)
        {
            // Setting OnBaseContext.Current is paired with OnBaseContext.Clear, so the logging
            // context is removed even when culture setup or routing throws.
            try
            {
                // This call sets the context of the logger for this request, allowing diagnostics about this
                // application server request to be captured accurately
                OnBaseContext.Current = new ApplicationServerContext(context, string.Empty, string.Empty, string.Empty, 0L);
                // Culture is set before routing so it is already in effect when the dispatched
                // service method runs.
                SetupCultureForRequest(context);
                RouteRequest(context);
            }
            finally
            {
                OnBaseContext.Clear();
            }
        }

        /// <summary>
        /// The HttpRequest indexer searches the query string, form, cookies and server variables,
        /// so lcid and lcidui may come from any of them.
        /// </summary>
        private void SetupCultureForRequest(HttpContext context)
        {
            string currentCulture = context.Request["lcid"];
            string currentUiCulture = context.Request["lcidui"];
            SetupCultureForRequest(currentCulture, currentUiCulture);
        }

        /// <summary>
        /// Shared by the ASP.NET path and the static in-process path. A missing lcid only writes a
        /// trace message and does not stop the request. Both values are still passed to
        /// ServiceUtility.SetCultureLCID as they are, null or empty included.
        /// </summary>
        private static void SetupCultureForRequest(string currentCulture, string currentUiCulture)
        {
            // Only lcid is checked here, so a request that lacks only lcidui writes no trace
            // message.
            if (string.IsNullOrEmpty(currentCulture))
            {
                TraceLogWriter.Write(
                    "The request made through the http pipeline did not have the necessary 'lcid' and 'lcidui' parameters. Without setting these, the application server does not know the current locale for the user making the request. Please set these on your query string or better yet, as cookies.");
            }

            ServiceUtility.SetCultureLCID(currentCulture, currentUiCulture);
        }

        /// <summary>
        /// Double-checked lazy setup. The outer null test skips the lock once setup is done, and
        /// the inner test stops a thread that waited on the lock from building a second registry
        /// and router.
        /// </summary>
        private static void EnsureRegistryAndRouter()
        {
            if (_registry == null)
            {
                lock (_registryLock)
                {
                    if (_registry == null)
                    {
                        var registry = new HttpServiceMethodRegistry();
                        _router = new HttpRequestRouter(registry, new HttpServiceDispatcher());
                        // The registry becomes visible only after _router is set. A thread whose
                        // unlocked check sees a non-null _registry then goes straight to _router,
                        // so reversing these two assignments could let it read _router before it
                        // exists.
                        _registry = registry;
                    }
                }
            }
        }

        /// <summary>
        /// Routes on the app-relative path of the executing handler, which starts with "~/".
        /// Building WebServiceContext here resolves the session and reads the whole request body
        /// before the router runs.
        /// </summary>
        private void RouteRequest(HttpContext context)
        {
            EnsureRegistryAndRouter();
            String relativeUrl = context.Request.AppRelativeCurrentExecutionFilePath;
            _router.Route(relativeUrl, new WebServiceContext(new AuthenticationContext(new HttpCoreAuthenticator(context.Request), false), context));
        }

        /// <summary>
        /// Routes a remote app request from Inproc or a named pipe.
        /// Callers <b>MUST</b> set the OnBaseContext correctly prior to
        /// calling.
        /// </summary>
        /// <param name="relativeUrl"></param>
        /// <param name="context"></param>
        /// <param name="lcid"></param>
        /// <param name="lcidui"></param>
        public static void RouteRequest(string relativeUrl, HttpServiceContext context, string lcid, string lcidui)
        {
            EnsureRegistryAndRouter();
            try
            {
                // Surrounding whitespace from in-process or pipe callers is trimmed away. A null
                // URL stays null and goes to the router unchanged.
                relativeUrl = relativeUrl?.Trim();
                // Installs a logging context with no HttpContext, because no ASP.NET request
                // exists on this path. The finally block clears it even if routing throws.
                OnBaseContext.Current = new ApplicationServerContext(null, string.Empty, string.Empty, string.Empty, 0L);

                SetupCultureForRequest(lcid, lcidui);

                // The caller supplies the HttpServiceContext here, so none of this file's body
                // buffering or session lookup takes place.
                _router.Route(relativeUrl, context);
            }
            finally
            {
                OnBaseContext.Clear();
            }
        }

        /// <summary>
        /// Source of a remoting authentication
        /// </summary>
        private class HttpCoreAuthenticator : Types.IAuthenticator
        {
            /// <summary>
            /// Request parameter that carries a session id directly. It is checked before the
            /// session cookie.
            /// </summary>
            private const string SESSIONIDPARAMNAME = "sessionid";
            private HttpRequest _request;
            /// <summary>
            /// Holds the session once a lookup returns one, and repeated Authenticate calls reuse
            /// it. While it is still null, every call tries the lookup again.
            /// </summary>
            private Session _session;

            public HttpCoreAuthenticator(HttpRequest request)
            {
                _request = request;
            }

            public object Authenticate()
            {
                return Authenticate(null);
            }

            /// <summary>
            /// A non-null sessionid parameter takes priority, and the cookie is then not consulted
            /// even if that id is empty. The extra arguments are ignored. Returns the held Session,
            /// or null when none was found.
            /// </summary>
            public object Authenticate(params object[] extra)
            {
                if (_session == null)
                {
                    if (_request.Params[SESSIONIDPARAMNAME] != null)
                    {
                        string sessionId = _request.Params[SESSIONIDPARAMNAME];
                        if (!string.IsNullOrEmpty(sessionId))
                        {
                            // Get the mapped session.
                            AppServices services = new AppServices();
                            // The result of GetSession is stored as returned, so a null result
                            // leaves the next call free to look again.
                            _session = services.GetSession(sessionId);
                        }
                    }
                    else if (_request.Params["Cookie.Session.OnBase.Meldanix"] != null)
                    {
                        // This is for JSON or HTTP requests which will be using the session cookie.
                        string cookieValue = _request.Params["Cookie.Session.OnBase.Meldanix"];
                        if (!string.IsNullOrEmpty(cookieValue))
                        {
                            AppServices services = new AppServices();
                            // The cookie value is URL-decoded before SessionCookie yields the
                            // session id and the DSN used to find the mapped session.
                            SessionCookie sessionCookie = new SessionCookie(HttpUtility.UrlDecode(cookieValue));
                            AppServices.MappedSession mappedSession = services.getMappedSession(sessionCookie.SessionId, sessionCookie.Dsn, false);
                            // Only a non-null Session is kept, so a cookie that maps to no session
                            // leaves _session null.
                            if (mappedSession.Session != null)
                            {
                                _session = mappedSession.Session;
                            }
                        }
                    }
                }
                return _session;
            }

            /// <summary>
            /// There is nothing to release, because the authenticator holds only references to the
            /// request and the session it looked up.
            /// </summary>
            public void Close()
            {
            }
        }

        /// <summary>
        /// Source of an http request's context.
        /// </summary>
        private class WebServiceContext : HttpServiceContext
        {
            private AuthenticationContext _authenticationContext;
            private HttpContext _httpContext;
            private Session _session;
            /// <summary>
            /// The whole request body as text, read once in the constructor so that Get can parse
            /// JSON without reading the input stream again.
            /// </summary>
            private string _body;
            private WebHttpRequest _webRequest;
            private WebHttpResponse _webResponse;

            public WebServiceContext(
                AuthenticationContext authenticationContext,
                HttpContext httpContext)
            {
                _authenticationContext = authenticationContext;
                // CheckSession runs during construction, so the session is resolved before routing
                // starts. ProcessingLock later reads SoaLock from this value.
                _session = _authenticationContext.CheckSession();
                _webRequest = new WebHttpRequest(httpContext.Request);
                _webResponse = new WebHttpResponse(httpContext.Response);
                _httpContext = httpContext;

                // Every request that comes through the ASP.NET path has its body read in full
                // here, whatever its content type.
                ReadBody(httpContext);
            }

            private void ReadBody(HttpContext httpContext)
            {
                var stream = httpContext.Request.InputStream;
                // Decodes the body with the request's declared content encoding. The reader is not
                // disposed, because disposing a StreamReader would also close the request's input
                // stream.
                _body = new StreamReader(stream, httpContext.Request.ContentEncoding).ReadToEnd();
                // Rewinding to 0 lets anything that later reads Request.Stream start from the
                // beginning of the body.
                stream.Position = 0;
            }

            public override AuthenticationContextBase AuthenticationContext
            {
                get
                {
                    return _authenticationContext;
                }
            }

            public override object ProcessingLock
            {
                get
                {
                    // Exposes the SoaLock of the session that was resolved when this context was
                    // constructed.
                    return _session.SoaLock;
                }
            }

            public override bool IsDebuggingEnabled
            {
                get
                {
                    return _httpContext.IsDebuggingEnabled;
                }
            }

            public override IHttpRequest Request
            {
                get
                {
                    return this._webRequest;
                }
                // Request and Response are fixed at construction, and assignments through these
                // protected setters are discarded.
                protected set
                {
                    return;
                }
            }

            public override IHttpResponse Response
            {
                get
                {
                    return this._webResponse;
                }
                protected set
                {
                    return;
                }
            }

            /// <summary>
            /// The HttpRequest indexer is tried first. The buffered body is deserialized only when
            /// that returns null and the media type before any ';' is application/json. For
            /// example, "application/json; charset=utf-8" splits to "application/json" and matches
            /// without regard to case. The body is parsed again on each such call, and a name
            /// missing from the JSON returns null.
            /// </summary>
            public override string Get(string name)
            {
                var value = _httpContext.Request[name];
                var contentType = _httpContext.Request.ContentType;
                // Any exception, including a JSON parse error, reaches the caller as a plain
                // Exception that keeps only the original message.
                try
                {
                    // Fall back to JSON deserialization as necessary
                    if (value == null && contentType != null && string.Equals(contentType.Split(';')[0].Trim(), "application/json", StringComparison.OrdinalIgnoreCase))
                    {
                        Dictionary<string, string> requestDictionary = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(_body);
                        if (requestDictionary != null && requestDictionary.ContainsKey(name))
                        {
                            value = requestDictionary[name];
                        }
                    }
                    return value;
                }
                catch (Exception ex)
                {
                    // This will capture potential null reference exceptions.
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// Returns null when no uploaded file has that form field name. Otherwise it wraps the
            /// file name and the uploaded file's input stream.
            /// </summary>
            public override IHttpPostedFile GetFile(string name)
            {
                HttpPostedFile httpPostedFile = _httpContext.Request.Files[name];
                if (httpPostedFile == null)
                {
                    return null;
                }
                return new WebHttpPostedFile(httpPostedFile.FileName, httpPostedFile.InputStream);
            }

            /// <summary>
            /// Friendly wrapper around an HttpRequest
            /// </summary>
            private class WebHttpRequest : IHttpRequest
            {
                private HttpRequest _httpRequest;

                public WebHttpRequest(HttpRequest httpRequest)
                {
                    _httpRequest = httpRequest;
                }

                public string ApplicationPath
                {
                    get
                    {
                        return _httpRequest.ApplicationPath;
                    }
                }

                public string ETag
                {
                    get
                    {
                        // Returns the If-None-Match header, the entity tag the client already
                        // holds, or null when the header is absent.
                        return _httpRequest.Headers.Get("If-None-Match");
                    }
                }

                public System.Collections.Specialized.NameValueCollection Form
                {
                    get
                    {
                        return _httpRequest.Form;
                    }
                }

                public DateTime? IfModifiedSince
                {
                    get
                    {
                        // Returns null when the header is missing or empty. Otherwise the value is
                        // parsed with the invariant culture and converted to UTC, so a value
                        // stamped GMT keeps its clock time.
                        var ifModifiedSince = _httpRequest.Headers["If-Modified-Since"];
                        if (String.IsNullOrEmpty(ifModifiedSince))
                        {
                            return null;
                        }
                        else
                        {
                            return DateTime.Parse(ifModifiedSince, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                        }
                    }
                }

                public string Method
                {
                    get
                    {
                        return _httpRequest.HttpMethod;
                    }
                }

                public Stream Stream
                {
                    get
                    {
                        // This is the same InputStream that ReadBody rewound to position 0.
                        return _httpRequest.InputStream;
                    }
                }

                public System.Collections.Specialized.NameValueCollection QueryString
                {
                    get
                    {
                        return _httpRequest.QueryString;
                    }
                }

                public Uri URL
                {
                    get
                    {
                        return _httpRequest.Url;
                    }
                }
            }

            /// <summary>
            /// Friendly wrapper around an HttpResponse.
            /// </summary>
            private class WebHttpResponse : IHttpResponse
            {
                /// <summary>
                /// Stores the last value set through EntityTag. The getter returns this field and
                /// does not read from the response.
                /// </summary>
                private string _eTag;
                private HttpResponse _httpResponse;
                /// <summary>
                /// Keeps the default DateTime until LastModifiedDate is assigned, because the
                /// getter reads only this field.
                /// </summary>
                private DateTime _lastModified;

                public WebHttpResponse(HttpResponse httpResponse)
                {
                    _httpResponse = httpResponse;
                }

                public string CacheControl
                {
                    get
                    {
                        return _httpResponse.CacheControl;
                    }
                    set
                    {
                        _httpResponse.CacheControl = value;
                    }
                }

                public string ContentType
                {
                    get
                    {
                        return _httpResponse.ContentType;
                    }
                    set
                    {
                        _httpResponse.ContentType = value;
                    }
                }

                public string ContentDisposition
                {
                    get
                    {
                        return _httpResponse.Headers.Get("Content-Disposition");
                    }
                    set
                    {
                        _httpResponse.Headers["Content-Disposition"] = value;
                    }
                }

                public string EntityTag
                {
                    get
                    {
                        return _eTag;
                    }
                    set
                    {
                        // The value is recorded locally for the getter and is also sent to the
                        // client through the response cache policy.
                        _eTag = value;
                        _httpResponse.Cache.SetETag(value);
                    }
                }

                public DateTime Expires
                {
                    get
                    {
                        return _httpResponse.ExpiresAbsolute;
                    }
                    set
                    {
                        _httpResponse.ExpiresAbsolute = value;
                    }
                }

                public DateTime LastModifiedDate
                {
                    get
                    {
                        return _lastModified;
                    }
                    set
                    {
                        // Same pattern as EntityTag: the value is kept for the getter and passed
                        // to the cache policy for the Last-Modified header.
                        _lastModified = value;
                        _httpResponse.Cache.SetLastModified(value);
                    }
                }

                public Stream OutputStream
                {
                    get
                    {
                        // OutputStream and Stream both return the same response output stream.
                        return _httpResponse.OutputStream;
                    }
                }

                public int StatusCode
                {
                    get
                    {
                        return _httpResponse.StatusCode;
                    }
                    set
                    {
                        _httpResponse.StatusCode = value;
                    }
                }

                public Stream Stream
                {
                    get
                    {
                        return _httpResponse.OutputStream;
                    }
                }

                public void AddHeader(string name, string value)
                {
                    // Goes straight to HttpResponse.AddHeader, so repeated names are added instead
                    // of replaced, unlike ContentDisposition, which sets its header by index.
                    _httpResponse.AddHeader(name, value);
                }
            }

            private class WebHttpPostedFile : IHttpPostedFile
            {
                private readonly string _fileName;
                private readonly Stream _stream;

                /// <summary>
                /// Keeps the file name and stream exactly as they were passed in from GetFile.
                /// </summary>
                public WebHttpPostedFile(string fileName, Stream stream)
                {
                    _fileName = fileName;
                    _stream = stream;
                }

                public string FileName
                {
                    get
                    {
                        return _fileName;
                    }
                }

                public Stream Stream
                {
                    get
                    {
                        return _stream;
                    }
                }
            }
        }
    }
}
