/*
 * Wraps another action result and adds the session cookie to the response it produces, so the
 * client can authenticate later requests with the cookie instead of a token.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Meldanix.Services.Attributes
{
    public class SessionCookieActionResult : IHttpActionResult
    {
        SessionCookie cookie;

        public IHttpActionResult InnerResult { get; private set; }

        /// <summary>
        /// Arguments arrive as session ID and then data source, while SessionCookie takes them in
        /// the reverse order.
        /// </summary>
        public SessionCookieActionResult(string sessionId, string dsn, IHttpActionResult innerResult)
        {
            cookie = new SessionCookie(dsn, sessionId);
            InnerResult = innerResult;
        }

        public async Task<System.Net.Http.HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await InnerResult.ExecuteAsync(cancellationToken);

            // Expiry is local time plus five minutes. Path "/" sends the cookie to the whole site,
            // and HttpOnly hides it from page scripts.
            CookieHeaderValue cookieHeaderValue = new CookieHeaderValue(SessionCookie.KEY, cookie.Value)
            {
                Expires = new Nullable<DateTimeOffset>(DateTime.Now.AddMinutes(SessionCookie.COOKIE_LIFETIME_EXTENSION)),
                Path = "/",
                HttpOnly = true
            };

            response.Headers.AddCookies(
                new CookieHeaderValue[] { cookieHeaderValue }
            );

            return response;
        }
    }
}
