/*
 * Sends request lists to the application server as a binary body over a plain HTTP POST, instead
 * of through the base client's SOAP Execute call. ExecuteCore fills in missing language codes and
 * builds a POST aimed at a rewritten pipeline endpoint. It applies any OverrideClientVersion to
 * the shared serialization context, adds the flags and OBToken headers, and hands off to
 * executeVersion1 or executeVersion2 depending on the context's client version. Version 2 can
 * compress both directions, and both paths time each phase and report it through the optional
 * callback. Each returned Response is then stamped with this client's serialization context.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Meldanix.Public;
using Meldanix.Types.Lzf;

namespace Meldanix.Types
{
    /// <summary>
    /// Service client that sends requests through the optimized binary pipeline instead of the SOAP XML endpoint.
    /// </summary>
    class WcfOptimizedSoapServiceClient : WcfSoapServiceClient, IOptimizedStandardSoapServiceClient
    {
        /// <summary>
        /// The client version we will send to the server in the ClientVersion header.
        /// If this is null, we let the serializer automatically determine the version for the server to receive.
        /// </summary>
        internal ClientVersion? OverrideClientVersion { get; set; }

        /// <summary>
        /// Holds the URL given to the constructor, query string included; getURIWithNewEndpoint
        /// reuses it only while URL still matches its string form exactly, so the query can be
        /// carried over to the pipeline page.
        /// </summary>
        private Uri _cachedURI;
        /// <summary>
        /// Starting capacity of the memory stream that receives the version 2 request; a larger
        /// request simply grows the stream.
        /// </summary>
        private const int BufferSize = 81920; // 80k
        private string _clntID;
        /// <summary>
        /// These page names replace the last path segment of URL; the Auth page is used when URL
        /// already points at an authenticating page.
        /// </summary>
        private const string ServicePage = "OptimizedServicePipeline.ashx";
        private const string AuthServicePage = "AuthOptServicePipeline.ashx";

        /// <summary>
        /// A null or malformed url makes the Uri constructor throw here, after the base constructor
        /// has already run.
        /// </summary>
        internal WcfOptimizedSoapServiceClient(ClientState state, string url)
            : base(state, url)
        {
            this._clntID = Guid.NewGuid().ToString();
            _cachedURI = new Uri(url);
        }

        /// <summary>
        /// Only the getter is overridden, so assigning URL still reaches the base setter, which
        /// throws.
        /// </summary>
        public override string URL
        {
            get { return base.URL; }
        }

        internal override ServiceClientType ServiceClientType
        {
            get
            {
                return ServiceClientType.Optimized;
            }
        }

        /// <summary>
        /// Headers are all added before either execute method opens the request stream, because
        /// HttpWebRequest rejects header changes after that point.
        /// </summary>
        protected override ResponseList ExecuteCore(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            this.SetLanguageCodes(requestList);
            var wcfPipeline = this.createBasicHttpWebRequest();

            ResponseList response;
            // The override is written into the shared context, so it also affects later calls on
            // this client and decides which branch below runs.
            if (OverrideClientVersion.HasValue)
            {
                this.SerializationContext.SetClientVersion(OverrideClientVersion.Value);
            }
            // The first request whose authentication token lacks a sessionID parameter switches
            // the whole context to sessionless serialization and ends the scan; requests without a
            // token are skipped. The switch comes before the flags header is written, so the
            // header carries it.
            if (this.SerializationContext.IsClientVersion2)
            {
                foreach (Request innerRequest in requestList)
                {
                    if (innerRequest.AuthenticationToken != null)
                    {
                        if (innerRequest.AuthenticationToken.Parameters.Values.ContainsKey("sessionID") == false)
                        {
                            this.SerializationContext.SetSerialization(SerializationTypes.Sessionless);
                            break;
                        }
                    }
                }
                wcfPipeline.Headers.Add("x-hylandtypesflags", ((int) this.SerializationContext.Flags).ToString());
                if (string.IsNullOrEmpty(OB_Token) == false)
                {
                    wcfPipeline.Headers.Add("OBToken", OB_Token);
                }
                response = this.executeVersion2(wcfPipeline, requestList, this.SerializationContext, action);
            }
            else
            {
                // Same headers as the version 2 branch; only the serializer and transport framing
                // differ.
                wcfPipeline.Headers.Add("x-hylandtypesflags", ((int) this.SerializationContext.Flags).ToString());
                if (string.IsNullOrEmpty(OB_Token) == false)
                {
                    wcfPipeline.Headers.Add("OBToken", OB_Token);
                }
                response = this.executeVersion1(wcfPipeline, requestList, this.SerializationContext, action);
            }

            // Each response gets the context used for this call, so later reads of its contents
            // use the same flags.
            for (int i = 0; i < response.Count; i++)
            {
                ((Response)response[i]).SerializationContext = this.SerializationContext;
            }
            return response;
        }
        /// <summary>
        /// Unlike the base, this never asks the server: it builds the context once from Url, the
        /// cookie container and OB_Token via GetContext, without taking clientSync, and reuses it
        /// for the life of the instance.
        /// </summary>
        protected override SerializationContext SerializationContext
        {
            get
            {
                if(_serializationContext == null)
                {
                    _serializationContext = Types.SerializationContext.GetContext(this.Url, this.CookieContainer, this.OB_Token);
                }

                return _serializationContext;
            }
        }
        #region Private Methods
        #region WebRequest Methods
        /// <summary>
        /// A new request is built on every call because an HttpWebRequest can be sent only once.
        /// </summary>
        private HttpWebRequest createBasicHttpWebRequest()
        {
            HttpWebRequest pipeline =
                WebRequest.Create(this.getURIWithNewEndpoint()) as HttpWebRequest;
            // buffer the request body before it is sent
            pipeline.AllowWriteStreamBuffering = true;

            // prevent content length from being -1 and needing chunking
            pipeline.SendChunked = false;

            // use the default credentials of the current user
            pipeline.Credentials = CredentialCache.DefaultCredentials;

            // http request method must be POST
            pipeline.Method = "POST";

            // the body is sent as binary data
            pipeline.ContentType = "application/octet-stream";

            // Sharing the client's cookie container sends cookies set by earlier responses and
            // keeps any new ones for later calls.
            pipeline.CookieContainer = this.CookieContainer;

            pipeline.Timeout = Timeout;
            return pipeline;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// The serializer writes straight into the request stream, so SerializeRequestTime includes
        /// writing to the network. The stream is closed before GetResponse so the buffered body is
        /// complete. An exception at any step propagates and the callback is not invoked.
        /// </summary>
        private ResponseList executeVersion1(HttpWebRequest request, RequestList requestList, SerializationContext context, Action<ExecutePerformanceProfileArgs> action)
        {
            ExecutePerformanceProfileArgs performanceArgs = new ExecutePerformanceProfileArgs();

            Stopwatch time = Stopwatch.StartNew();
            OptimizedSerializer serializer = new OptimizedSerializer();
            Stream outputstream = request.GetRequestStream();
            serializer.Signed = context.ValidateRequest;

            serializer.Serialize(requestList, outputstream);

            outputstream.Close();
            time.Stop();
            performanceArgs.SerializeRequestTime = time.Elapsed;

            time = Stopwatch.StartNew();
            System.Net.WebResponse response = request.GetResponse();
            Stream inputstream = response.GetResponseStream();
            time.Stop();
            performanceArgs.RoundTripTime = time.Elapsed;

            performanceArgs.DeserializationStart = DateTime.Now;
            time = Stopwatch.StartNew();

            ResponseList resp = serializer.DeserializeResponseList(inputstream);

            inputstream.Flush();
            response.Close();

            // Response headers remain readable after Close, so the optional service profile is
            // parsed last.
            if (response.Headers["x-serviceprofile"] != null)
            {
                performanceArgs.ServiceProfileCollection = ServiceProfileCollection.Deserialize(response.Headers["x-serviceprofile"]);
            }

            time.Stop();
            performanceArgs.DeserializeResponseTime = time.Elapsed;
            performanceArgs.SerializationOccurred = true;

            if (action != null)
                action(performanceArgs);

            return resp;
        }

        /// <summary>
        /// Serializes into memory first so the body length is known and the body can be compressed
        /// before sending. The server's COMPRESSION response header gives the uncompressed size; if
        /// it is missing, non-numeric or zero, the response stream is deserialized directly.
        /// </summary>
        private ResponseList executeVersion2(HttpWebRequest request, RequestList requestList, SerializationContext context, Action<ExecutePerformanceProfileArgs> action)
        {
            ResponseList retVal = null; //for c6.3 back compatibility, we return null instead of an empty response list in some cases.
            ExecutePerformanceProfileArgs performanceArgs = new ExecutePerformanceProfileArgs();
            using (DRANERELSerializerV2 serializer = new DRANERELSerializerV2())
            {
                LZF lzf = new LZF();
                serializer.Signed = context.ValidateRequest;

                // serialize the data into a memory buffer
                using (MemoryStream ms = new MemoryStream(BufferSize))
                {
                    Stopwatch time = Stopwatch.StartNew();
                    serializer.Serialize(requestList, ms);
                    byte[] data = ms.ToArray();

                    byte[] destination = null;
                    bool compressed = false;
                    int resultlen = 0;
                    if (context.IsCompressionOn)
                    {
                        // The target is one byte shorter than the input, and a result counts as
                        // compressed only if it is positive and below data.Length. For example,
                        // 10,000 serialized bytes packed to 4,000 are sent compressed; a zero or
                        // 10,000-byte result sends the raw data.
                        destination = new byte[data.Length - 1];
                        resultlen = lzf.Compress(data, data.Length, destination, destination.Length);
                        compressed = (resultlen > 0 && resultlen < data.Length);
                    }

                    // start the request and stream to the server
                    if (compressed)
                    {
                        // The header tells the server the original length, 10,000 in the example,
                        // while ContentLength is 4,000; "0" marks an uncompressed body.
                        request.ContentLength = resultlen;
                        request.Headers.Add("COMPRESSION", data.Length.ToString());
                    }
                    else
                    {
                        request.ContentLength = data.Length;
                        request.Headers.Add("COMPRESSION", "0");
                    }
                    using (Stream os = request.GetRequestStream())
                    {
                        if (compressed)
                            os.Write(destination, 0, resultlen);
                        else
                            os.Write(data, 0, data.Length);
                    }
                    time.Stop();
                    performanceArgs.SerializeRequestTime = time.Elapsed;

                    // read the response
                    time = Stopwatch.StartNew();
                    using (WebResponse r = request.GetResponse())
                    {
                        using (Stream s = r.GetResponseStream())
                        { 
                            time.Stop();
                            performanceArgs.RoundTripTime = time.Elapsed;
                            // deserialize the collection
                            double toLen = 0.0;

                            // A missing header makes TryParse fail, so toLen falls back to 0 and
                            // the uncompressed path is used.
                            if (!double.TryParse(r.Headers["COMPRESSION"], out toLen))
                            {
                                toLen = 0;
                            }
                            performanceArgs.DeserializationStart = DateTime.Now;
                            time = Stopwatch.StartNew();
                            if (toLen > 0)
                            {
                                // The compressed body is read in full, ContentLength bytes, before
                                // decompression.
                                int resplen = (int)r.ContentLength;
                                BinaryReader br = new BinaryReader(s);
                                byte[] resp = br.ReadBytes(resplen);
                                byte[] outdata = new byte[(int)toLen];
                                int o = 0;
                                // A zero result is treated as an output buffer that is too small,
                                // so the buffer doubles and decompression is retried; a header of
                                // 8,000 tries 8,000 bytes, then 16,000.
                                while (o == 0)
                                {
                                    o = lzf.Decompress(resp, resp.Length, outdata, outdata.Length);
                                    if (o == 0)
                                        outdata = new byte[outdata.Length * 2];
                                }

                                using (MemoryStream mss = new MemoryStream(outdata))
                                {
                                    retVal = serializer.DeserializeResponseList(mss);
                                }
                            }
                            else
                            {
                                retVal = serializer.DeserializeResponseList(s);
                            }

                            time.Stop();
                            performanceArgs.DeserializeResponseTime = time.Elapsed;
                            performanceArgs.SerializationOccurred = true;
                            if (r.Headers["x-serviceprofile"] != null)
                            {
                                performanceArgs.ServiceProfileCollection = ServiceProfileCollection.Deserialize(r.Headers["x-serviceprofile"]);
                            }
                        }
                    }
                }
            }
            // The callback runs only after the serializer, streams and response are disposed, and
            // only if every step succeeded.
            if (action != null)
                action(performanceArgs);

            return retVal;
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// To avoid the client from caching an Optimized Response.
        /// We change the request endpoit to: OptimizedServicePipeline.ashx
        /// eg Optimized endpoint: http://localhost/AppServer/Service.asmx becomes:
        /// http://localhost/AppServer/OptimizedServicePipeline.ashx
        /// 
        /// </summary>
        /// <returns></returns>
        private Uri getURIWithNewEndpoint()
        {
            string strEndPoint = ServicePage;
            if (this.URL.IndexOf("AuthService.asmx", StringComparison.OrdinalIgnoreCase) >= 0 || this.URL.IndexOf(AuthServicePage, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                strEndPoint = AuthServicePage;
            }

            if (_cachedURI != null
                && string.Equals(_cachedURI.ToString(), this.URL, StringComparison.Ordinal))
            {
                return new Uri(_cachedURI, strEndPoint + _cachedURI.Query);
            }
            else
            {
                return new Uri(new Uri(this.URL), strEndPoint);
            }
        }
        #endregion
       
        #endregion

    }
}
