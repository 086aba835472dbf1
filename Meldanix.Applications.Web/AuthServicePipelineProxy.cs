/*
 * Forwards a caller's POST to the AuthService.asmx endpoint next to the forwarding SOAP client's
 * URL and relays the back-end reply. The outgoing request carries the incoming query string,
 * content type, user agent and headers, and uses the client's cookie container. For a version 2
 * client whose serialization flags include CompressionOff, the body is buffered, LZF-decompressed
 * when the COMPRESSION header gives a size, and has a session id added to each request's
 * authentication token. It is then re-serialized and optionally recompressed before sending. Any
 * other client's body is streamed through untouched, and any failure becomes a 500 response.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Auth Service Pipeline Proxy
    /// </summary>
    public class AuthServicePipelineProxy : MeldanixBaseHandler
    {
        const string AUTH_SERVICE = "AuthService.asmx";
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
                var url = AUTH_SERVICE;
                // Only the query part of the incoming URL is kept, so a raw URL with no '?'
                // forwards to the bare endpoint name.
                var index = context.Request.RawUrl.IndexOf('?');
                if (index >= 0)
                {
                    url += context.Request.RawUrl.Substring(index);
                }

                var request = WebRequest.Create(new Uri(destination, url)) as HttpWebRequest;

                // Buffering the write stream and turning chunking off lets the request go out with
                // a Content-Length instead of chunked encoding.
                request.AllowWriteStreamBuffering = true;
                request.SendChunked = false;
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Method = "POST";
                request.ContentType = context.Request.ContentType;
                // Sharing the forwarding client's cookie container sends that client's cookies to
                // the back end with this request.
                request.CookieContainer = client.CookieContainer;
                request.UserAgent = context.Request.UserAgent;

                Utility.CopyHeaders(context.Request, request);
                HttpHeaderUtility.PopulateForwardedHeaders(context.Request, request);

                // The one configured value, in milliseconds, bounds both the whole request and
                // each read or write on its streams. When it is not set, the HttpWebRequest
                // defaults stay in force.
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
                    // The whole body is held in memory because it has to be deserialized, altered
                    // and written out again.
                    MemoryStream inputStream = new MemoryStream();

                    StreamUtils.CopyStreamToStream(context.Request.InputStream, inputStream);

                    // An empty body skips the rewrite, and the empty buffer is still written to
                    // the outgoing request further down.
                    if (inputStream.Length > 0)
                    {
                        inputStream.Seek(0, SeekOrigin.Begin);

                        DRANERELSerializerV2 webSerializer = new DRANERELSerializerV2();
                        RequestList requestList;

                        double decompressedSize = 0;

                        // A missing or non-numeric header leaves the size at 0, so the body is
                        // read as uncompressed.
                        if (!double.TryParse(context.Request.Headers["COMPRESSION"], out decompressedSize))
                        {
                            decompressedSize = 0;
                        }

                        Meldanix.Types.Lzf.LZF compressionAlgorithm = new Meldanix.Types.Lzf.LZF();

                        //compression was on, need to decompress the data
                        if (decompressedSize > 0)
                        {
                            byte[] inputBytes = StreamUtils.CopyStreamToByteArray(inputStream);
                            // The cap is the most the input could expand to: 100 compressed bytes
                            // give 8,800, and a header asking for more is rejected before any
                            // buffer is allocated.
                            long maxLength = Math.Min((long)inputBytes.Length * MAX_LZF_EXPANSION, int.MaxValue);

                            if (decompressedSize > maxLength)
                            {
                                throw new InvalidDataException("COMPRESSION header exceeds the size the compressed content can expand to");
                            }

                            // Math.Max keeps the buffer at least one byte long, for example when a
                            // header of 0.5 casts to 0.
                            int len = Math.Max(1, (int)decompressedSize);

                            byte[] outputBytes = new byte[len];

                            int decompressLength = 0;
                            // Extend the size of the output buffer until the data fits
                            while (decompressLength == 0)
                            {
                                // Decompress returns 0 when the data does not fit, and the buffer
                                // then doubles up to the cap. With a cap of 8,800, a 5,000-byte
                                // guess retries at 8,800 and throws if that still fails.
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
                            // Only requests that already carry a token gain a session id, and
                            // tokens whose parameter values already contain the key "sessionID"
                            // are left as they are.
                            if (r.AuthenticationToken != null && !r.AuthenticationToken.Parameters.Values.ContainsKey("sessionID"))
                            {
                                // The id is read from the ASP.NET session entry "sessionId",
                                // falling back to an empty string when that entry is absent.
                                var sessionId = (context != null ? context.Session["sessionId"] : null) ?? string.Empty;
                                r.AuthenticationToken.AddParameter("sessionid", sessionId.ToString());
                            }
                        }

                        // A fresh stream receives the re-serialized list and replaces the buffered
                        // original.
                        inputStream = new MemoryStream();

                        webSerializer.Serialize(requestList, inputStream);

                        inputStream.Seek(0, SeekOrigin.Begin);

                        if (context2.IsCompressionOn)
                        {
                            byte[] inputBytes = StreamUtils.CopyStreamToByteArray(inputStream);
                            // The target buffer is one byte shorter than the data, so compression
                            // is kept only if it saves at least one byte. For example, 1,000
                            // serialized bytes that compress to 600 are sent as 600 bytes with
                            // COMPRESSION set to 1000; otherwise all 1,000 bytes go raw with
                            // COMPRESSION set to 0.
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

                    // The rewind is needed because every branch above can leave the stream's
                    // position at its end.
                    using (Stream inStream = request.GetRequestStream())
                    {
                        inputStream.Seek(0, SeekOrigin.Begin);
                        StreamUtils.CopyStreamToStream(inputStream, inStream);
                    }

                    inputStream.Close();
                }
                //compression is not on or this is web client 1, so can simply copy the request stream
                else
                {
                    // Here the incoming body is streamed straight to the back end without being
                    // read into memory.
                    using (Stream inStream = request.GetRequestStream())
                    {
                        StreamUtils.CopyStreamToStream(context.Request.InputStream, inStream);
                    }
                }

                // HttpWebRequest throws a WebException for error status codes, so those end in the
                // catch below instead of being relayed.
                using (WebResponse response = request.GetResponse())
                {
                    // The back-end headers and content type are copied before the body is streamed
                    // out to the caller.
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
                // The failure is logged, and the caller gets status 500 with the exception message
                // as the status description.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                context.Response.StatusCode = 500;
                context.Response.StatusDescription = ex.Message;
            }
        }
    }
}
