using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Services.Protocols;
using System.Web.SessionState;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Applications.Web {
    /// <summary>Processes all HTTP requests for the specified application and proxies them to another HTTP server</summary>
    [AntiForgery(IgnoreVerb.SessionLess, "Handler does not change data.")]
    public class HttpServiceHandlerProxy : MeldanixBaseHandler, IReadOnlySessionState, IRequiresSessionState {
        /// <summary>
        /// Caps both the number of inbound cookies forwarded and the cookie container's total and
        /// per-domain capacity, so a full set of browser cookies fits in one container.
        /// </summary>
        internal const int MaxPerDomainSupportedCookies = 50;
        /// <summary>
        /// Names compared case-insensitively against inbound cookie names in SetupCookies; a listed
        /// cookie is never copied to the outbound request.
        /// </summary>
        internal static List<string> BlackListedCookies = new List<string>();
        private string _sessionID;

        static HttpServiceHandlerProxy() {
            // These cookies are added by the browser already and if we try and overwrite them it will cause a conflict since
            // it happens before setting cookies in SetupCookies.
            BlackListedCookies.Add("ASP.NET_SessionId");
            BlackListedCookies.Add("defaultApp");
            BlackListedCookies.Add("appguid");
            BlackListedCookies.Add("HitListHeight");
            BlackListedCookies.Add("lat");
            BlackListedCookies.Add("OB_ClientSettings");
            BlackListedCookies.Add("mainWindowClosed");
        }

        /// <summary>
        /// Cached per handler instance after the first non-empty read: the "sessionid" cookie wins,
        /// then the session value under the keyed name, then the "sessionId" session value.
        /// </summary>
        private string SessionID {
            get {
                if (string.IsNullOrEmpty(_sessionID)) {
                    // The indexer is read twice; the null check only guards against a missing
                    // cookie, and an empty value leaves the field empty so the lookup runs again
                    // next time.
                    if (HttpContext.Current.Request.Cookies["sessionid"] != null) {
                        _sessionID = HttpContext.Current.Request.Cookies["sessionid"].Value;
                    } else if (!string.IsNullOrEmpty(SessionIdentifierKey)) {
                        // Since v9.2 The ApplicationController will stuff a randomly generated key in the url for editable viewport pages.
                        // This ensures that if you ever have more than one editable viewport pages open, they will not effect each other's
                        // session data. 
                        _sessionID = Convert.ToString(HttpContext.Current.Session[SessionIdentifierKey]);
                    } else {
                        // This is a fallback. The _key would only be null in the scenario where a cookie is not
                        // being passed for some reason and the user is browsing to, for example, a file URL to download
                        // an attachment of image. In this scenario, presumably the user would not be using more than 
                        // one browser tab/window to browse a given site, and even if they did, it would be closer from a
                        // session check stand point than relying solely on the cookie which might not be readily available.
                        _sessionID = Convert.ToString(HttpContext.Current.Session["sessionId"]);
                    }
                }
                return _sessionID;
            }
        }

        /// <summary>
        /// Returns null or empty when there is no "_key" query value, which sends SessionID to the
        /// unkeyed fallback; "_key=abc" yields "SessionID_abc".
        /// </summary>
        private string SessionIdentifierKey {
            get {
                var key = HttpContext.Current.Request.QueryString["_key"];
                if (!string.IsNullOrEmpty(key)) {
                    key = "SessionID_" + key;
                }
                return key;
            }
        }
        /// <summary>
        /// The requests we make to the other server are so different, there is no point to try and cache the results.
        /// </summary>
        protected override void SetCacheHeader(HttpContext context) {
            //no-op
        }
        protected override void ProcessHandlerRequest(HttpContext context) {
            // A SOAP client's cookie container is reused for the outbound request, so cookies it
            // already holds go along with the forwarded ones.
            IServiceClient serviceClient = ServiceClientFactory.GetServiceClient(true, new WebClientState(), "");
            var request = (HttpWebRequest)WebRequest.Create(BuildApplicationServerHttpServiceHandlerUri(context.Request));

            // Apt Base requests include a wcf.js proxy in which you can call serviceClient.getCookies(), all these validation
            // requests made by Apt then need to be forwarded back to the application server which requires a cookie be present.
            // This block ensure we include cookies in the outbound request to the application server if the inbound request contained them.
            if (serviceClient is SoapServiceClient) {
                var client = (SoapServiceClient)serviceClient;
                
                request.CookieContainer = client.CookieContainer;
                // Only ever raises the limits, so a container already set higher keeps its own
                // capacity.
                if (request.CookieContainer.PerDomainCapacity < MaxPerDomainSupportedCookies) {
                    request.CookieContainer.PerDomainCapacity = MaxPerDomainSupportedCookies;
                }

                if (request.CookieContainer.Capacity < MaxPerDomainSupportedCookies) {
                    request.CookieContainer.Capacity = MaxPerDomainSupportedCookies;
                }
            }

            // Must run after the cookie container is assigned, because SetupCookies builds a new
            // container only when none is set.
            request.FillProxyRequest(context.Request, SessionID);

            // Null only when the call failed with no HTTP response, for example a connection
            // error; in that case no body is written and the status is set to Bad Gateway.
            using (HttpWebResponse response = GetResponse(request)) {
            if (response != null) {
                context.Response.StatusCode = (int)response.StatusCode;
                // The status and headers are copied for every response, but the body only for 200,
                // so error pages from the server reach the browser with an empty body.
                foreach (string headerKey in response.Headers) {
                    //TransferEncoding header in particular is forbidden if you are disabling buffering, this will cause the app to crash and burn.
                    //Authorization header also doesn't need to be proxied
                    if (!WebHeaderCollection.IsRestricted(headerKey, true) && string.Compare(headerKey, "Authorization", StringComparison.Ordinal) != 0 && string.Compare(headerKey, "Set-Cookie", StringComparison.OrdinalIgnoreCase) != 0) {
                        // Set-Cookie is compared case-insensitively and never relayed, so the
                        // server's cookies stay out of the browser; the Authorization check is
                        // case-sensitive.
                        context.Response.AppendHeader(headerKey, response.Headers[headerKey]);
                    }
                }

                if (response.StatusCode == HttpStatusCode.OK) {
                    context.Response.ContentType = response.ContentType;
                    // Disposing the response output stream ends the body for this request, so
                    // nothing may be written after this block.
                    using (Stream output = context.Response.OutputStream) {
                        try {
                            using (Stream input = response.GetResponseStream()) {
                                if (input != null) {
                                    input.CopyTo(output);
                                }
                            }
                        }
                        catch (Exception ex) {
                            //Cannot use logger here, it calls TryGetFromContext which is not available from this handler/thread
                            // Cannot rely on exception projects here either.
                            ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        }
                    }
                }
            } else {
                context.Response.StatusCode = (int)HttpStatusCode.BadGateway;
            }
            }
        }

        /// <summary>
        /// Keeps the application server URL minus its last segment, then adds request path segments
        /// below this application's root, minus the request's last segment, and ends in
        /// HttpServiceHandler.ashx with the original query.
        /// </summary>
        private static string BuildApplicationServerHttpServiceHandlerUri(HttpRequest request) {
            var sb = new StringBuilder();
            var appServerUri = new Uri(ServiceClientFactory.Url);
            sb.Append(appServerUri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped));
            // For a service URL ending "/svc/Service.svc", segments "/", "svc/", "Service.svc"
            // append "/svc/" and drop the file name.
            for (var i = 0; i < appServerUri.Segments.Length - 1; i++) {
                sb.Append(appServerUri.Segments[i]);
            }
            var proxyServerUri = new Uri(new Uri(request.Url.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped)), request.ApplicationPath);
            var requestUri = new Uri(request.Url.AbsoluteUri);
            // Starts after the segments of the application path so only the path relative to the
            // application is kept; the final segment, the requested handler itself, is skipped.
            for (var i = proxyServerUri.Segments.Length; i < requestUri.Segments.Length - 1; i++) {
                sb.Append(requestUri.Segments[i]);
            }
            // An empty query still leaves a trailing "?".
            sb.Append("HttpServiceHandler.ashx?" + requestUri.GetComponents(UriComponents.Query, UriFormat.UriEscaped));
            return sb.ToString();
        }

        /// <summary>
        /// Turns HTTP error statuses, which GetResponse raises as WebException, back into ordinary
        /// responses; returns null only when the exception carries no response.
        /// </summary>
        private static HttpWebResponse GetResponse(HttpWebRequest request) {
            HttpWebResponse response = null;
            try {
                response = (HttpWebResponse)request.GetResponse();
            } catch (WebException webException) {
                // Ok, let's break this down. HttpWebRequest.GetResponse() can return non-ok (i.e. not status 200) response codes as exceptions.
                // We do not want any non-ok responses to be treated as exceptions by this code (since we expect a false/denied 
                // authentication from, say Apt Framework's ValidateUser api.)
                // so, we need to test for whether webException.Response is an instance of HttpWebResponse and return it if so.
                HttpWebResponse exceptionResponse = webException.Response as HttpWebResponse;
                if (exceptionResponse != null) {
                    response = exceptionResponse;
                } else {
                    ErrorViewerWriter.Write(webException, null, LogLevel.Error);
                }
                //Responses carrying a status are not logged because we expect failures like the 403 above for valid authorized calls
            }
            return response;
        }
    }
}
