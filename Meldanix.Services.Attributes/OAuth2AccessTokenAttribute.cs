/*
 * Authenticates Web API requests from a session cookie or, when none is sent, from an OAuth2
 * bearer token. A bearer token is validated into claims, and its "tenant" claim names the data
 * source for which AppServices.Connect opens a session. The cookie path instead looks up an
 * existing session. Either way a SessionClaimsPrincipal results, and ChallengeAsync then attaches
 * a fresh session cookie so later calls can skip token validation. Without a session principal,
 * ChallengeAsync returns an AuthFailureResult for the configured identity server.
 */
using Meldanix.Authentication;
using Meldanix.AccessTokenValidation;
using Meldanix.Authentication.Configuration;
using Meldanix.Core;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http.Filters;
namespace Meldanix.Services.Attributes
{
    // Documentation: http://www.asp.net/web-api/overview/authentication-and-authorization/individual-accounts-in-web-api

    public class OAuth2AccessTokenAttribute
        : System.Attribute, IAuthenticationFilter
    {
        /// <summary>
        /// App setting naming the identity server; AuthTokenAttribute reads the same key.
        /// </summary>
        public const string IdentityModelServerURI = "IdentityModelServerURI";
        private Meldanix.Core.AuthenticationProperties.ProductClassificationType prodClassificationType;

        /// <summary>
        /// Defaults Expires to true; an attribute usage can set it to false by name.
        /// </summary>
        public OAuth2AccessTokenAttribute()
        {
            Expires = true;
        }

        /// <summary>
        /// Passed as AuthTokenExpires to Connect when a session is created from a bearer token.
        /// </summary>
        public bool Expires { get; set; }

        public bool AllowMultiple
        {
            get { return false; }
        }

        public async Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            try
            {
                IPrincipal principal = null;

                // A cookie takes precedence: when one is present, any bearer token is ignored,
                // even if the cookie's session is no longer found.
                var cookie = context.Request.Headers.GetCookies(SessionCookie.KEY).FirstOrDefault();

                if (cookie != null)
                {
                    principal = getPrincipalFromCookie(cookie);
                }
                else
                {
                    // Each step returns null on missing input, so a missing token, failed
                    // validation or absent tenant claim ends with a null principal.
                    string token = getToken(context);
                    ClaimsIdentity identity = await getIdentity(token);
                    Session session = createSession(identity, token);
                    principal = createPrincipalFromSession(session);
                }

                // A null principal leaves context.Principal as it was, so ChallengeAsync takes the
                // failure branch unless another filter set a session principal.
                if (principal != null)
                {

                    context.Principal = principal;
                }

            }
            catch (Exception ex)
            {
                // Malformed cookies and validator errors end up here and are logged without
                // failing the request directly.
                TraceLogWriter.Write("Unexpected Exception in AuthenticateAsync :\n" + ex.Message + "\n" + ex.StackTrace);
            }
        }

        private IPrincipal createPrincipalFromSession(Session session)
        {
            if(session == null)
            {
                return null;
            }

            return new SessionClaimsPrincipal(session.ID, session.DataSourceName, session.User.ID);
        }

        private Session createSession(ClaimsIdentity identity, string token)
        {
            if(identity == null)
            {
                return null;
            }

            // The claim type must equal "tenant" exactly, using an ordinal, case-sensitive
            // comparison; its value becomes the data source name.
            var tenant = identity.Claims.FirstOrDefault(c => string.Equals(c.Type, "tenant"));
            
            if(tenant == null)
            {
                return null;
            }

            Session session;
            if(tryCreateSession(tenant.Value, token, out session))
            {
                return session;
            }

            ErrorViewerWriter.WriteMessage("Failed to create session using the supplied token.");
            return null;
        }

        private async Task<ClaimsIdentity> getIdentity(string token)
        {
            if(string.IsNullOrWhiteSpace(token))
            {
                return null;
            }

            // Validation settings come from the current authentication configuration section.
            return await OAuth2AccessTokenValidator.ValidateToken(token, AuthenticationConfigurationSection.Current.AccessTokenValidation);
        }

        private string getToken(HttpAuthenticationContext context)
        {
            var header = context.Request.Headers.Authorization;

            // The scheme match is case-sensitive, so a lower-case "bearer" yields no token.
            if (header != null && string.Equals(header.Scheme, "Bearer"))
            {
                return header.Parameter;
            }

            return null;
        }

        private IPrincipal getPrincipalFromCookie(CookieHeaderValue cookie)
        {
            // Throws FormatException if the cookie value is not base64.
            SessionCookie jar = new SessionCookie(cookie[SessionCookie.KEY].Value);

            // SessionCookie leaves Dsn and SessionId null unless the decoded value splits into
            // exactly two parts on ':', so both that case and empty parts end here.
            if (string.IsNullOrWhiteSpace(jar.SessionId) || string.IsNullOrWhiteSpace(jar.Dsn))
            {
                throw new ArgumentException("Session Cookie is incorrectly formatted: " + jar.Value);
            }

            Session session = getSession(jar.SessionId);

            if(session == null)
            {
                return null;
            }

            // The principal is built from the stored session's fields, not from the cookie's text.
            return new SessionClaimsPrincipal(session.ID, session.DataSourceName, session.User.ID);
        }

        /// <summary>
        /// True means Connect succeeded. The session can still be null if the lookup of the new ID
        /// fails, and createPrincipalFromSession handles that.
        /// </summary>
        private bool tryCreateSession(string dsn, string token, out Session session)
        {
            session = null;

            try
            {
                AppServices appServices = new AppServices();
                var authProps = new Core.AuthenticationProperties
                {
                    Datasource = dsn,
                    OAuth2AccessToken = token,
                    AuthTokenExpires = Expires
                };
                authProps.SignedProperties.ProductClassificationType = this.prodClassificationType;

                string sessionId = appServices.Connect(authProps);
                session = getSession(sessionId);
                return true;
            }
            catch (AuthenticationException ex)
            {
                ErrorViewerWriter.WriteMessage("AuthenticationException thrown: " + ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Logs a miss and returns null instead of throwing.
        /// </summary>
        internal static Session getSession(string sessionID)
        {
            AppServices appServices = new AppServices();
            Session session = null;
            if (!appServices.TryGetSession(sessionID, out session))
            {
                ErrorViewerWriter.WriteMessage("Session ID " + sessionID + " was not found.");
            }

            return session;
        }


        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            try
            {
                // Both the cookie path and the bearer path produce this type, so every
                // authenticated request gets its cookie reissued.
                var principal = context.ActionContext.RequestContext.Principal as SessionClaimsPrincipal;

                if (principal != null)
                {
                    // Reissuing on each authenticated response moves the cookie's expiry to five
                    // minutes after that response.
                    context.Result = new SessionCookieActionResult(principal.SessionID, principal.DataSourceName, context.Result);
                }
                else
                {
                    // When the setting holds a parsable URI, the result is replaced outright; a
                    // missing setting leaves the original result.
                    string serverUri = ConfigurationManager.AppSettings[IdentityModelServerURI];

                    if (!string.IsNullOrWhiteSpace(serverUri))
                    {
                        try
                        {
                            Uri identityServer = new Uri(serverUri);
                            context.Result = new AuthFailureResult(context.Request, identityServer);
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.WriteMessage("Exception thrown while parsing redirect uri from IdentityModelServerURI application setting.\n" + ex.Message);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return Task.FromResult(0);
        }
    }
}
