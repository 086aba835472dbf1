/*
 * Streams a file identified by the "guid" query value from the application server, as a plain
 * download does, but copies it with a loop that treats zero-byte reads as possible pauses rather
 * than the end. The buffer size, retry count and wait time come from app settings, which the
 * static constructor reads once and every request then shares.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Services.Protocols;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Safe Download Handler Proxy
    /// </summary>
    public class SafeDownloadHandlerProxy : MeldanixBaseHandler
    {
        private const int DEFAULT_BUFFER_SIZE = 16384;
        private const int DEFAULT_MAX_RETRY_ATTEMPTS = 5;
        private const int DEFAULT_MILLISECONDS_TIMEOUT = 20;

        private static readonly int _bufferSize;
        private static readonly int _maxRetryAttempts;
        private static readonly int _retryWaitInMillis;

        /// <summary>
        /// Static SafeDownloadHandlerProxy
        /// </summary>
        static SafeDownloadHandlerProxy()
        {
            // Missing or non-numeric settings fall back to a 16,384-byte buffer, 5 retries and a
            // 20 ms wait.
            if (!int.TryParse(ConfigurationManager.AppSettings["networkStreamBufferSize"], out _bufferSize))
            {
                _bufferSize = DEFAULT_BUFFER_SIZE;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings["networkStreamMaxRetries"], out _maxRetryAttempts))
            {
                _maxRetryAttempts = DEFAULT_MAX_RETRY_ATTEMPTS;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings["networkStreamRetryWaitInMillis"], out _retryWaitInMillis))
            {
                _retryWaitInMillis = DEFAULT_MILLISECONDS_TIMEOUT;
            }
        }

        /// <summary>
        /// Process Handler Request
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            var client = ServiceClientFactory.GetServiceClient(true, new WebClientState(), "") as SoapServiceClient;
            var container = (client != null) ? client.CookieContainer : null;

            var guid = context.Request.QueryString["guid"];
            if (context.Request["removeOnly"] == null)
            {
                // Create a FileTransferStream
                using (var ftStream = new FileTransferStream(ServiceClientFactory.Url, container, guid))
                {
                    if (ServiceClientConfiguration.Instance.ExecutionTimeout != null)
                    {
                        ftStream.ReadWriteTimeout = (int)ServiceClientConfiguration.Instance.ExecutionTimeout;
                    }
                    // Unbuffered output lets each chunk reach the caller as soon as it is written.
                    context.Response.Buffer = false;
                    context.Response.ContentType = "application/octet-stream";

                    patientCopy(ftStream, context);
                }
            }
        }

        /// <summary>
        /// Copies between streams but tolerates temporary network glitches.
        /// </summary>
        /// <param name="stream">The source stream</param>
        /// <param name="context"></param>
        private static void patientCopy(Stream stream, HttpContext context)
        {
            int read;
            var buffer = new byte[_bufferSize];
            var retryAttempts = 0;

            do
            {
                read = stream.Read(buffer, 0, _bufferSize);

                if (read > 0)
                {
                    try
                    {
                        context.Response.OutputStream.Write(buffer, 0, read);
                        // A successful write resets the count, so only consecutive empty reads are
                        // counted.
                        retryAttempts = 0;
                    }
                    catch (Exception ex)
                    {
                        // Write failures are logged and rethrown, which ends the copy; exceptions
                        // from Read are not caught here.
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        throw;
                    }
                }
                else
                {
                    // The loop ends only after _maxRetryAttempts empty reads in a row. With the
                    // defaults, the true end of a file costs five 20 ms waits, about 100 ms,
                    // before returning.
                    retryAttempts++;
                    Thread.Sleep(_retryWaitInMillis);
                }
            } while (read > 0 || retryAttempts < _maxRetryAttempts);
        }
    }
}
