/*
 * Wraps a SOAP HTTP client whose single Execute operation takes and returns request and response
 * lists as XML strings. Before the first serialization, the client asks the server which
 * serialization flags to use, once per URL for the whole process. It keeps the answer in a static
 * map and copies its flags into the HTTP headers; until then, the client default flags are sent.
 * ExecuteCore is the overridable path: it fills in language codes, serializes with that context,
 * invokes Execute and parses the reply. The public Execute forwards the collected timings to
 * OnExecutePerformanceProfile. OB_Token and first-time context creation are both guarded by
 * clientSync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Net;
using System.Threading;
using Meldanix.Public;
using System.Net.Security;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Meldanix.Types
{
    /// <summary>
    /// This client just wraps our standard WCF proxy...
    /// </summary>
    class WcfSoapServiceClient : SoapHttpClient, IStandardSoapServiceClient
    {
        #region Fields

        /// <summary>
        /// Also filled by getSerializationFlagsFromServer and by the optimized subclass, which
        /// builds it by its own route.
        /// </summary>
        protected SerializationContext _serializationContext;
        #endregion

        #region Constructors

        /// <summary>
        /// The second base argument is true unless StandardSoapServiceClientCache reports the state
        /// as stateless.
        /// </summary>
        internal WcfSoapServiceClient(ClientState state, string url)
            : base(url?.Trim(), ClientStateRequiresCookieForLoadBalancing(state) )
        {
            //Scenario - This library could be used in an application is not aware of SSL/TLS2 or different schema.
            // This is only a problem starting with: .NET Framework 4.5, Windows Vista
            // Enumerate the different types of system contexts a client could be using.
            string[] names = Enum.GetNames(typeof(SecurityProtocolType));
            // Search for SecurityProtocols with TLS/SSL
            for (int i = 0; i < names.Length; i++)
            {
                // Every SecurityProtocolType name containing TLS, compared case-insensitively, is
                // OR-ed into the process-wide ServicePointManager setting. Protocols already
                // enabled stay on, and the change applies to every connection in the process, not
                // only this client.
                if (names[i].ToUpper().Contains("TLS"))
                    ServicePointManager.SecurityProtocol |= (SecurityProtocolType)Enum.Parse(typeof(SecurityProtocolType), names[i]);
            }
            // Send the client default serialization flags in the HTTP header until the
            // server's serialization context is known.
            this.HttpRequestHeaders["x-hylandtypesflags"] =
                ((int) SerializationContext.ClientDefault.Flags).ToString();
        }
        /// <summary>
        /// With no URL given, the client targets the local default address.
        /// </summary>
        internal WcfSoapServiceClient(ClientState state)
            : this(state, "http://localhost/AppServer/Service.asmx")
        {
        }

        #endregion
        internal virtual ServiceClientType ServiceClientType
        {
            get
            {
                return ServiceClientType.Standard;
            }
        }

        /// <summary>
        /// Checked again inside the lock so only one thread queries the server; the first caller
        /// pays for a synchronous round trip.
        /// </summary>
        protected virtual SerializationContext SerializationContext
        {
            get
            {
                if (_serializationContext == null)
                {
                    lock (clientSync)
                    {
                        if (_serializationContext == null)
                        {

                            _serializationContext = getSerializationFlagsFromServer();
                            this.AddSerializationContextToHttpRequestHeadersUnderLock(_serializationContext ?? Types.SerializationContext.ClientDefault);
                        }

                    }

                }
                return _serializationContext;
            }

        }

        /// <summary>
        /// Stateful clients pass true to the base constructor; stateless ones pass false.
        /// </summary>
        private static bool ClientStateRequiresCookieForLoadBalancing(ClientState state)
        {
            return !StandardSoapServiceClientCache.IsStateless(state);
        }


        #region IServiceClient Members

        /// <summary>
        /// Ported from 7.4.  We assume this is a standard wcf client, and thus always call the Execute(string) overload.
        /// </summary>
        /// <param name="requestList"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        System.IAsyncResult IServiceClient.BeginExecute(IRequestList requestList, System.AsyncCallback callback, object asyncState)
        {
            // Reading SerializationContext here may trigger the synchronous server lookup before
            // the asynchronous call starts.
            string strXml = Utility.ServiceObjectToXml((RequestList)(object)requestList, this.SerializationContext);
            return BeginInvoke("Execute", new object[] { strXml }, callback, asyncState);
        }
        /// <summary>
        /// Ported from 7.4.  
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <returns></returns>
        IResponseList IServiceClient.EndExecute(System.IAsyncResult asyncResult)
        {
            // The reply is parsed without passing this client's context, unlike ExecuteCore.
            object retVal = EndInvoke("Execute", null, asyncResult);
            ResponseList respList = new ResponseList();
            respList.ReadXml(retVal);
            return respList;
        }

        #endregion

        #region Other Methods

        protected SerializationContext getSerializationFlagsFromServer()
        {
            SerializationContext sc = null;
            // Contexts are cached per URL for the whole process. The first lookup takes a short
            // lock and is repeated inside the longer one, which avoids a second round trip.
            bool found;
            lock (_contextMap)
                found = _contextMap.TryGetValue(URL, out sc);
            if (!found)
            {
                lock (_contextMap)
                {
                    if (!_contextMap.TryGetValue(URL, out sc))
                    {
                        // The query is serialized with the client default flags, since the
                        // server's flags are not yet known, and the reply is read with the Empty
                        // context.
                        string response;
                        using (Request req = new Request())
                        {
                            using (RequestList reqList = new RequestList())
                            {
                                req.Name = "GetSerializationContext";
                                req.ServiceProvider = "Utility";
                                reqList.Add(req);
                                response = Execute(Utility.ServiceObjectToXml(reqList, SerializationContext.ClientDefault));
                            }
                        }

                        int minVersion;
                        long context;
                        using (ResponseList respList = new ResponseList())
                        {
                            respList.ReadXml(response, SerializationContext.Empty);
                            // Only the first response is read; a missing or non-numeric minVersion
                            // or context value makes Convert throw, and nothing is cached.
                            minVersion = Convert.ToInt32(respList[0].Parameters.Values["minVersion"]);
                            context = Convert.ToInt64(respList[0].Parameters.Values["context"]);
                        }
                        //We only know they are > 0, no encryption for client version 1
                        if (minVersion > 0)
                            sc = new SerializationContext((SerializationFlags)context);
                        else
                            sc = new SerializationContext(SerializationFlags.URLEncode);

                        // Keys are exact URL strings, so URLs that differ only in case get
                        // separate entries. The server call runs inside the lock on _contextMap,
                        // so every other lookup, for any URL, waits until it finishes.
                        _contextMap.Add(URL, sc);
                        _serializationContext = sc;

                    }
                }
            }
            return sc;
        }

        #endregion Other Methods

        #region IServiceClient Members

        /// <summary>
        /// Sends the request XML to the service and returns the response XML.
        /// </summary>
        /// <param name="strXML"></param>
        /// <returns></returns>
        private string Execute(string strXML)
        {
            // Synchronous SOAP call; the first result is the reply XML.
            object[] results = Invoke("Execute",
            new object[] { strXML });

            return ((string)(results[0]));
        }
        private ResponseList Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            return this.ExecuteCore(requestList, action);
        }

        /// <summary>
        /// The first read of SerializationContext may query the server, and that time is counted in
        /// SerializeRequestTime; XmlSize is the reply length in characters.
        /// </summary>
        protected virtual ResponseList ExecuteCore(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            ExecutePerformanceProfileArgs performanceArgs = new ExecutePerformanceProfileArgs();

            RequestList list = requestList;

            SetLanguageCodes(list);

            Stopwatch watch = Stopwatch.StartNew();

            string strXML = Utility.ServiceObjectToXml(list, this.SerializationContext);

            watch.Stop();

            performanceArgs.SerializeRequestTime = watch.Elapsed;

            watch = Stopwatch.StartNew();

            string strXMLOut;
            strXMLOut = Execute(strXML);

            watch.Stop();
            performanceArgs.RoundTripTime = watch.Elapsed;
            performanceArgs.XmlSize = strXMLOut.Length;


            ResponseList respList = new ResponseList();
            performanceArgs.DeserializationStart = DateTime.Now;
            watch = Stopwatch.StartNew();
            respList.ReadXml(strXMLOut, this.SerializationContext);
            watch.Stop();
            performanceArgs.DeserializeResponseTime = watch.Elapsed;
            performanceArgs.SerializationOccurred = true;

            if (action != null)
                action(performanceArgs);

            return respList;
        }



        /// <summary>
        /// Only null codes are filled, so codes set by the caller survive; the current thread's
        /// culture gives names such as "en-US".
        /// </summary>
        protected void SetLanguageCodes(RequestList inList)
        {
            if (inList == null)
                return;

            if (inList.LanguageCode == null)
                inList.LanguageCode = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            if (inList.LanguageCodeUI == null)
                inList.LanguageCodeUI = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
        }

        #endregion

        #region IStandardSoapServiceClient Members

        /// <summary>
        /// The handler is read when the call finishes, so timings reach only subscribers attached
        /// at that moment.
        /// </summary>
        public IResponseList Execute(IRequestList requestList)
        {
            return Execute(requestList as RequestList, (args) =>
            {
                if (OnExecutePerformanceProfile != null)
                {
                    OnExecutePerformanceProfile(this, args);
                }
            });
        }

        [Serializable()]
        public delegate void ExecutePerformanceProfileHandler(object sender, ExecutePerformanceProfileArgs args);

        public event ExecutePerformanceProfileHandler OnExecutePerformanceProfile;

        #endregion

        #region Properties
        public virtual string URL
        {
            get
            { return Url; }
            set
            {
                throw new NotImplementedException("We should not want to support the URL setter on the .Net Standard version, because it complexes the logic " +
                    "of SoapHttpClient and causes a second ServiceSoapClient to be created and managed.");
            }
        }

        internal string Cookie
        {
            get
            {
                if (this.CookieContainer == null)
                {
                    throw new InvalidOperationException("No CookieContainer property found on the serice client.");
                }
                return this.CookieContainer.GetCookieHeader(getUriWithoutServiceAsmx(Url)).Replace("$Version", "Version").Replace("$Domain", "Domain").Replace("$Path", "Path");
            }
            set
            {
                if (this.CookieContainer == null)
                {
                    throw new InvalidOperationException("No CookieContainer property found on the serice client.");
                }
                // A null or empty value leaves existing cookies unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    this.CookieContainer.SetCookies(getUriWithoutServiceAsmx(Url), value);
                }

            }
        }

        private string _obToken;

        /// <summary>
        /// This is ported over from 7.4.
        /// </summary>
        public string OB_Token
        {
            get
            {
                lock (clientSync)
                {
                    return _obToken;
                }
            }
            set
            {
                lock (clientSync)
                {
                    // A null or empty token is stored but adds no header, so headers from an
                    // earlier token stay in place.
                    this.AddOBTokenToMessageHeadersUnderLock(value);
                    _obToken = value;
                }
            }
        }

        #endregion
        #region Private Methods

        private static Uri getUriWithoutServiceAsmx(string appserverURL)
        {
            if (string.IsNullOrEmpty(appserverURL) == false)
            {
                string strEndPointWithoutServiceSuffix = new Uri(appserverURL).GetLeftPart(UriPartial.Path);
                if (string.IsNullOrEmpty(strEndPointWithoutServiceSuffix) == false
                    && strEndPointWithoutServiceSuffix.EndsWith("Service.asmx", StringComparison.OrdinalIgnoreCase))
                    return new Uri(appserverURL.Substring(0, strEndPointWithoutServiceSuffix.Length - "Service.asmx".Length));
            }
            return new Uri(appserverURL);
        }

        private void AddSerializationContextToHttpRequestHeadersUnderLock(SerializationContext serializationContext)
        {
            this.HttpRequestHeaders["x-hylandtypesflags"] = ((int) serializationContext.Flags).ToString();
        }


        private void AddOBTokenToMessageHeadersUnderLock(string OBToken)
        {
            if (string.IsNullOrEmpty(OBToken))
                return;

            // The token travels both as a SOAP header named OBTokenHeader and as an HTTP header;
            // both are assigned by name, so a new token replaces the old one.
            MessageHeader<OBTokenHeader> token = new MessageHeader<OBTokenHeader>(new OBTokenHeader { token = OBToken });
            MessageHeader header = token.GetUntypedHeader("OBTokenHeader", "http://tempuri.org/");
            this.RequestMessageHeaders[header.Name] = header;
            this.HttpRequestHeaders["OBToken"] = OBToken;
        }
        #endregion Private Methods
        /// <summary>
        /// Shared by every instance in the process and read or written only under a lock on itself.
        /// </summary>
        static readonly Dictionary<string, SerializationContext> _contextMap = new Dictionary<string, SerializationContext>();

        [DataContract]
        internal class OBTokenHeader
        {
            public string token;
        }

    }
}
