/*
 * Middleware that records one request: it reads the request headers and body, runs the rest of the
 * pipeline with the response body swapped for a memory buffer, and then copies the buffered bytes
 * to the real stream. The captured headers, bodies and start and end timestamps go into one
 * property dictionary. They are logged as a Trace summary with the method, URL, status and elapsed
 * milliseconds. A downstream exception is logged at Error under the same profile and rethrown,
 * while the summary is still written. Reading the request body relies on the buffering that
 * UseMeldanixRequestLogging enables first.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Logging
{
    public class RequestLogging
    {
        private readonly RequestDelegate _next;
        private readonly RequestLoggingOptions _options;
        private readonly string _wildcard = "*";
        private readonly int _bufferSize = 4096; // same buffer size for StreamReader and default HTTP context stream.
        /// <summary>
        /// Converts Stopwatch units to TimeSpan ticks, which run at 10,000,000 per second. For
        /// example, a 1,000,000 Hz Stopwatch gives a factor of 10, so a gap of 5,000 units becomes
        /// 50,000 ticks, or 5 ms.
        /// </summary>
        private readonly double _timestampToTicks = Convert.ToDouble(10000000) / Convert.ToDouble(Stopwatch.Frequency);

        public RequestLogging(RequestDelegate next, RequestLoggingOptions options)
        {
            _next = next;
            // A null options object falls back to the defaults.
            _options = options ?? new RequestLoggingOptions();
        }

        public async Task Invoke(HttpContext httpContext, ILogger<RequestLogging> logger)
        {
            if (httpContext == null)
            {
                throw new ArgumentNullException(nameof(httpContext));
            }

            Dictionary<string, object> eventProperties = new Dictionary<string, object>();

            // Extract the request details and add to event dictionary.
            await ExtractRequestProperties(httpContext, eventProperties);

            // The timestamp is taken after the request is read, so the elapsed time covers only
            // the downstream pipeline.
            var startInvokeTimestamp = Stopwatch.GetTimestamp();

            // Stays empty if the next delegate throws or the content type is not selected for
            // logging.
            var responseBody = string.Empty;
            var exceptionThrown = false;
            try
            {
                // Invoke the next middleware delegate
                responseBody = await InvokeNextWithWrappedResponseBuffer(httpContext);
            }
            catch (Exception ex)
            {
                logger.LogWithProfile(LogLevel.Error, _options.Profile, ex, "An unhandled exception occured while invoking _next middleware delegate");
                exceptionThrown = true;
                // Rethrowing keeps the original stack, and the finally block still logs the
                // summary.
                throw;
            }
            finally
            {
                var endInvokeTimestamp = Stopwatch.GetTimestamp();

                ExtractResponseProperties(httpContext, responseBody, eventProperties);
                eventProperties.Add("StartTime", startInvokeTimestamp);
                eventProperties.Add("EndTime", endInvokeTimestamp);

                // Log the time it took to process the request and response with status code.
                var elapsed = Elapsed(endInvokeTimestamp, startInvokeTimestamp);
                // Reports 500 when the downstream pipeline threw; otherwise it reports the
                // response's own status code.
                logger.LogWithExtraValues(LogLevel.Trace, _options.Profile, "Processed Request {Method} {Scheme}://{Host}{Path}{QueryString} with StatusCode {StatusCode} in {Elapsed}ms.", eventProperties, httpContext.Request.Method, httpContext.Request.Scheme, httpContext.Request.Host,
                   httpContext.Request.Path, httpContext.Request.QueryString, exceptionThrown ? 500 : httpContext.Response.StatusCode, elapsed.TotalMilliseconds);
            }
        }

        private void ExtractResponseProperties(HttpContext httpContext, string responseBody, Dictionary<string, object> properties)
        {
            if (_options.LogResponseHeaders)
            {
                properties.Add("ResponseHeaders", httpContext.Response.Headers);
            }

            if (_options.LogResponseBody)
            {
                properties.Add("ResponseBody", responseBody);
            }
        }

        private async Task ExtractRequestProperties(HttpContext httpContext, Dictionary<string, object> properties)
        {

            if (_options.LogRequestHeaders)
            {
                properties.Add("RequestHeaders", httpContext.Request.Headers);
            }

            if (_options.LogRequestBody)
            {
                // Needs a seekable body, because StreamToString rewinds it after reading.
                var requestBody = await StreamToString(httpContext.Request.Body);
                properties.Add("RequestBody", requestBody);
            }
        }

        private TimeSpan Elapsed(long endTimestamp, long startTimestamp)
        {
            // The difference is computed in Stopwatch units and then scaled. With the factor 10,
            // the timestamps 1,000 and 6,000 give 50,000 ticks, which is 5 ms.
            return new TimeSpan((long)(_timestampToTicks * (endTimestamp - startTimestamp)));
        }

        private async Task<string> StreamToString(Stream stream)
        {
            // The reader is created with leaveOpen set to true, so disposing it does not close the
            // request stream. Encoding detection is off, so the body is always decoded as UTF-8.
            using (var reader = new StreamReader(stream, Encoding.UTF8, false, _bufferSize, true))
            {
                var bodyText = await reader.ReadToEndAsync();
                stream.Position = 0; // Required so that the next middleware can still read the stream.
                return bodyText;
            }
        }

        private async Task<string> InvokeNextWithWrappedResponseBuffer(HttpContext httpContext)
        {
            var result = string.Empty;
            // Kept so it can be restored afterwards and so the buffered response can be forwarded
            // to it.
            var priorResponseBuffer = httpContext.Response.Body;
            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    httpContext.Response.Body = memStream;

                    await _next(httpContext); // Invoke the next middleware delegate

                    // The text is decoded only for a matching content type. Otherwise result stays
                    // empty, but the bytes are still copied to the client.
                    if (ShouldLogResponseBody(httpContext.Response.ContentType))
                    {
                        memStream.Position = 0;

                        using (var reader = new StreamReader(memStream, Encoding.UTF8, false, _bufferSize, true))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                    // Rewinds after the downstream writes or the logging read, so the whole buffer
                    // is copied out.
                    memStream.Position = 0;
                    await memStream.CopyToAsync(priorResponseBuffer);
                }
            }
            finally
            {
                // Restored in finally so that upstream components see the original stream even
                // when the next delegate throws, since the memory stream is already disposed by
                // then.
                httpContext.Response.Body = priorResponseBuffer;
            }

            return result;
        }

        private bool ShouldLogResponseBody(string contentType)
        {
            if (!string.IsNullOrEmpty(contentType))
            {
                foreach (var type in _options.LoggedResponseContentTypes)
                {
                    // Prefix match: "application/json; charset=utf-8" matches the entry
                    // "application/json". A "*" entry matches any content type that is not empty,
                    // and a null or empty content type never matches.
                    if (contentType.StartsWith(type) || type == _wildcard)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
