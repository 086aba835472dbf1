using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Applications.Web {
    /// <summary>Http Web request extensions to setup and modify the request data to forward the request during proxy.
    /// Extension methods for the the <see cref="HttpWebRequest"/> class.</summary>
    public static class HttpWebRequestExtensions {
        /// <summary>Sets up and modifies the request data to prepare for HTTP proxying.</summary>
        public static void FillProxyRequest(this HttpWebRequest proxyRequest, HttpRequest originalRequest, string sessionID) {
            // Order matters: cookies and headers must be set before CopyContent opens the request
            // stream, after which the headers can no longer change.
            SetupCookies(originalRequest, proxyRequest, sessionID);
            SetupHeaders(originalRequest, proxyRequest);
            CopyContent(originalRequest, proxyRequest);
        }

        /// <summary>Sets up and modifies the request cookie data to prepare for HTTP proxying.</summary>
        /// <param name="source">The <see cref="HttpRequest"/> that is the source.</param>
        /// <param name="destination">The <see cref="HttpWebRequest"/> that is the destination.</param>
        /// <param name="sessionID">Current ASP.Net session ID.</param>
        private static void SetupCookies(HttpRequest source, HttpWebRequest destination, string sessionID) {
            // Covers requests with no SOAP client container, giving them the same capacity limits
            // as the SOAP path.
            if (destination.CookieContainer == null) {
                destination.CookieContainer = new CookieContainer();
                destination.CookieContainer.Capacity = HttpServiceHandlerProxy.MaxPerDomainSupportedCookies;
                destination.CookieContainer.PerDomainCapacity = HttpServiceHandlerProxy.MaxPerDomainSupportedCookies;
            }

            // Cookies are scoped to the application server host so the container sends them with
            // the outbound request.
            var destinationDomain = new Uri(ServiceClientFactory.Url).GetComponents(UriComponents.Host, UriFormat.Unescaped);

            // Always added, even when the session ID is empty; a blacklisted name is skipped
            // below, but a later inbound "sessionid" cookie with the same name, path and domain
            // would replace this one.
            var sessionCookie = new Cookie("sessionid", sessionID, "/", destinationDomain) {
                HttpOnly = true
            };
            destination.CookieContainer.Add(sessionCookie);

            if (source.Cookies != null && source.Cookies.Count > 0) {
                // The check counts all inbound cookies, including blacklisted ones, so a request
                // over the limit fails even if fewer would be forwarded.
                if (source.Cookies.Count > HttpServiceHandlerProxy.MaxPerDomainSupportedCookies) {
                    throw new NotSupportedException(string.Format("Proxy request cookie count exceeds currently supported maximum ({0}) to be forwarded.", HttpServiceHandlerProxy.MaxPerDomainSupportedCookies));
                }
                foreach (var cookieKey in source.Cookies.AllKeys) {
                    if (!HttpServiceHandlerProxy.BlackListedCookies.Contains(cookieKey, StringComparer.OrdinalIgnoreCase)) {
                        var sourceCookie = source.Cookies[cookieKey];
                        // Values are URL-encoded because characters such as ',' and ';' are
                        // rejected by Cookie, which would throw on Add.
                        var value = HttpUtility.UrlEncode(sourceCookie.Value);
                        var cookie = new Cookie(sourceCookie.Name, value, "/", destinationDomain) {
                            //https://security.stackexchange.com/questions/308842/should-jsessionid-cookie-have-httponly-flag-set
                            HttpOnly = true
                        };
                        destination.CookieContainer.Add(cookie);
                    }
                }
            }
        }

        /// <summary>Sets up and modifies the request headers to prepare for HTTP proxying.</summary>
        /// <param name="source">The <see cref="HttpRequest"/> that is the source.</param>
        /// <param name="destination">The <see cref="HttpWebRequest"/> that is the destination.</param>
        private static void SetupHeaders(HttpRequest source, HttpWebRequest destination) {
            destination.UserAgent = source.UserAgent;

            foreach (var headerKey in source.Headers.Cast<string>()) {
                // Cookie headers are left out because cookies travel through the container;
                // restricted headers must be set through properties and would throw on Add.
                if (!WebHeaderCollection.IsRestricted(headerKey) && string.Compare(headerKey, "Authorization", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(headerKey, "Cookie", StringComparison.OrdinalIgnoreCase) != 0) {
                    destination.Headers.Add(headerKey, source.Headers[headerKey]);
                }
                // Transfer-Encoding is restricted and so never copied; chunked input is reproduced
                // through SendChunked instead.
                if (string.Equals(headerKey, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && string.Equals(source.Headers[headerKey], "Chunked", StringComparison.OrdinalIgnoreCase)) {
                    destination.SendChunked = true;
                }
            }

            HttpHeaderUtility.PopulateForwardedHeaders(source, destination);

            // Set the forwarded header to true.
            destination.Headers.Set("Meldanix_IsForwarded", "true");

            destination.ContentType = source.ContentType;
            destination.Method = source.HttpMethod;
            destination.UseDefaultCredentials = true;

            var lastModified = source.Headers["If-Modified-Since"];
            if (!string.IsNullOrEmpty(lastModified)) {
                // Stored in UTC; an unparseable date throws FormatException and fails the request.
                var date = DateTime.Parse(lastModified, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                destination.IfModifiedSince = date;
            }
        }

        /// <summary>Copies the content from one request to another.</summary>
        private static void CopyContent(HttpRequest source, HttpWebRequest destination) {
            // Either test is enough to copy, so a body with no Content-Length header is still
            // forwarded.
            if (source.ContentLength > 0 || source.InputStream.Length > 0) {
                // With a zero length but a non-empty stream, ContentLength is sent as 0 while the
                // stream copy still writes bytes.
                destination.ContentLength = source.ContentLength;
                using (Stream sourceStream = source.InputStream) {
                    using (Stream destinationStream = destination.GetRequestStream()) {
                        StreamUtils.CopyStreamToStream(sourceStream, destinationStream);
                    }
                }
            }
        }
    }
}
