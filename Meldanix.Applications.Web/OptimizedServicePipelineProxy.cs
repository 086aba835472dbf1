/*
 * Forwards a caller's POST to OptimizedServicePipeline.ashx next to the forwarding SOAP client's
 * URL, marking it as forwarded, and relays the back-end reply. For a version 2 client whose
 * serialization flags include CompressionOff, the body is buffered and decompressed when the
 * COMPRESSION header gives a size. Each request in the list is then given a token and a session
 * id, and the list is re-serialized and optionally recompressed. Other clients' bodies are
 * streamed through unchanged. On failure, any WebException response is closed and the caller gets
 * a 500.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Services.Protocols;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// OptimizedServicePipelineProxy
    /// </summary>
    public class OptimizedServicePipelineProxy : MeldanixBaseHandler
    {
        /// <summary>
        /// This header is set to "true" on every forwarded request so the back end can tell it came
        /// through this proxy.
        /// </summary>
        const string ISFORWARDED = "Meldanix_IsForwarded";
        const string OPTIMIZED_SERVICE_PIPELINE = "OptimizedServicePipeline.ashx";
        // LZF writes at most 264 bytes for every 3 bytes it reads
        const int MAX_LZF_EXPANSION = 88;

        /// <summary>
        /// Process Handler Request
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                var client = ServiceClientFactory.GetForwardingSoapServiceClient(new WebClientState(), "");
                var destination = new Uri(client.URL);
                var url = OPTIMIZED_SERVICE_PIPELINE;
                var index = context.Request.RawUrl.IndexOf('?');
                if(index>=0)
                {
                    url += context.Request.RawUrl.Substring(index);
                }

                var request = WebRequest.Create(new Uri(destination, url)) as HttpWebRequest;

                // A buffered write stream with chunking off lets the body be sent with a
                // Content-Length.
                request.AllowWriteStreamBuffering = true;
                request.SendChunked = false;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Method = "POST";
                // The content type is always octet-stream here, whatever the caller sent.
                request.ContentType = "application/octet-stream";
                // The forwarding client's cookies travel with the request through its shared
                // container.
                request.CookieContainer = client.CookieContainer;
                request.UserAgent = context.Request.UserAgent;

                Utility.CopyHeaders(context.Request, request);
                HttpHeaderUtility.PopulateForwardedHeaders(context.Request, request);

                //indicate that this is forwarded request
                request.Headers.Set(ISFORWARDED, "true");

                // The configured value in milliseconds limits both the whole request and each
                // stream read or write.
                if (ServiceClientConfiguration.Instance.ExecutionTimeout != null)
                {
                    var timeout = ServiceClientConfiguration.Instance.ExecutionTimeout.Value;
                    request.Timeout = timeout;
                    request.ReadWriteTimeout = timeout;
                }

                var context2 = SerializationContext.GetClientSerializationContext(context.Request.Headers);

                //compression is on, must decompress incoming stream to alter session id and compress the outgoing one
                if (context2.IsClientVersion2 && (context2.Flags & ClientFlags.CompressionOff) == ClientFlags.CompressionOff)
                {
                    // The body is read fully into memory because it must be deserialized and
                    // rewritten.
                    MemoryStream inputStream = new MemoryStream();

                    StreamUtils.CopyStreamToStream(context.Request.InputStream, inputStream);

                    // An empty body skips the rewrite, and the empty buffer is still forwarded
                    // below.
                    if (inputStream.Length > 0)
                    {
                        inputStream.Seek(0, SeekOrigin.Begin);

                        DRANERELSerializerV2 webSerializer = new DRANERELSerializerV2();
                        RequestList requestList;

                        double decompressedSize = 0;

                        // A missing or unparsable COMPRESSION header means the body is treated as
                        // uncompressed.
                        if (!double.TryParse(context.Request.Headers["COMPRESSION"], out decompressedSize))
                        {
                            decompressedSize = 0;
                        }

                        Meldanix.Types.Lzf.LZF compressionAlgorithm = new Meldanix.Types.Lzf.LZF();

                        //compression was on, need to decompress the data
                        if (decompressedSize > 0)
                        {
                            byte[] inputBytes = StreamUtils.CopyStreamToByteArray(inputStream);
                            // The cap is the largest size the input can expand to: 200 compressed
                            // bytes allow at most 17,600, and a larger header is refused.
                            long maxLength = Math.Min((long)inputBytes.Length * MAX_LZF_EXPANSION, int.MaxValue);

                            if (decompressedSize > maxLength)
                            {
                                throw new InvalidDataException("COMPRESSION header exceeds the size the compressed content can expand to");
                            }

                            // A fractional header such as 0.5 would cast to 0, so the buffer
                            // starts at one byte or more.
                            int len = Math.Max(1, (int)decompressedSize);

                            byte[] outputBytes = new byte[len];

                            int decompressLength = 0;
                            // Extend the size of the output buffer until the data fits
                            while (decompressLength == 0)
                            {
                                // A result of 0 means the output did not fit, so the buffer
                                // doubles up to the cap. A 4,000-byte start tries 8,000 and then
                                // 16,000, and throws once a buffer at the cap still fails.
                                decompressLength = compressionAlgorithm.Decompress(inputBytes, inputBytes.Length, outputBytes, outputBytes.Length);
                                if (decompressLength == 0)
                                {
                                    if (outputBytes.Length >= maxLength)
                                    {
                                        throw new InvalidDataException("Compressed content could not be decompressed");
                                    }
                                    outputBytes = new byte[(int)Math.Min((long)outputBytes.Length * 2, maxLength)];
                                }
                            }

                            requestList = webSerializer.DeserializeRequestList(new MemoryStream(outputBytes));
                        }
                        else
                        {
                            requestList = webSerializer.DeserializeRequestList(inputStream);
                        }

                        foreach (Meldanix.Types.Request r in requestList)
                        {
                            // Requests without a token are given a new one, so every request in
                            // the list ends up carrying a session parameter.
                            if (r.AuthenticationToken == null)
                            {
                                r.AuthenticationToken = new AuthenticationToken();
                            }

                            // Tokens whose parameter values already contain the key "sessionID"
                            // keep what they have.
                            if(!r.AuthenticationToken.Parameters.Values.ContainsKey("sessionID"))
                            {
                                // A missing context or session, or an absent "sessionId" entry,
                                // yields an empty string.
                                var sessionId = (context != null && context.Session != null ? context.Session["sessionId"] : null) ?? string.Empty;
                                r.AuthenticationToken.AddParameter("sessionid", sessionId.ToString());
                            }
                        }

                        inputStream = new MemoryStream();

                        webSerializer.Serialize(requestList, inputStream);

                        inputStream.Seek(0, SeekOrigin.Begin);

                        if (context2.IsCompressionOn)
                        {
                            byte[] inputBytes = StreamUtils.CopyStreamToByteArray(inputStream);
                            // The buffer is one byte shorter than the data, so compression is used
                            // only when it saves space. For example, 1,000 bytes compressed to 700
                            // are sent with COMPRESSION set to 1000; otherwise the raw bytes go
                            // with COMPRESSION set to 0.
                            byte[] outputBytes = new byte[inputBytes.Length - 1];

                            int compressLength = compressionAlgorithm.Compress(inputBytes, inputBytes.Length, outputBytes, outputBytes.Length);

                            if (compressLength > 0 && compressLength < inputBytes.Length)
                            {
                                inputStream = new MemoryStream(outputBytes, 0, compressLength);
                                request.ContentLength = inputStream.Length;
                                request.Headers["COMPRESSION"] = inputBytes.Length.ToString();
                            }
                            else
                            {
                                request.ContentLength = inputStream.Length;
                                request.Headers["COMPRESSION"] = "0";
                            }
                        }
                        else
                        {
                            request.ContentLength = inputStream.Length;
                            request.Headers["COMPRESSION"] = "0";
                        }
                    }

                    using (Stream inStream = request.GetRequestStream())
                    {
                        // The stream is rewound because the steps above may leave its position at
                        // the end.
                        inputStream.Seek(0, SeekOrigin.Begin);
                        StreamUtils.CopyStreamToStream(inputStream, inStream);
                    }

                    inputStream.Close();
                }
                //compression is not on or this is web client 1, so can simply copy the request stream
                else
                {
                    // This path forwards the caller's body directly without buffering or altering
                    // it.
                    using (Stream inStream = request.GetRequestStream())
                    {
                        StreamUtils.CopyStreamToStream(context.Request.InputStream, inStream);
                    }
                }

                // Error status codes from the back end surface as a WebException and are handled
                // in the catch below.
                using (WebResponse response = request.GetResponse())
                {
                    Utility.CopyHeaders(response, context.Response);
                    context.Response.ContentType = response.ContentType;

                    using (Stream responseStream = response.GetResponseStream())
                    {
                        StreamUtils.CopyStreamToStream(responseStream, context.Response.OutputStream);
                    }
                }
            }
            catch (Exception ex)
            {
                var webException = ex as WebException;
                if (webException != null && webException.Response != null)
                {
                    // Closing the error response releases its connection before the failure is
                    // logged.
                    webException.Response.Close();
                }
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                // The caller sees status 500 with the exception message as the status description.
                context.Response.StatusCode = 500;
                context.Response.StatusDescription = ex.Message;
            }
        }
    }
}
