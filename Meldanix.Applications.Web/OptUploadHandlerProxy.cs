/*
 * Receives an uploaded document body and forwards it in 64 KB chunks to the application server. It
 * uses a FileTransferStream keyed by the "guid" request header, with an optional hex checksum
 * taken from the "checksum" header. On success the status is set to 200 if the caller is still
 * connected. A failure is logged and, for a connected caller, reported as 400 with the message in
 * an FTS_ERR header. OnBaseContext is cleared on every path.
 */
using System;
using System.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Opt Upload Handler Proxy
    /// </summary>
    [AntiForgery(IgnoreVerb.POST, "Scanning/Sweeping documents already contain a GUID to provide security")]
    public class OptUploadHandlerProxy : MeldanixBaseHandler
    {
        /// <summary>
        /// Each read from the request body takes up to 65,536 bytes.
        /// </summary>
        private const int BufferSize = 65536;
        private const string GuidKey = "guid";
        private const string MaxResponseKey = "m";
        private const string ErrorKey = "FTS_ERR";

        /// <summary>
        /// Process Handler Request
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                var client = ServiceClientFactory.GetServiceClient(true, new WebClientState(), "") as SoapServiceClient;
                var container = (client != null) ? client.CookieContainer : null;

                var request = context.Request;
                string guid = string.Empty;
                // Without a guid header nothing is forwarded, and the response keeps its default
                // status.
                if ((guid = request.Headers[GuidKey]) != null)
                {
                    TraceLogWriter.Write("Creating FTS to forward to AppServer for " + guid.ToString());

                    // Create a FileTransferStream
                    using (var ftStream = new FileTransferStream(ServiceClientFactory.Url, container, guid))
                    {

                        if (ServiceClientConfiguration.Instance.ExecutionTimeout != null)
                        {
                            ftStream.ReadWriteTimeout = (int)ServiceClientConfiguration.Instance.ExecutionTimeout;
                        }

                        int read,
                            total = 0;
                        byte[] buffer = new byte[BufferSize];

                        // The full length of the incoming body is set on the transfer stream
                        // before any data is written to it.
                        ftStream.SetLength(context.Request.InputStream.Length);

                        string checksumCode;
                        if ((checksumCode = request.Headers["checksum"]) != null)
                        {
                            // Filestream has a hex string for checksum code.  Need to convert this to bytes.
                            byte[] code = new byte[checksumCode.Length / 2];
                            // Each pair of hex digits becomes one byte, so "0aff" yields 0x0A,
                            // 0xFF. An odd-length string drops its last digit, because the loop
                            // needs two characters per step.
                            for (int i = 0; i + 1 < checksumCode.Length; i += 2)
                            {
                                code[i / 2] = Convert.ToByte(checksumCode.Substring(i, 2), 16);
                            }

                            ftStream.Checksum = code;
                        }

                        TraceLogWriter.Write("Forwarding " + guid.ToString() + " to App Server");
                        while ((read = context.Request.InputStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // The running total is used only in the trace message after the copy.
                            total += read;
                            ftStream.Write(buffer, 0, read);
                        }
                        TraceLogWriter.Write("Done forwarding " + guid.ToString() + " to App Server.  Sent " + total + " bytes");

                        // If the client is still connected, we can give the server a 200 OK status code 
                        if (context.Response.IsClientConnected)
                        {
                            TraceLogWriter.Write("Setting OK Proxy Status Code for " + guid.ToString());
                            context.Response.StatusCode = 200;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);

                // The error header and status are set only when the caller can still receive them.
                if (context.Response.IsClientConnected)
                {
                    TraceLogWriter.Write("Adding Proxy Error Message to Response Header");
                    context.Response.Headers.Add(ErrorKey, e.Message);
                    TraceLogWriter.Write("Setting Bad Request on Proxy due to exception");
                    context.Response.StatusCode = 400;
                }
            }
            finally
            {
                // This runs whether forwarding succeeded, failed or was skipped for lack of a
                // guid.
                OnBaseContext.Clear();
            }
        }
    }
}
