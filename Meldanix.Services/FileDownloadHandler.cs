/*
 * Serves a pooled stream, named by the guid request parameter, as an unbuffered octet-stream
 * download, or removes it from the pool when removeOnly is present. An optional seek and org pair
 * moves the stream first and reports the new position in a pos header. The request context is set
 * before any work and cleared in finally, so it never outlives the request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Services;
using System.Web;
using System.Web.Hosting;
using Meldanix.Services.Streaming;
using Meldanix.Logging;
using Meldanix.Server.Diagnostics;
using Meldanix.Runtime;

namespace Meldanix.Services
{
    public class FileDownloadHandler : IHttpHandler
    {
        private const int SeekErrorCode = -2147023667;
		/// <summary>
		/// Shared by all requests this handler type serves.
		/// </summary>
		private static ContextualTraceLogWriter logger = new ContextualTraceLogWriter("None","","",false,Microsoft.Extensions.Logging.LogLevel.Trace);
        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
		{
			try
			{
				OnBaseContext.Current = new ApplicationServerContext(context, "", "", "", 0);
				if ( IsRequestForDownload )
                {
                    Stream sourceStream = SafeGetStreamFromPool();

                    long pos = 0;
                    // With seek=100 and org=Begin the stream moves to byte 100 and pos reports
                    // 100. A missing or non-numeric seek skips the move, so copying starts at the
                    // stream's current position.
                    if(Int64.TryParse(HttpContext.Current.Request.Params["seek"], out pos))
                    {
                        SeekOrigin org;
                        // org must parse as a SeekOrigin name or number.
                        if (!Enum.TryParse<SeekOrigin>(HttpContext.Current.Request.Params["org"], out org))
                        {
                            throw new ArgumentException("Invalid Seek Origin: {0}", org.ToString());
                        }

                        logger.Write("Seeking FileTransferStream {0} bytes from {1}.", pos, org);
                        sourceStream.Seek(pos, org);

                        HttpContext.Current.Response.Headers.Add("pos", sourceStream.Position.ToString());
                    }

                    SendToOutputStream(sourceStream);
                }
                else
                {
                    StreamService.RemoveStreamedFileFromPool(Guid);
                }
            }
			finally
			{
				OnBaseContext.Clear();
			}
		}

        private void SendToOutputStream(Stream s)
        {
            try
            {
                HttpContext currentContext = HttpContext.Current;
                currentContext.Response.Buffer = false;
                currentContext.Response.ContentType = "application/octet-stream";
                s.CopyTo(currentContext.Response.OutputStream);
            } 
            catch(HttpException ex)
            {
                // An HttpException carrying SeekErrorCode is only logged as a warning and the
                // request ends normally; any other HttpException is logged and rethrown.
                if(ex.ErrorCode == SeekErrorCode)
                {
                    logger.WriteWarning(ex.Message);
                } 
                else 
                {
                    logger.WriteError(ex.Message);
                    throw ex;
                }
            }
        }

        private Stream SafeGetStreamFromPool()
        {
            Stream s = Meldanix.Services.StreamService.GetStreamFromPool(Guid, Meldanix.Services.StreamService.StreamingMode.Read);
            if(s == null)
            {
                // An unknown guid fails here before any headers or body are written.
                throw new ArgumentException(String.Format("Stream for guid {0} is missing.",Guid));
            }
            return s;
        }

        private string Guid
        {
            get { return HttpContext.Current.Request.Params["guid"]; }
        }

        private bool IsRequestForDownload
        {
            // Any removeOnly value, even an empty one, turns the request into a removal.
            get { return HttpContext.Current.Request.Params["removeOnly"] == null; }
        }
    }
}
