using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.IO;
#region |   Namespaces   |
using Meldanix.Public;
#endregion //Using Statements

namespace Meldanix.Types
{
    public class ServiceClient
    {
        private string _sessionId;
        private IServiceClient _client;
        private long _userId;
        private string _url;
        private string _username;
        private string _password;
        private string _datasource;
        private string _obToken;
        private ClientState _clientState;
        private int _timeout;
        private ExecutePerformanceProfileArgs lastPerformanceArgs = new ExecutePerformanceProfileArgs();

        /// <summary>
        /// Event fired when profile information is available.  Provides information about
        /// round-trip time, serialization time, etc. of client calls.
        /// </summary>
        public SoapServiceClient.ExecutePerformanceProfileHandler OnExecutePerformanceProfile;
        #region |   Initialization   |

        public ServiceClient(string url, ClientState state, string OBToken = "")
        {
            _clientState = state;
            _obToken = OBToken;
            _timeout = 100 * 1000;
            Url = url;
            IsServiceAccount = false;
        }

        public ServiceClient(IServiceClient client, string OBToken = "")
        {
            _client = client;
            _obToken = OBToken;
            _timeout = 100 * 1000;
            IsServiceAccount = false;
        }

        public virtual void Connect()
        {
            Response connResponse;
            using (Request req = new Request())
            {
                req.ServiceProvider = "ONBASE\\Desktop";
                req.Name = "Desktop\\Connect";
                req.AddParameter("username", Username);
                req.AddParameter("datasource", Datasource);
                req.AddParameter("password", Password);
                if (IsServiceAccount)
                {
                    req.AddParameter("license", "servicelogin:true");
                }
                connResponse = Execute(req);
            }

            _sessionId = Convert.ToString(connResponse.Parameters.Values["sessionId"]);
            Username = Convert.ToString(connResponse.Parameters.Values["username"]);
            _userId = Convert.ToInt64(connResponse.Parameters.Values["userId"]);
        }
        public Boolean IsServiceAccount { get; set; }
        public virtual void Connect(string username, string password, string datasource)
        {
            Username = username;
            Password = password;
            Datasource = datasource;

            Connect();
        }

        public void AttachSession(string sessionId)
        {
            _sessionId = sessionId;
        }

        public virtual void Disconnect()
        {
            using (Request req = new Request())
            {
                req.ServiceProvider = "ONBASE\\Desktop";
                req.Name = "Desktop\\Disconnect";
                req.AddParameter("sessionId", _sessionId);
                Execute(req);
                _sessionId = null;
            }
        }

        public virtual String Url
        {
            get
            {
                if (_url != null)
                {
                    return _url;
                }
                else
                {
                    SoapServiceClient temp = _client as SoapServiceClient;
                    if (temp != null)
                    {
                        return temp.URL;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            protected set
            {
                var client = SoapServiceClient.GetServiceClient(value, _clientState, _obToken);
                client.Timeout = _timeout;
                _client = client;
                _url = value;
                SetupPerformanceProfiling(client, _clientState);
            }
        }

        public virtual int Timeout
        {
            get
            {
                return _timeout;
            }

            set
            {
                _timeout = value;
                SoapServiceClient temp = _client as SoapServiceClient;
                if (temp != null)
                {
                    temp.Timeout = _timeout;
                }
            }
        }

        /// <summary>
        /// Configure profiling for this session.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="clientState"></param>
        private void SetupPerformanceProfiling(SoapServiceClient client, ClientState clientState)
        {
            var state = clientState as DesktopClientState;
            if (state != null)
            {
                client.OnExecutePerformanceProfile += soapclient_OnExecutePerformanceProfile;
            }
        }

        private void soapclient_OnExecutePerformanceProfile(object sender, ExecutePerformanceProfileArgs args)
        {
            lastPerformanceArgs = args;
        }

        /// <summary>
        /// Gets the UserId for the current connection (if connected).
        /// </summary>
        public virtual long UserId { get { return _userId; } }

        /// <summary>
        /// Gets or Sets the Username to log on with. you may call the overload of Connect()
        /// which takes the username directly.
        /// </summary>
        public virtual string Username { get { return _username; } set { _username = value; } }

        /// <summary>
        /// Gets or Sets the Password to log on with. you may call the overload of Connect()
        /// which takes the password directly.
        /// </summary>
        public virtual string Password { get { return _password; } set { _password = value; } }

        /// <summary>
        /// Gets or Sets the datasource to log on with. you may call the overload of Connect()
        /// which takes the datasource directly.
        /// </summary>
        public virtual string Datasource { get { return _datasource; } set { _datasource = value; } }

        public virtual string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }

        /// <summary>
        /// Determines whether or not the session has been connected.
        /// </summary>
        public virtual bool IsConnected { get { return (_sessionId != null); } }

        /// <summary>
        /// Gets or Sets the OBToken.  This should be set by white-label apps.
        /// </summary>
        public virtual string OBToken
        {
            get { return _obToken; }
            set { _obToken = value; }
        }

        #endregion //Initialization
        #region |   FTS Support   |

        public FileTransferStream CreateFileTransferStream(System.Guid fileId)
        {
            return new FileTransferStream(this._client, this.Url, fileId.ToString());
        }

        #endregion

        #region |   Performance / Session Frameworks Support   |

        /// <summary>
        /// For internal use only.  This is used by the SerializationFlag to force the 'enhancedContext'
        /// flag to be added as early as possible in the connection.
        /// </summary>
        public virtual string Cookie
        {
            get { return ((SoapServiceClient)_client).Cookie; }
            set { ((SoapServiceClient)_client).Cookie = value; }
        }
        #endregion //Performance / Session Frameworks Support

        #region IServiceClient

        internal IServiceClient IServiceClient
        {
            get { return _client; }
        }

        #region |   Execute   |

        private ResponseList Execute(RequestList list)
        {
            return Execute(
                    list,
                    args =>
                    {
                        if (OnExecutePerformanceProfile != null)
                        {
                            OnExecutePerformanceProfile(this, args);
                        }
                    }
                );
        }

        private ResponseList Execute(RequestList list, Action<ExecutePerformanceProfileArgs> action)
        {
            ResponseList retVal = _client.Execute(list) as ResponseList;

            if (action != null)
            {
                action(lastPerformanceArgs);
            }

            return retVal;
        }

        private Response Execute(Request request)
        {
            Response retVal;
            // The list disposal will force the clean up of any messed up sessions, since we 
            // only expect one.
            using (RequestList list = new RequestList())
            {
                list.Add(request);
                retVal = Execute(list)[0] as Response;
                Validate(retVal);
            }
            return retVal;
        }

        private void Validate(IResponse r)
        {
            if (r.Error != null) { r.Validate(); }
        }

        #endregion



        private AuthenticationToken GetPrivateToken()
        {
            AuthenticationToken token = new AuthenticationToken();
            token.AddParameter("sessionID", _sessionId);
            return token;
        }


        #region IServiceClient Members

        public virtual IResponse Execute(IRequest request)
        {
            return Execute(request as Request);
        }

        public virtual IResponseList Execute(IRequestList request)
        {
            return Execute(request as RequestList);
        }

        #endregion

        #endregion

        #region IServiceClient Members

        public IAuthenticationToken GetAuthToken()
        {
            return new AuthenticationToken();
        }

        public IQueryToken GetQueryToken()
        {
            return new QueryToken();
        }

        public IArchivalToken GetArchivalToken()
        {
            return new ArchivalToken();
        }

        public IRequest GetRequest()
        {
            return new Request();
        }

        public IRequest GetRequest(string serviceProvider, string serviceMethod)
        {
            IRequest retVal = GetRequest();
            retVal.ServiceProvider = serviceProvider;
            retVal.Name = serviceMethod;
            return retVal;
        }

        public IRequest GetRequestWithAuthToken()
        {
            IRequest retVal = GetRequest();
            retVal.AuthenticationToken = GetPrivateToken();
            return retVal;
        }

        public IRequest GetRequestWithAuthToken(string serviceProvider, string serviceMethod)
        {
            IRequest retVal = GetRequest();
            retVal.AuthenticationToken = GetPrivateToken();
            retVal.ServiceProvider = serviceProvider;
            retVal.Name = serviceMethod;
            return retVal;
        }


        public IRequestList GetRequestList()
        {
            return new RequestList();
        }

        public IRequest CreateCollectionRequest(String collectionType)
        {
            return CreateCollectionRequest(collectionType, "NONE", 0);
        }

        public IRequest CreateCollectionRequest(String collectionType, String contextType, int contextId)
        {
            Request request = new Request()
            {
                AuthenticationToken = GetPrivateToken(),
                ServiceProvider = "ONBASE",
                Name = "GetCollection"
            };

            request.AddParameter("collectionType", collectionType);
            request.AddParameter("contextType", contextType);
            request.AddParameter("contextId", (long)contextId);

            return request;
        }

        public IElementList GetCollection(string collectionType)
        {
            IRequest request = CreateCollectionRequest(collectionType, "NONE", 0);
            return Execute(request).Parameters.AccessList("collection");
        }

        public IElementList GetCollection(string collectionType, string contextType, int contextId)
        {
            IRequest request = CreateCollectionRequest(collectionType, contextType, contextId);
            return Execute(request).Parameters.AccessList("collection");
        }
        #endregion

    }

    #region |   SoapServiceClient   |

    [System.Web.Services.WebServiceBindingAttribute(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
    [ToolboxItem(false)]
    public class SoapServiceClient : System.Web.Services.Protocols.SoapHttpClientProtocol, IStandardSoapServiceClient, ISoapServiceClient, IServiceClient, IDisposable, IServiceClientInternal
    {
        protected SerializationContext _serializationContext;
        //Trailing newline stripped from URL value; otherwise, see IServiceClient.URL below

        public OBTokenHeader OBToken;

        internal SoapServiceClient(ClientState state, string url)
            : this(state)
        {
            Url = url;
        }

        private object _syncObject = new object();

        internal SoapServiceClient(ClientState state)
        {
            #region |   Validation for specific server version(es)   |
            //NOTE: This code should only be here until the Core versions evaluated in this loop
            //      no longer use the obsolete security protocol.  Once the Core versions have been
            //      updated for this case, this code can be removed. 

            //In .NET 4.5+, the SecurityProtocol property will throw a NotSupportedException when a
            //request is initiated when attempting to add the SSL3 SecurityProtocol to the request.
            //Until the equivilant of the 11.1.x Core servers are no longer in production, all versions 
            //of the Core server must be accounted for.  Therefore, apply all SecurityProtocol types 
            //EXCEPT for SSL3, since we already know that one's going to cause problems.

            var protocolTypeNames = Enum.GetNames(typeof(System.Net.SecurityProtocolType));
            for (int i = 0; i < protocolTypeNames.Length; i++)
            {
                if (protocolTypeNames[i].ToUpper().Contains("TLS"))
                {
                    System.Net.ServicePointManager.SecurityProtocol |= (System.Net.SecurityProtocolType)Enum.Parse(typeof(System.Net.SecurityProtocolType), protocolTypeNames[i]);
                }
            }

            #endregion

            Url = "http://localhost/AppServer/Service.asmx";

            // This happens immediately on construction on the thread doing the construction.
            // since all new necessary implementations will be in Desktop app v8.1 and up, which
            // all run on a single-user Windows session, and all App Servers are running under SYSTEM context, we
            // should be able to safely set the identity up front.
            System.Security.Principal.WindowsIdentity.GetCurrent();
            Credentials = System.Net.CredentialCache.DefaultCredentials;
            // This line is the relevant fix for web browsing, not Appserver access: use the current system proxy
            System.Net.IWebProxy webProxy = System.Net.WebRequest.DefaultWebProxy;
            if (webProxy != null)
            {
                if (webProxy.Credentials == null)
                {
                    webProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                }
                Proxy = webProxy;
            }
            if (ClientStateRequiresCookieForLoadBalancing(state))
            {
                SetupCookieContainer();
            }

        }

        internal virtual ServiceClientType ServiceClientType { get { return ServiceClientType.Standard; } }
        protected virtual SerializationContext SerializationContext
        {
            get
            {
                if (_serializationContext == null)
                {
                    _serializationContext = getSerializationFlagsFromServer();
                }
                return _serializationContext;
            }
        }

        /// <summary>
        /// Duplicate the current client, but give you a stateless version.
        /// </summary>
        /// <returns></returns>
        public SoapServiceClient Clone()
        {
            var retVal = SoapServiceClientFactory.Create(URL, new StatelessClientState(), ServiceClientType, OB_Token);
            retVal.CookieContainer = this.CookieContainer;
            return retVal;
        }

        public static SoapServiceClient GetServiceClient(string url, ClientState state, string OBToken = "")
        {
            return SoapServiceClientCache.Instance.GetServiceClient(url, state, ServiceClientType.Standard, OBToken);
        }

        private static bool ClientStateRequiresCookieForLoadBalancing(ClientState state)
        {
            return (false == SoapServiceClientCache.IsStateless(state));
        }

        private void SetupCookieContainer()
        {
            CookieContainer = new System.Net.CookieContainer();
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Execute", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("OBToken", Direction = System.Web.Services.Protocols.SoapHeaderDirection.In)]
        public string Execute(string strXML)
        {
            object[] results = null;
            lock (_syncObject)
            {
                if (OBToken == null)
                {
                    OBToken = new OBTokenHeader();
                }
                OBToken.token = OB_Token;
                results = Invoke("Execute", new object[] {
                        strXML});
            }
            return ((string)(results[0]));
        }

        #region |   Async Support   |

        public event ExceuteCompletedEventHandler ExceuteCompleted;

        public void ExceuteAsync(string strXml)
        {
            ExceuteAsync(strXml, null);
        }

        private void ExceuteAsync(string strXml, object userState)
        {
            if ((this.ExceuteOperationCompleted == null))
            {
                this.ExceuteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExceuteOperationCompleted);
            }
            this.InvokeAsync("Execute", new object[] {
                        strXml}, this.ExceuteOperationCompleted, userState);
        }
        private System.Threading.SendOrPostCallback ExceuteOperationCompleted;

        private void OnExceuteOperationCompleted(object arg)
        {
            if ((this.ExceuteCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExceuteCompleted(this, new ExceuteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3038")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        public class ExceuteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
        {

            private object[] results;

            internal ExceuteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                    base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public string Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return ((string)(this.results[0]));
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.3038")]
        public delegate void ExceuteCompletedEventHandler(object sender, ExceuteCompletedEventArgs e);

        #endregion

        ResponseList IServiceClientInternal.Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            return ExecuteCore(requestList, action);
        }

        protected virtual ResponseList ExecuteCore(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            var perfArgs = new ExecutePerformanceProfileArgs();

            var inList = requestList;

            SetLanguageCodes(inList);

            var watch = Stopwatch.StartNew();
            var thisRequest = inList.ServiceObjectToXml(SerializationContext);
            watch.Stop();

            perfArgs.SerializeRequestTime = watch.Elapsed;

            watch = Stopwatch.StartNew();
            var thisResponse = this.Execute(thisRequest);
            watch.Stop();

            perfArgs.RoundTripTime = watch.Elapsed;
            perfArgs.XmlSize = thisResponse.Length;

            var response = new ResponseList();
            perfArgs.DeserializationStart = DateTime.Now;
            watch = Stopwatch.StartNew();
            response.ReadXml(thisResponse, this.SerializationContext);
            watch.Stop();

            perfArgs.DeserializeResponseTime = watch.Elapsed;
            perfArgs.SerializationOccurred = true;

            if (action != null)
            {
                action(perfArgs);
            }

            return response;
        }

        protected void SetLanguageCodes(RequestList inList)
        {
            if (inList != null)
            {
                if (inList.LanguageCode == null)
                {
                    inList.LanguageCode = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                }
                if (inList.LanguageCodeUI == null)
                {
                    inList.LanguageCodeUI = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
                }
            }
        }

        #region |   IServiceClient Implementation   |

        public IResponseList Execute(IRequestList requestList)
        {
            return ((IServiceClientInternal)this).Execute(requestList as RequestList,
                 args =>
                 {
                     if (OnExecutePerformanceProfile != null)
                     {
                         OnExecutePerformanceProfile(this, args);
                     }
                 }
            );
        }

        public event ExecutePerformanceProfileHandler OnExecutePerformanceProfile;

        public virtual string URL
        {
            get
            {
                return this.Url;
            }
            set
            {
                this.Url = value != null ? value.Trim() : value;
            }
        }

        public string Cookie
        {
            get
            {
                return CookieContainer.GetCookieHeader(getUriWithoutServiceAsmx(Url)).Replace("$Version", "Version").Replace("$Domain", "Domain").Replace("$Path", "Path");
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    CookieContainer.SetCookies(getUriWithoutServiceAsmx(Url), value);
                }
            }
        }

        public string DatasourceName { get; set; }

        public string OB_Token { get; set; }

        private static Uri getUriWithoutServiceAsmx(string appserverURL)
        {
            // Fragile - we expect appserverURL to point at something that has a path ending in Service.asmx
            //         e.g.             "http://localhost/AppServer/Service.asmx"
            //         change for case    "http://localhost/AppServer/Service.asmxENDPOINT/Service.asmx"
            // The point of this method is to grab the base path, e.g. "http://localhost" to use for cookies.

            if (!String.IsNullOrEmpty(appserverURL))
            {
                var fullUri = new Uri(appserverURL);
                string pathOnly = fullUri.GetLeftPart(UriPartial.Path);
                if (!String.IsNullOrEmpty(pathOnly) && pathOnly.EndsWith("Service.asmx", StringComparison.OrdinalIgnoreCase))
                {
                    return new Uri(appserverURL.Substring(0, pathOnly.Length - "Service.asmx".Length));
                }
            }

            return new Uri(appserverURL);
        }

        public System.IAsyncResult BeginExecute(
                        IRequestList requestList,
                        System.AsyncCallback callback,
                        object asyncState)
        {
            string requestXml = ((RequestList)requestList).ServiceObjectToXml(SerializationContext);
            return this.BeginInvoke("Execute", new object[] {
                        requestXml}, callback, asyncState);
        }

        public IResponseList EndExecute(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            ResponseList rlist = new ResponseList();
            rlist.ReadXml(results[0]);
            return rlist;
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Ping", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Ping()
        {
            object[] results = this.Invoke("Ping", new object[0]);
            return ((string)(results[0]));
        }


        #endregion

        #region |   IServiceClientInternal Implementation   |

        ResponseList IServiceClientInternal.Execute(RequestList requestList)
        {
            return Execute((IRequestList)requestList) as ResponseList;
        }

        bool IServiceClientInternal.IsAlwaysConnected { get { return false; } }

        #endregion

        protected SerializationContext getSerializationFlagsFromServer()
        {
            SerializationContext context = null;

            if (!_contextMap.TryGetValue(URL, out context))
            {
                lock (_contextMap)
                {
                    if (!_contextMap.TryGetValue(URL, out context))
                    {
                        string responseXml = null;
                        using (var request = new Request())
                        using (var requestList = new RequestList())
                        {
                            request.Name = "GetSerializationContext";
                            request.ServiceProvider = "Utility";
                            requestList.Add(request);

                            responseXml = Execute(requestList.ServiceObjectToXml(SerializationContext.ClientDefault));
                        }

                        int minVersion = 0;
                        long flags = 0;

                        using (ResponseList responseList = new ResponseList())
                        {
                            responseList.ReadXml(responseXml, SerializationContext.Empty);
                            minVersion = Convert.ToInt32(responseList[0].Parameters.Values["minVersion"]);
                            flags = Convert.ToInt64(responseList[0].Parameters.Values["context"]);
                        }

                        if (minVersion > 0)
                        {
                            context = new SerializationContext((SerializationFlags)(int)flags);
                        }
                        else
                        {
                            context = new SerializationContext(SerializationFlags.URLEncode);
                        }

                        _contextMap.Add(URL, context);

                        _serializationContext = context;
                    }
                }
            }

            return context;
        }

        private static readonly System.Collections.Generic.Dictionary<string, SerializationContext> _contextMap = new System.Collections.Generic.Dictionary<string, SerializationContext>();

        protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            SerializationContext.SetRequestContext(request, (_serializationContext ?? SerializationContext.ClientDefault));

            if (!String.IsNullOrEmpty(OB_Token))
            {
                request.Headers.Add("OBToken", OB_Token);
            }

            HttpHeaderUtility.PopulateForwardedHeaders(System.Web.HttpContext.Current, request);

            return request;
        }

        #region IStandardSoapServiceClient Implementation

        System.Net.CookieContainer IStandardSoapServiceClient.CookieContainer
        {
            get { return CookieContainer; }
        }

        int IStandardSoapServiceClient.Timeout
        {
            get
            {
                return Timeout;
            }
            set
            {
                Timeout = value;
            }
        }

        #endregion

        public class OBTokenHeader : System.Web.Services.Protocols.SoapHeader
        {
            public string token;
        }

        public delegate void ExecutePerformanceProfileHandler(object sender, ExecutePerformanceProfileArgs args);
    }

    #endregion
}
