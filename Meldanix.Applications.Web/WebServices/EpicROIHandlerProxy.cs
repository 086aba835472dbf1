using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;

using Meldanix.Logging;

using FormattableString = System.FormattableString;

namespace Meldanix.Applications.Web.WebServices
{
    /// <summary>
    /// Passes web requests through to the EpicROIHandler on the app server.
    /// </summary>
    public sealed class EpicROIHandlerProxy : HttpTaskAsyncHandler
    {
        private static readonly ContextualTraceLogWriter _traceWriter = new ContextualTraceLogWriter("None", "Epic ROI Proxy", "", false, Microsoft.Extensions.Logging.LogLevel.Trace);

        /// <inheritdoc />
        public override async Task ProcessRequestAsync(HttpContext context)
        {
            try
            {
                // Only GET is forwarded. Other verbs get 405, and TrySkipIisCustomErrors keeps IIS
                // from replacing that response.
                Types.Guard.VerifyArgumentNotNull(context, "context");

                string httpVerb = context.Request?.RequestType;
                if (!"GET".Equals(httpVerb, StringComparison.OrdinalIgnoreCase))
                {
                    _traceWriter.WriteError(FormattableString.Invariant($"Verb '{ httpVerb }' is not allowed for this handler."));

                    context.Response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                    context.Response.TrySkipIisCustomErrors = true;

                    return;
                }

                _traceWriter.WriteDebug("Begin processing proxy request...");

                await processHandlerRequestCore(context);

                _traceWriter.WriteDebug("Proxy request processing complete.");
            }
            catch (Exception exception)
            {
                // Anything that is not already an HttpException becomes a 500. The 502 thrown by
                // getResponse keeps its code.
                HttpException httpException = exception as HttpException ?? new HttpException(500, null, exception);

                processHttpException(context, httpException);
            }
        }

        public override bool IsReusable => false;

        private static async Task processHandlerRequestCore(HttpContext context)
        {
            HttpRequest sourceRequest = context.Request;
            Uri proxyRequestUri = buildAppServerUri(sourceRequest);

            _traceWriter.WriteDebug(FormattableString.Invariant($"Request will be proxied to '{ proxyRequestUri }'."));

            HttpWebRequest proxyRequest = WebRequest.Create(proxyRequestUri) as HttpWebRequest;
            proxyRequest.AllowWriteStreamBuffering = true;
            proxyRequest.SendChunked = false;
            proxyRequest.Method = sourceRequest.HttpMethod;
            proxyRequest.ContentType = sourceRequest.ContentType;
            proxyRequest.UserAgent = sourceRequest.UserAgent;

            // Uses the forwarding client's cookies, so the app server sees the same session as
            // this client's service calls.
            Types.SoapServiceClient soapServiceClient = Services.Client.ServiceClientFactory.GetForwardingSoapServiceClient(new WebClientState(),"");

            Types.Guard.VerifyArgumentNotNull(soapServiceClient, "soapServiceClient");

            proxyRequest.CookieContainer = soapServiceClient.CookieContainer;

            setUpRequestHeaders(sourceRequest, proxyRequest);

            // The timeout applies only when ExecutionTimeout is configured; otherwise the
            // HttpWebRequest defaults stay in place.
            if (Services.Client.ServiceClientConfiguration.Instance.ExecutionTimeout.HasValue)
            {
                int timeout = Services.Client.ServiceClientConfiguration.Instance.ExecutionTimeout.Value;
                _traceWriter.WriteDebug(FormattableString.Invariant($"ExecutionTimeout configured. Timeout is '{ timeout }' ms. ReadWriteTimeout is '{ timeout } ms.'"));

                proxyRequest.Timeout = timeout;
                proxyRequest.ReadWriteTimeout = timeout;
            }

            using (HttpWebResponse proxyResponse = await getResponse(proxyRequest))
            {
                HttpResponse sourceResponse = context.Response;
                Utilities.Utility.CopyHeaders(proxyResponse, sourceResponse);

                _traceWriter.WriteInfo(FormattableString.Invariant($"Content type is '{ proxyResponse.ContentType }'"));
                sourceResponse.ContentType = proxyResponse.ContentType;

                _traceWriter.WriteInfo(FormattableString.Invariant($"Status code is '{ proxyResponse.StatusCode }'"));
                sourceResponse.StatusCode = (int)proxyResponse.StatusCode;

                // Only a 200 body is streamed, unbuffered, so large content such as rendered
                // images is not held in memory. Other statuses pass on their headers and code with
                // no body.
                if (proxyResponse.StatusCode == HttpStatusCode.OK)
                {
                    sourceResponse.Buffer = false;
                    _traceWriter.WriteDebug(FormattableString.Invariant($"Proxy response was '{ proxyResponse.StatusCode }'. Writing content to source response."));

                    using (Stream sourceResponseStream = sourceResponse.OutputStream)
                    using (Stream proxyResponseStream = proxyResponse.GetResponseStream())
                    {
                        await proxyResponseStream.CopyToAsync(sourceResponseStream);
                    }

                    _traceWriter.WriteDebug(FormattableString.Invariant($"Completed writing content to source response."));
                }
            }
        }

        private static void setUpRequestHeaders(HttpRequest sourceRequest, HttpWebRequest destinationRequest)
        {
            Utilities.Utility.CopyHeaders(sourceRequest, destinationRequest);

            // if the authorization header was not set by the copy operation
            // set it here manually to ensure we are forwarding over the
            // authorization header
            if (string.IsNullOrWhiteSpace(destinationRequest.Headers[HttpRequestHeader.Authorization]))
            {
                destinationRequest.Headers.Add(HttpRequestHeader.Authorization, sourceRequest.Headers["Authorization"]);
            }

            Types.HttpHeaderUtility.PopulateForwardedHeaders(sourceRequest, destinationRequest);
            // Marks the request as already forwarded for the app server.
            destinationRequest.Headers.Set("Meldanix_IsForwarded", "true");
        }

        private static Uri buildAppServerUri(HttpRequest request)
        {
            Uri baseAppServerUri = new Uri(Services.Client.ServiceClientFactory.Url);
            Uri sourceRequestUri = new Uri(request.Url.AbsoluteUri);

            // Only the query string is carried over, still escaped, onto EpicROIHandler.ashx. It
            // resolves against the service URL, so a base URL without a trailing slash loses its
            // last path segment.
            string proxyUri = FormattableString.Invariant($"{ "EpicROIHandler.ashx?" }{ sourceRequestUri.GetComponents(UriComponents.Query, UriFormat.UriEscaped) }");

            return new Uri(baseAppServerUri, proxyUri);
        }

        private static async Task<HttpWebResponse> getResponse(HttpWebRequest request)
        {
            // Best practice is to use WebRequest.Begin*() and BeginEnd*() and the IAsyncResult interface
            // to implement asynchronous behavior when invoking synchronous methods. Here, we still need to
            // retrieve response stream content asynchronously - as the content returned can be quite large
            // for requests such as image rendering. For that reason, we will rely on legacy ApM wrappers
            // to create a very useful awaitable-task response.
            try
            {
                HttpWebResponse response = await Task<WebResponse>.Factory.FromAsync(
                        request.BeginGetResponse, 
                        request.EndGetResponse,
                        null) as HttpWebResponse;

                Types.Guard.VerifyArgumentNotNull(response, "response");

                return response;
            }
            catch (WebException exception)
            {
                // A WebException is raised for error statuses too. The upstream code is kept only
                // in the message, and the client always gets 502.
                HttpStatusCode? statusCode = (exception.Response as HttpWebResponse)?.StatusCode;
                int upstreamStatus = statusCode.HasValue ? (int)statusCode : (int)HttpStatusCode.InternalServerError;

                throw new HttpException(502, FormattableString.Invariant($"Upstream server returned an invalid response '{ upstreamStatus }'."), exception);
            }
        }

        private static void processHttpException(HttpContext context, HttpException httpException)
        {
            try
            {
                ErrorViewerWriter.Write(httpException, level: Microsoft.Extensions.Logging.LogLevel.Error);
            }
            catch
            {
                // swallow any exceptions thrown by logging - we will handle the error response from here.
            }

            // if we cannot modify the response, simply exit
            if (context.Response.HeadersWritten)
            {
                return;
            }

            context.Response.TrySkipIisCustomErrors = true;
            context.Response.StatusCode = httpException.GetHttpCode();

            // We should *never* cache an exception page.
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            context.Response.Cache.SetNoStore();
        }
    }
}
