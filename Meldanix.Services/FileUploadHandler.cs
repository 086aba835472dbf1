/*
 * Appends an HTTP request body to a server-side stream named by the guid header, then may check it
 * against a client checksum. The body is read in 64 KB chunks, and each chunk goes to the stream
 * handler with its real byte count. Outcomes map to status codes: 200 on success, 417 on a
 * checksum mismatch, and 400 with the error text in an FTS_ERR header on any exception. Statuses
 * are set only while the client is still connected. This handler sets no status for a request
 * without a guid header.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Meldanix.Logging;
using Meldanix.Server.Diagnostics;
using Meldanix.Runtime;

namespace Meldanix.Services
{
    /// <summary>
    /// Handles HTTP requests from POST operations utilizing the Guid header to build up a byte array on the file system in the <see cref="Meldanix.Services.Streaming.StreamHandler"/> class.
    /// </summary>
    public class FileUploadHandler : IHttpHandler, IRequiresSessionState
    {
        private const String GuidKey = "guid";
        private const String MaxResponseKey = "m";
        private const String ErrorKey = "FTS_ERR";
        private const int BufferSize = 65536;

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                OnBaseContext.Current = new ApplicationServerContext(context, "", "", "", 0);
                String streamGuid = String.Empty;
                String checkSum = String.Empty;

                HttpRequest request = context.Request;

                if ((streamGuid = request.Headers[FileUploadHandler.GuidKey]) != null)
                {
                    var numRead = 0;
                    var bytes = new byte[BufferSize];
                    int bytesRead = 0;
                    TraceLogWriter.Write("Streaming " + streamGuid.ToString() + " to Server");
                    // Read may return fewer bytes than the buffer holds, so only numRead bytes are
                    // passed on; a 150,000-byte body could arrive as 65,536 + 65,536 + 18,928.
                    while ((numRead = request.InputStream.Read(bytes, 0, bytes.Length)) > 0)
                    {
                        bytesRead += numRead;
                        Streaming.StreamHandler.StreamToServer(streamGuid, bytes, numRead);
                    }

                    if ((checkSum = request.Headers["checksum"]) != null)
                    {
                        string crc = Streaming.StreamHandler.GetChecksum(streamGuid);
                        TraceLogWriter.Write("Comparing checksum from client with checksum computed on server.");

                        // The comparison ignores letter case; with a disconnected client a
                        // mismatch falls through to the completion log instead of returning.
                        if (!crc.Equals(checkSum, StringComparison.InvariantCultureIgnoreCase) && context.Response.IsClientConnected)
                        {
                            TraceLogWriter.Write("Bad CheckSum. Setting ExpectationFailed status on HTTP Response for " + streamGuid.ToString());
                            context.Response.StatusCode = (int)System.Net.HttpStatusCode.ExpectationFailed;
                            // Returning here skips the 200 status, leaving 417 as the response.
                            return;
                        }
                    }

                    TraceLogWriter.Write("Streaming for " + streamGuid.ToString() + " Complete.  Sent " + bytesRead.ToString() + " bytes");
                    if (context.Response.IsClientConnected)
                    {
                        TraceLogWriter.Write("Setting OK status on HTTP Response for " + streamGuid.ToString());
                        context.Response.StatusCode = 200;
                    }
                }
            }
            catch (Exception x)
            {
                ErrorViewerWriter.Write(x, null, Microsoft.Extensions.Logging.LogLevel.Error);
                if (context.Response.IsClientConnected)
                {
                    TraceLogWriter.Write("Adding Exception Message to Response Header");
                    // The exception message is sent back in the FTS_ERR header alongside the 400
                    // status.
                    context.Response.AddHeader(FileUploadHandler.ErrorKey, x.Message);
                    TraceLogWriter.Write("Setting Bad Request on Response due to exception");
                    context.Response.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                }
            }
			finally
			{
				OnBaseContext.Clear();
			}
		}
    }
}
