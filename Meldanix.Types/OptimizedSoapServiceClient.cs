/*
 * Sends a whole RequestList to the service as one binary HTTP POST and returns the decoded
 * ResponseList. ExecuteCore builds the request against a handler page resolved next to URL, adds
 * the serialization flags and token headers, and picks one of two wire formats from the
 * serialization context. Version 1 streams the serializer straight into the body; version 2
 * serializes into memory, may LZF-compress the bytes, and decompresses replies the server marks as
 * compressed. Both paths time their phases into profile arguments handed to an optional callback,
 * and each response is then given this client's context.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Services;
using Meldanix.Public;
using Meldanix.Types.Lzf;

namespace Meldanix.Types
{
    [WebServiceBinding(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
    [ToolboxItem(false)]
    public sealed class OptimizedSoapServiceClient : SoapServiceClient, IOptimizedStandardSoapServiceClient, IStandardSoapServiceClient
    {
        /// <summary>
        /// Set by the URL setter; getURIWithNewEndpoint uses it only while its text still equals
        /// URL.
        /// </summary>
        private Uri _cachedURI = null;
        /// <summary>
        /// Initial capacity of the version-2 memory stream; the stream grows past it for larger
        /// payloads.
        /// </summary>
        private const int BufferSize = 81920;
        private string _clntID;
        
        /// <summary>
        /// Handler pages that replace the last path segment of URL; the second is chosen when URL
        /// names an auth service page.
        /// </summary>
        private const string ServicePage = "OptimizedServicePipeline.ashx";
        private const string AuthServicePage = "AuthOptServicePipeline.ashx";

        /// <summary>
        /// Internal, so callers obtain instances through GetServiceClient and its shared cache.
        /// </summary>
        internal OptimizedSoapServiceClient(ClientState state)
            : base(state)
        {
            _clntID = Guid.NewGuid().ToString();
        }

        public override string URL
        {
            get
            {
                return base.URL;
            }
            set
            {
                // new Uri throws on a relative or malformed value before base.URL changes, so the
                // cache and URL do not diverge.
                _cachedURI = new Uri(value);
                base.URL = value;
            }
        }

        /// <summary>
        /// When set, ExecuteCore writes this version into the serialization context before the
        /// version check, so it decides which path runs.
        /// </summary>
        internal ClientVersion? OverrideClientVersion { get; set; }

        internal override ServiceClientType ServiceClientType
        {
            get { return ServiceClientType.Optimized; }
        }

        protected override ResponseList ExecuteCore(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            SetLanguageCodes(requestList);

            HttpWebRequest request = createBasicHttpWebRequest();
            // The override must be applied before IsClientVersion2 is read below.
            if (OverrideClientVersion != null)
            {
                this.SerializationContext.SetClientVersion(OverrideClientVersion.Value);
            }

            ResponseList returnValue;
            if (SerializationContext.IsClientVersion2)
            {
                // Only requests that carry a token are checked; the first token without a
                // sessionID switches the context to sessionless serialization and break ends the
                // scan. The switch stays on the context this client holds for later calls.
                foreach (Request request1 in requestList)
                {
                    if (request1.AuthenticationToken != null)
                    {
                        if (!request1.AuthenticationToken.Parameters.Values.ContainsKey("sessionID"))
                        {
                            this.SerializationContext.SetSerialization(SerializationTypes.Sessionless);
                            break;
                        }
                    }
                }

                // The flags are read after the sessionless switch, so the header carries it;
                // OBToken is sent only when a token is set.
                request.Headers.Add("x-hylandtypesflags", ((int)this.SerializationContext.Flags).ToString());
                if (!string.IsNullOrEmpty(OB_Token))
                {
                    request.Headers.Add("OBToken", OB_Token);
                }

                returnValue = executeVersion2(request, requestList, this.SerializationContext, action);
            }
            else
            {
                // Version 1 sends the same headers but never makes the sessionless switch.
                request.Headers.Add("x-hylandtypesflags", ((int)this.SerializationContext.Flags).ToString());
                if (!string.IsNullOrEmpty(OB_Token))
                {
                    request.Headers.Add("OBToken", OB_Token);
                }

                returnValue = executeVersion1(request, requestList, this.SerializationContext, action);
            }

            for (int i = 0; i < returnValue.Count; i++)
            {
                ((Response)returnValue[i]).SerializationContext = this.SerializationContext;
            }

            return returnValue;
        }

        /// <summary>
        /// The as-cast returns null when the cached client is of another type.
        /// </summary>
        public static OptimizedSoapServiceClient GetServiceClient(string url, ClientState state, string obToken = "")
        {
            return SoapServiceClientCache.Instance.GetServiceClient(url, state, ServiceClientType.Optimized, obToken) as OptimizedSoapServiceClient;
        }

        /// <summary>
        /// Serialize time includes opening the request stream, round-trip time runs from
        /// GetResponse until the response stream is open, and deserialize time includes parsing the
        /// profile header.
        /// </summary>
        private ResponseList executeVersion1(HttpWebRequest request, RequestList requestList, SerializationContext context, Action<ExecutePerformanceProfileArgs> action)
        {
            ExecutePerformanceProfileArgs epArgs = new ExecutePerformanceProfileArgs();
            Stopwatch stopWatch = Stopwatch.StartNew();

            OptimizedSerializer serializer = new OptimizedSerializer();
            Stream requestStream = request.GetRequestStream();
            // Signing follows the context's ValidateRequest flag and has to be set before
            // Serialize runs.
            serializer.Signed = context.ValidateRequest;
            serializer.Serialize(requestList, requestStream);

            // Closing the stream completes the body before GetResponse sends the request.
            requestStream.Close();
            stopWatch.Stop();
            epArgs.SerializeRequestTime = stopWatch.Elapsed;

            stopWatch = Stopwatch.StartNew();
            WebResponse Response = request.GetResponse();
            Stream responseStream = Response.GetResponseStream();
            stopWatch.Stop();

            epArgs.RoundTripTime = stopWatch.Elapsed;
            epArgs.DeserializationStart = DateTime.Now;

            stopWatch = Stopwatch.StartNew();
            ResponseList responseList = serializer.DeserializeResponseList(responseStream);
            responseStream.Flush();
            Response.Close();
            // The x-serviceprofile header, when present, is parsed into the profile arguments.
            if (Response.Headers["x-serviceprofile"] != null)
            {
                epArgs.ServiceProfileCollection = ServiceProfileCollection.Deserialize(Response.Headers["x-serviceprofile"]);
            }
            stopWatch.Stop();

            epArgs.DeserializeResponseTime = stopWatch.Elapsed;
            epArgs.SerializationOccurred = true;

            // The callback is optional and receives the timings only after the response is closed.
            if (action != null)
            {
                action(epArgs);
            }

            return responseList;
        }

        /// <summary>
        /// Serializes into memory first so the byte count is known for ContentLength and
        /// compression. The COMPRESSION request header holds the uncompressed size, or 0 for a raw
        /// body, and the reply's COMPRESSION header decides how it is read.
        /// </summary>
        private ResponseList executeVersion2(HttpWebRequest request, RequestList requestList, SerializationContext context, Action<ExecutePerformanceProfileArgs> action)
        {
            ResponseList returnValue = null;
            ExecutePerformanceProfileArgs epArgs = new ExecutePerformanceProfileArgs();
            using (DRANERELSerializerV2 serializer = new DRANERELSerializerV2())
            {
                LZF compressor = new LZF();

                serializer.Signed = context.ValidateRequest;
                using (MemoryStream memStream = new MemoryStream(BufferSize))
                {
                    Stopwatch stopWatch = Stopwatch.StartNew();
                    serializer.Serialize(requestList, memStream);

                    byte[] buffer = memStream.ToArray();
                    byte[] compressedBuffer = null;
                    bool didCompress = false;
                    int compressedBufferCount = 0;
                    if (context.IsCompressionOn)
                    {
                        // The output buffer is one byte shorter than the input, and a count of 0
                        // or one not below the input length is treated as no compression. Example:
                        // a 1000-byte payload gets a 999-byte buffer; a result of 600 sends 600
                        // bytes with COMPRESSION set to 1000.
                        compressedBuffer = new byte[buffer.Length - 1];
                        compressedBufferCount = compressor.Compress(buffer, buffer.Length, compressedBuffer,compressedBuffer.Length);
                        didCompress = (compressedBufferCount > 0) && (compressedBufferCount < buffer.Length);
                    }

                    // ContentLength and headers have to be set before GetRequestStream, since
                    // HttpWebRequest fixes them once the body stream is opened.
                    if (didCompress)
                    {
                        request.ContentLength = compressedBufferCount;
                        request.Headers.Add("COMPRESSION",buffer.Length.ToString());
                    }
                    else
                    {
                        request.ContentLength = buffer.Length;
                        request.Headers.Add("COMPRESSION", 0.ToString());
                    }
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        if (didCompress)
                        {
                            requestStream.Write(compressedBuffer, 0, compressedBufferCount);
                        }
                        else
                        {
                            requestStream.Write(buffer, 0, buffer.Length);

                        }
                    }
                    // Serialize time here spans serialization, compression and writing the body.
                    stopWatch.Stop();
                    epArgs.SerializeRequestTime = stopWatch.Elapsed;

                    stopWatch = Stopwatch.StartNew();
                    using (WebResponse response = request.GetResponse())
                    {
                        using (Stream responseStream = response.GetResponseStream())
                        {
                            stopWatch.Stop();
                            epArgs.RoundTripTime = stopWatch.Elapsed;

                            double decompressedSize = 0;
                            // A missing or non-numeric COMPRESSION header leaves the size at 0, so
                            // the body is read as uncompressed.
                            if (!double.TryParse(response.Headers["COMPRESSION"],out decompressedSize))
                            {
                                decompressedSize = 0;
                            }
                            epArgs.DeserializationStart = DateTime.Now;

                            stopWatch = Stopwatch.StartNew();
                            if (decompressedSize > 0)
                            {
                                BinaryReader streamReader = new BinaryReader(responseStream);
                                // A ContentLength of -1, meaning unknown, reads the stream to
                                // its end instead.
                                int byteCountResult = (int)response.ContentLength;
                                byte[] inputBuffer = byteCountResult >= 0 ? streamReader.ReadBytes(byteCountResult) : readToEnd(responseStream);

                                // The reported size, truncated to an int, is the first guess for
                                // the output buffer.
                                byte[] outputBuffer = new byte[(int)decompressedSize];
                                int initialValue = 0;
                                // A Decompress result of 0 is taken as the output not fitting, so
                                // the buffer doubles and the whole input is decompressed again.
                                // Example: reported 4096 but more is needed, so the next try uses
                                // 8192.
                                while (initialValue == 0)
                                {
                                    initialValue = compressor.Decompress(inputBuffer, inputBuffer.Length, outputBuffer,outputBuffer.Length);
                                    if (initialValue == 0)
                                    {
                                        outputBuffer = new byte[outputBuffer.Length*2];
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                using (var stream = new MemoryStream(outputBuffer))
                                {
                                    returnValue = serializer.DeserializeResponseList(stream);
                                }
                            }
                            else
                            {
                                // Uncompressed replies are deserialized straight from the network
                                // stream.
                                returnValue = serializer.DeserializeResponseList(responseStream);
                            }

                            stopWatch.Stop();
                            epArgs.DeserializeResponseTime = stopWatch.Elapsed;
                            epArgs.SerializationOccurred = true;

                            if (response.Headers["x-serviceprofile"] != null)
                            {
                                epArgs.ServiceProfileCollection =
                                    ServiceProfileCollection.Deserialize(response.Headers["x-serviceprofile"]);
                            }
                        }
                    }
                }
            }
            // The callback runs after the response and its streams are disposed.
            if (action != null)
            {
                action(epArgs);
            }

            return returnValue;
        }

        /// <summary>
        /// Created on first read from Url, the cookie container and the token, then kept in
        /// _serializationContext, so changes made in ExecuteCore persist on later calls.
        /// </summary>
        protected override SerializationContext SerializationContext
        {
            get
            {
                if (_serializationContext == null)
                {
                    _serializationContext = SerializationContext.GetContext(this.Url, this.CookieContainer, OB_Token);
                }

                return _serializationContext;
            }
        }

        /// <summary>
        /// Buffers the write stream and turns chunking off so the body goes with a fixed
        /// Content-Length. It uses the process default credentials and this client's cookies and
        /// timeout. Forwarded details come from the current ASP.NET request: a null
        /// HttpContext.Current adds nothing, and an exception there is logged, not thrown.
        /// </summary>
        private HttpWebRequest createBasicHttpWebRequest()
        {
            HttpWebRequest request = WebRequest.Create(getURIWithNewEndpoint()) as HttpWebRequest;
            request.AllowWriteStreamBuffering = true;
            request.SendChunked = false;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Method = "POST";
            request.ContentType = "application/octet-stream";
            request.CookieContainer = this.CookieContainer;
            request.Timeout = this.Timeout;
            HttpHeaderUtility.PopulateForwardedHeaders(HttpContext.Current, request);
            return request;
        }

        /// <summary>
        /// Relative resolution replaces the last path segment of URL with the handler page.
        /// Example: /app/Service.asmx?x=1 becomes /app/OptimizedServicePipeline.ashx?x=1 on the
        /// cached path, which re-appends the query; the fallback path drops it.
        /// </summary>
        private Uri getURIWithNewEndpoint()
        {
            var currentPage = ServicePage;
            // The match is case-insensitive, and either the auth service page or the auth handler
            // page selects the auth handler.
            if (URL.IndexOf("AuthService.asmx", StringComparison.OrdinalIgnoreCase) >= 0 ||
                URL.IndexOf(AuthServicePage, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                currentPage = AuthServicePage;
            }

            // The cache is used only when its text equals URL exactly; otherwise URL is parsed
            // again.
            if (_cachedURI != null && String.Equals(_cachedURI.ToString(), URL, StringComparison.Ordinal))
            {
                return new Uri(_cachedURI, currentPage + _cachedURI.Query);
            }
            return new Uri(new Uri(URL), currentPage);
        }

        /// <summary>
        /// Used when the response length is unknown; copies the rest of the stream into one array.
        /// </summary>
        private static byte[] readToEnd(Stream stream)
        {
            using (MemoryStream result = new MemoryStream())
            {
                stream.CopyTo(result);
                return result.ToArray();
            }
        }

        #region IServiceClient explicit implementation
        /// <summary>
        /// The explicit interface members forward to this client's own CookieContainer and Timeout.
        /// </summary>
        CookieContainer IStandardSoapServiceClient.CookieContainer
        {
            get { return this.CookieContainer; }
        }
        int IStandardSoapServiceClient.Timeout
        {
            get { return this.Timeout; }
            set { this.Timeout = value; }
        }
        #endregion
    }
}
