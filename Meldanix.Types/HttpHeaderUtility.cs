using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Meldanix.Types
{
    /// <summary>
    /// Class containing a various methods for manipulating incoming HTTP headers sent to unity servers and setting the value of outgoing HTTP headers
    /// </summary>
    public class HttpHeaderUtility
    {
        #region Constants
        /// <summary>
        /// Class containing constants for the HTTP headers.
        /// </summary>
        public static class Constants
        {
            /// <summary>
            /// Constant for the "Forwarded" HTTP header.
            /// </summary>
            public const string FORWARDED = "Forwarded";
            /// <summary>
            /// Constant for the "X-Forwarded-For" HTTP header.
            /// </summary>
            public const string X_FORWARDED_FOR = "X-Forwarded-For";

            /// <summary>
            /// Constant for the "LOCAL_ADDR" server variable key.
            /// </summary>
            public const string LOCAL_ADDR = "LOCAL_ADDR";
            /// <summary>
            /// Constant for the "REMOTE_ADDR" server variable key.
            /// </summary>
            public const string REMOTE_ADDR = "REMOTE_ADDR";
            /// <summary>
            /// Constant for "unknown" identifers in the "Forwarded" value header.
            /// </summary>
            public const string UNKNOWN_IDENTIFIER = "unknown";
            /// <summary>
            /// Constant for the default http request scheme.
            /// </summary>
            public const string DEFAULT_SCHEME = "https";
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Generates and populates the appropriate forwarded HTTP headers in the specified target request by using the specified source request.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the protocol and the value to populate the "forwarded for" portion of the header with.</param>
        /// <param name="targetRequest">The request to have an "Forwarded" HTTP header added to it.</param>
        public static void PopulateForwardedHeaders(HttpRequest sourceRequest, HttpRequest targetRequest)
        {
            // Both arguments must be non-null; otherwise nothing is added and no exception is
            // raised.
            if (sourceRequest != null && targetRequest != null)
            {
                string forwardedHeaderValue = CreateForwardedHeaderValue(new HttpRequestWrapper(sourceRequest));
                // Headers.Add appends to any existing "Forwarded" value, so calling this twice on
                // one request produces two header entries.
                targetRequest.Headers.Add(Constants.FORWARDED, forwardedHeaderValue);
            }
        }

        /// <summary>
        /// Generates and populates the appropriate forwarded HTTP headers in the specified target request by using the specified source request.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the protocol and the value to populate the "forwarded for" portion of the header with.</param>
        /// <param name="targetRequest">The request to have an "Forwarded" HTTP header added to it.</param>
        public static void PopulateForwardedHeaders(HttpRequestBase sourceRequest, HttpRequestBase targetRequest)
        {
            if (sourceRequest != null && targetRequest != null)
            {
                string forwardedHeaderValue = CreateForwardedHeaderValue(sourceRequest);
                targetRequest.Headers.Add(Constants.FORWARDED, forwardedHeaderValue);
            }
        }

        /// <summary>
        /// Generates and populates the appropriate forwarded HTTP headers in the specified target request by using the specified source context.
        /// </summary>
        /// <param name="sourceContext">The context used to get the protocol and the value to populate the "forwarded for" portion of the header with.</param>
        /// <param name="targetRequest">The request to have an "Forwarded" HTTP header added to it.</param>
        public static void PopulateForwardedHeaders(HttpContext sourceContext, WebRequest targetRequest)
        {
            // Any failure, such as a restricted-header error or a request already sent, is written
            // to diagnostics and swallowed so that building the outgoing request still succeeds.
            try
            {
                // With no current HTTP context the source is null, and the overload below then
                // does nothing.
                PopulateForwardedHeaders(sourceContext?.Request, targetRequest);
            }
            catch (Exception e)
            {
                Meldanix.Diagnostics.DiagnosticsLogger.WriteErrorMessage(e.Message);
            }
        }

        /// <summary>
        /// Generates and populates the appropriate forwarded HTTP headers in the specified target request by using the specified source request.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the protocol and the value to populate the "forwarded for" portion of the header with.</param>
        /// <param name="targetRequest">The request to have an "Forwarded" HTTP header added to it.</param>
        public static void PopulateForwardedHeaders(HttpRequest sourceRequest, WebRequest targetRequest)
        {
            if (sourceRequest != null && targetRequest != null)
            {
                string forwardedHeaderValue = CreateForwardedHeaderValue(new HttpRequestWrapper(sourceRequest));
                targetRequest.Headers.Add(Constants.FORWARDED, forwardedHeaderValue);
            }
        }

        /// <summary>
        /// Generates the appropriate forwarded HTTP header value by using the specified source request.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the protocol and the value to populate the "forwarded" HTTP header value with.</param>
        public static string CreateForwardedHeaderValue(HttpRequest sourceRequest)
        {
            // The scheme falls back to "https" only when the request has no Url; a null request
            // yields an empty string rather than a header value.
            return sourceRequest == null
                ? string.Empty
                : CreateForwardedHeaderValue(new HttpRequestWrapper(sourceRequest), sourceRequest?.Url?.Scheme ?? Constants.DEFAULT_SCHEME);
        }

        /// <summary>
        /// Generates the appropriate forwarded HTTP header value by using the specified source request.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the protocol and the value to populate the "forwarded" HTTP header value with.</param>
        public static string CreateForwardedHeaderValue(HttpRequestBase sourceRequest)
        {
            return sourceRequest == null
                ? string.Empty
                : CreateForwardedHeaderValue(sourceRequest, sourceRequest?.Url?.Scheme ?? Constants.DEFAULT_SCHEME);
        }

        /// <summary>
        /// Generates the appropriate forwarded HTTP header value by using the specified source request and protocol value.
        /// </summary>
        /// <param name="sourceRequest">The request used to get the value to populate the "forwarded" HTTP header value with.</param>
        /// <param name="protoValue">The protocol value to use to populate the "forwarded" HTTP header value with.</param>
        public static string CreateForwardedHeaderValue(HttpRequestBase sourceRequest, string protoValue)
        {
            // LOCAL_ADDR is this server's address and goes in the "by" field.
            // formatIdentifierValue returns an empty string rather than null, so a missing address
            // gives "by=;" and the "unknown" fallback is never reached.
            string byValue = formatIdentifierValue(sourceRequest?.ServerVariables?[Constants.LOCAL_ADDR]) ?? Constants.UNKNOWN_IDENTIFIER;
            // The Host header is copied as received. For example, "app.example:443" gives
            // "host=app.example:443".
            string hostValue = sourceRequest?.Headers?[HttpRequestHeader.Host.ToString()] ?? Constants.UNKNOWN_IDENTIFIER;
            StringBuilder forwardedHeaderValue = new StringBuilder("by=" + byValue + ";host=" + hostValue + ";proto=" + protoValue + ";");

            IList<string> forwardedForValues = GetForwardedIPs(sourceRequest);
            // The list always has at least one entry, because GetForwardedIPs falls back to
            // REMOTE_ADDR.
            for (int i = 0, l = forwardedForValues.Count; i < l; i++)
            {
                string forwardedForValueToAppend = string.Empty;
                string forwardedForIdentifier = forwardedForValues[i];
                if (!string.IsNullOrEmpty(forwardedForIdentifier))
                {
                    // A comma is added only when another entry follows. If the last entry is empty
                    // and skipped, the previous entry keeps its trailing comma.
                    if (i < l - 1)
                    {
                        forwardedForValueToAppend = "for=" + forwardedForIdentifier + ",";
                    }
                    else
                    {
                        forwardedForValueToAppend = "for=" + forwardedForIdentifier;
                    }
                    forwardedHeaderValue.Append(forwardedForValueToAppend);
                }
            }

            return forwardedHeaderValue.ToString();
        }

        /// <summary>
        /// Builds the client chain in order. It takes the incoming Forwarded "for" values, then the
        /// last incoming "by" value, and uses X-Forwarded-For only when the Forwarded header gave
        /// nothing. The peer's REMOTE_ADDR is appended last, and the result is never empty.
        /// </summary>
        internal static IList<string> GetForwardedIPs(HttpRequestBase request)
        {
            IList<string> forwardedIps = new List<string>();
            string forwardedHeaderValue = string.Empty;
            string byValue = string.Empty;

            if (request != null)
            {
                forwardedHeaderValue = request.Headers[Constants.FORWARDED];
            }

            if (!string.IsNullOrEmpty(forwardedHeaderValue))
            {
                // Directives are split on both ';' and ',' and trimmed, so every element's pairs
                // are seen, whatever name each piece starts with.
                IEnumerable<string> forwardedDirectives = forwardedHeaderValue.Split(';', ',').Select(d => d.Trim());
                foreach (string forwardedDirective in forwardedDirectives)
                {
                    parseDirectiveValues(forwardedDirective, ref forwardedIps, ref byValue);
                }
            }

            // The previous proxy's "by" address joins the chain after its "for" entries, so this
            // hop's view of the chain is preserved.
            if (!string.IsNullOrEmpty(byValue))
            {
                forwardedIps.Add(byValue);
            }

            // X-Forwarded-For is consulted only when the standard Forwarded header produced no
            // addresses, so the two headers are never merged.
            if (!forwardedIps.Any())
            {
                string xForwardedHeaderValue = string.Empty;
                if (request != null)
                {
                    xForwardedHeaderValue = request.Headers[Constants.X_FORWARDED_FOR];
                }
                if (!string.IsNullOrEmpty(xForwardedHeaderValue))
                {
                    IEnumerable<string> xForwardedValues = xForwardedHeaderValue.Split(',');
                    foreach (string xForwardedValue in xForwardedValues)
                    {
                        if (!string.IsNullOrEmpty(xForwardedValue))
                        {
                            // Each X-Forwarded-For entry is formatted like a local address, so
                            // IPv6 entries become quoted and bracketed as the Forwarded syntax
                            // requires.
                            forwardedIps.Add(formatIdentifierValue(xForwardedValue));
                        }
                    }
                }
            }

            string remoteAddrValue = formatIdentifierValue(request != null ? request.ServerVariables?[Constants.REMOTE_ADDR] : null) ?? Constants.UNKNOWN_IDENTIFIER;
            // The peer's own address is always appended last when known. DefaultIfEmpty keeps the
            // list non-empty otherwise.
            if (!string.IsNullOrEmpty(remoteAddrValue))
            {
                forwardedIps.Add(remoteAddrValue);
            }
            forwardedIps = forwardedIps.DefaultIfEmpty(remoteAddrValue).ToList();
            return forwardedIps;
        }
        #endregion

        #region Private Methods
        private static void parseDirectiveValues(string directive, ref IList<string> result, ref string byValue)
        {
            result = result ?? new List<string>();

            // The directive name is the text before the first '=', compared case-sensitively. As a
            // result, "For" is ignored.
            string directiveName = directive.Split('=').DefaultIfEmpty(string.Empty).FirstOrDefault();
            if (directiveName.Equals("for") || directiveName.Equals("by"))
            {
                // Each piece is split on '=' and its second part is trimmed. Incoming values are
                // taken as-is, quotes included.
                IEnumerable<string> directiveValues = directive.Split(',');
                foreach (string directiveValue in directiveValues)
                {
                    IList<string> valuePair = directiveValue.Split('=');
                    if (valuePair.Count > 1)
                    {
                        string value = valuePair[1];
                        if (directiveName.Equals("for"))
                        {
                            result.Add(value.Trim());
                        }
                        else if(directiveName.Equals("by"))
                        {
                            // Only the last "by" value seen is kept.
                            byValue = value.Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string for null or empty input, never null.
        /// </summary>
        private static string formatIdentifierValue(string value)
        {
            string formattedValue = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                if (value.Contains(":"))
                {
                    /* IPv6 */
                    if (value.Contains("%"))
                    {
                        /* This is ipv6 address which shows the zone id following the address */
                        value = value.Substring(0, value.IndexOf('%'));
                    }

                    // IPv6 is quoted and bracketed. For example, fe80::1%3 becomes "[fe80::1]"
                    // once the zone id is dropped.
                    formattedValue = "\"[" + value.Trim() + "]\"";
                }
                else
                {
                    /* IPv4 */
                    formattedValue = value.Trim();
                }
            }

            return formattedValue;
        }
        #endregion
    }
}
