/*
 * Supplies per-request diagnostic values (session id, user name, URL, client host and address,
 * forwarding headers) from an ASP.NET HttpContext. When there is no context, request or session,
 * it falls back to the values held by the OnBaseContext base. Each property reads the live request
 * when it is accessed, not a snapshot taken in the constructor.
 */
using System;
using System.Security.Principal;
using System.Web;
using Meldanix.Logging;

namespace Meldanix.Server.Diagnostics
{
    public sealed class ApplicationServerContext : OnBaseContext
    {
        /// <summary>
        /// May be null; every override then returns the base class value instead of reading the
        /// request.
        /// </summary>
        private readonly HttpContext _httpContext;

        /// <summary>
        /// Wraps the user name in a GenericPrincipal with no roles for the base class and keeps the
        /// HTTP context for later lookups.
        /// </summary>
        public ApplicationServerContext(HttpContext httpContext, string username, string dataSourceName, string sessionGuid, long sessionID)
            : base(new GenericPrincipal(new GenericIdentity(username), null), dataSourceName, sessionGuid, sessionID) =>
            _httpContext = httpContext;

        /// <summary>
        /// Returns null when no context was supplied and also when reading Request throws
        /// HttpException, so callers need only a null check.
        /// </summary>
        private HttpRequest HttpRequest
        {
            get
            {
                if (_httpContext != null)
                {
                    try
                    {
                        return _httpContext.Request;
                    }
                    catch (HttpException)
                    {
                        return null;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Prefers the ASP.NET session id; the base value is used when there is no context or no
        /// session state.
        /// </summary>
        public override string HTTPSessionId
        {
            get
            {
                if (_httpContext != null && _httpContext.Session != null)
                {
                    return _httpContext.Session.SessionID;
                }

                return base.HTTPSessionId;
            }
        }

        public override string Username
        {
            get
            {
                string result = base.Username;

                // The profile name is read only when the base name is null or empty, as when the
                // constructor received string.Empty as the user name.
                if (string.IsNullOrEmpty(result) && _httpContext != null && _httpContext.Profile != null)
                {
                    result = _httpContext.Profile.UserName;
                }

                return result;
            }
        }

        public override string URL
        {
            get
            {
                var request = HttpRequest;

                if (request != null)
                {
                    return request.Url.ToString();
                }

                return base.URL;
            }
        }

        public override string UserHostName
        {
            get
            {
                // A null request returns the base value, but any exception is swallowed and ends
                // in string.Empty below.
                try
                {
                    var request = HttpRequest;
                    if (request != null)
                    {
                        return request.UserHostName;
                    }

                    return base.UserHostName;
                }
                catch
                {
                    // this property could throw when there's not a valid request dynamic class
                    // rather than performing an expensive check for whether there's a valid request
                    // just proceed and swallow any exceptions
                }

                return string.Empty;
            }
        }

        public override string UserIPAddress
        {
            get
            {
                try
                {
                    var request = HttpRequest;
                    if (request != null)
                    {
                        return request.UserHostAddress;
                    }

                    return base.UserIPAddress;
                }
                catch
                {
                    // this property could throw when there's not a valid request dynamic class
                    // rather than performing an expensive check for whether there's a valid request
                    // just proceed and swallow any exceptions
                }

                return string.Empty;
            }
        }

        public override string HttpForward
        {
            get
            {
                var request = HttpRequest;

                if (request != null)
                {
                    // Concatenate the X-Forwarded-For header and the Forwarded header
                    return (request.Headers.Get("X-Forwarded-For") + " " + request.Headers.Get("Forwarded")).Trim();
                }

                return base.HttpForward;
            }
        }
    }
}
