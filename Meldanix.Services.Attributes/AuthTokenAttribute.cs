/*
 * Authenticates Web API requests from a base64-encoded JSON AuthToken taken from the Authorization
 * header or, failing that, an "obidptok" query parameter. Identity-provider and core access tokens
 * are exchanged for a new session through AppServices.Connect, while session tokens are checked
 * against the stored session; success sets a SessionClaimsPrincipal. The per-request authContext
 * is kept in HttpContext.Current.Items so that ChallengeAsync, which runs later in the same
 * request, can put the issued session token in the response. Without a session principal,
 * ChallengeAsync instead returns an AuthFailureResult for the configured identity server. Both
 * entry points log exceptions instead of throwing them.
 */
using Meldanix.Authentication;
using Meldanix.Authentication.Configuration;
using Meldanix.Core;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Core.AuthenticationProperties;
using System.Web.Http.Filters;
using System.Web;
using System.Security.Principal;

namespace Meldanix.Services.Attributes
{
    public class AuthTokenAttribute
        : System.Attribute, IAuthenticationFilter
    {
        /// <summary>
        /// Name of the app setting read in ChallengeAsync; a missing or blank value means no
        /// failure result is set.
        /// </summary>
        public const string IdentityModelServerURI = "IdentityModelServerURI";

        /// <summary>
        /// Key under which AuthenticateAsync stores the authContext in HttpContext.Current.Items
        /// for ChallengeAsync; the entry lives only for the current request.
        /// </summary>
        private const string authContextItem = "AuthToken::authContext";
        /// <summary>
        /// Sent as the signed product classification on every Connect call; with the parameterless
        /// constructor it keeps the enum's default value.
        /// </summary>
        private ProductClassificationType prodClassificationType;

        public AuthTokenAttribute() { }
        public AuthTokenAttribute(ProductClassificationType productClassificationType)
        {
            prodClassificationType = productClassificationType;
        }

        /// <summary>
        /// Web API reads this to allow only one instance of this filter per scope.
        /// </summary>
        public bool AllowMultiple
        {
            get { return false; }
        }

        /// <summary>
        /// Returns a completed task in every case. Principal is set only when one of the three
        /// token paths yields a non-empty session ID, so an unknown token type, a failed exchange
        /// or a missing token leaves it unchanged, and ChallengeAsync then treats the request as
        /// unauthenticated.
        /// </summary>
        public Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            try
            {
                AuthToken token = null;
                // The header wins: the query string is read only when there is no Authorization
                // header or its parameter fails to decode.
                if (tryGetAuthHeaderToken(context, out token) ||
                    tryGetRequestQueryToken(context, out token))
                {
                    // Created before the exchange so the try methods can record the mapped token
                    // or the exception on it.
                    authContext authContext = new authContext(token);

                    string sessionID = String.Empty;
                    if (token.Type == TokenType.IdPToken)
                    {
                        // An exchanged token yields a freshly connected session, so the principal
                        // uses the new session ID, not the request token's ID.
                        if (tryTradeInIdPTokenForSession(token, authContext))
                            sessionID = authContext.MappedSessionIDToken.ID;
                    }
                    else if (token.Type == TokenType.SessionToken)
                    {
                        // A session token keeps its own ID once it matches the stored session's
                        // user and data source.
                        if (tryValidateSessionIdToken(token, authContext))
                            sessionID = token.ID;
                    }
                    else if (token.Type == TokenType.CoreAccessToken)
                    {
                        if (tryTradeInCoreAccessTokenForSession(token, authContext))
                            sessionID = authContext.MappedSessionIDToken.ID;
                    }

                    if (StringUtils.IsNotNullOrEmpty(sessionID))
                    {
                        // The principal carries the original request token, not the mapped session
                        // token.
                        context.Principal = new SessionClaimsPrincipal(sessionID, token);
                        // Stored only on success; ChallengeAsync reads it whenever the principal
                        // is a SessionClaimsPrincipal.
                        HttpContext.Current.Items[authContextItem] = authContext;
                    }
                }
                else
                {
                    ErrorViewerWriter.WriteMessage("AuthToken not found.");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so the request continues with whatever
                // Principal it already had.
                TraceLogWriter.Write("Unexpected Exception in AuthenticateAsync :\n" + ex.Message + "\n" + ex.StackTrace);
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Runs after AuthenticateAsync within the same request and relies on the state it stored.
        /// </summary>
        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            try
            {
                if (context.ActionContext.RequestContext.Principal is SessionClaimsPrincipal)
                {
                    // Reads the context that AuthenticateAsync stored when it set this principal.
                    authContext authContext = HttpContext.Current.Items[authContextItem] as AuthTokenAttribute.authContext;
                    // Only exchanged tokens are swapped. For a session token the client already
                    // holds the right token, so the result passes through unchanged.
                    if (authContext.TokenType == TokenType.IdPToken ||
                        authContext.TokenType == TokenType.CoreAccessToken)
                    {
                        // Wraps the result rather than replacing it, so the action's own response
                        // is still produced and then receives the session token header.
                        context.Result = new TokenSwapActionResult(authContext.MappedSessionIDToken, context.Result);
                    }
                }
                else
                {
                    // When the setting holds a parsable URI, the result is replaced outright;
                    // without it the original result is left as is.
                    string serverUri = ConfigurationManager.AppSettings[IdentityModelServerURI];

                    if (!string.IsNullOrWhiteSpace(serverUri))
                    {
                        try
                        {
                            // An unparsable value throws UriFormatException here, which is logged
                            // and leaves context.Result unchanged.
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
            catch (Exception ex)
            {
                TraceLogWriter.Write("Unexpected Exception in ChallengeAsync :\n" + ex.Message + "\n" + ex.StackTrace);
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Scans all query keys for "obidptok", ignoring case. A value that fails to decode is
        /// logged and the scan carries on, so false is returned only when no matching key decodes.
        /// </summary>
        private static bool tryGetRequestQueryToken(HttpAuthenticationContext context, out AuthToken token)
        {
            var uriBuilder = new UriBuilder(context.Request.RequestUri);

            var query = System.Web.HttpUtility.ParseQueryString(uriBuilder.Query);

            foreach (var key in query.AllKeys)
            {
                if (string.Equals(key, "obidptok", StringComparison.OrdinalIgnoreCase))
                {
                    var value = query[key];

                    try
                    {
                        token = deserializeToken(value);
                        return true;
                    }
                    catch (Exception)
                    {
                        TraceLogWriter.Write("Query parameter \"" + key +
                            "\" value could not be deserialized to an AuthToken.");
                    }
                }
            }

            token = null;
            return false;
        }

        /// <summary>
        /// The header's scheme is not checked: any Authorization parameter is decoded. A header
        /// with no parameter passes null to FromBase64String, whose ArgumentNullException is caught
        /// and reported as false.
        /// </summary>
        private static bool tryGetAuthHeaderToken(HttpAuthenticationContext context, out AuthToken token)
        {
            var authHeader = context.Request.Headers.Authorization;

            if (authHeader != null)
            {
                var value = authHeader.Parameter;
                try
                {
                    token = deserializeToken(value);
                    return true;
                }
                catch (Exception)
                {
                    TraceLogWriter.Write("Authorization Header value could not be deserialized to an AuthToken.");
                }
            }

            token = null;
            return false;
        }

        /// <summary>
        /// Reverses TokenSwapActionResult's encoding: base64 to UTF-8 text to JSON. Invalid base64
        /// throws FormatException and bad JSON throws a Json.NET exception; the callers catch both.
        /// </summary>
        private static AuthToken deserializeToken(string obidptok)
        {
            byte[] b64EncodedBytes = System.Convert.FromBase64String(obidptok);
            string jsonString =
                System.Text.Encoding.UTF8.GetString(b64EncodedBytes);

            return Newtonsoft.Json.JsonConvert.DeserializeObject<AuthToken>(jsonString);
        }

        /// <summary>
        /// Exchanges an identity-provider token for a new session and records it as
        /// MappedSessionIDToken. A false return leaves the cause in context.Exception.
        /// </summary>
        private bool tryTradeInIdPTokenForSession(AuthToken token, authContext context)
        {
            if (context == null)
                context = new authContext(token);

            try
            {
                AppServices appServices = new AppServices();

                AuthenticationProperties authProps = new AuthenticationProperties();
                authProps.Datasource = token.DataSourceName;
                authProps.IdPToken = token.ID;
                authProps.SignedProperties.ProductClassificationType = this.prodClassificationType;
                // Connect returns the new session's ID, and the session is then looked up only to
                // copy its user ID.
                string OBsessionId = appServices.Connect(authProps);
                // getSession returns null for an unknown ID, so session.User below throws
                // NullReferenceException, and the general catch reports failure.
                Session session = getSession(OBsessionId);
                AuthToken outToken = new AuthToken();
                outToken.ID = OBsessionId;
                outToken.DataSourceName = token.DataSourceName;
                outToken.Method = token.Method;
                // The outgoing token is typed SessionToken so that the client can send it back
                // through the session-token path.
                outToken.Type = TokenType.SessionToken;
                outToken.UserID = session.User.ID;
                outToken.UserPopulation = token.UserPopulation;

                context.MappedSessionIDToken = outToken;

                return true;
            }
            catch (AuthenticationException ex)
            {
                ErrorViewerWriter.WriteMessage("AuthenticationException thrown: " + ex.Message);
                context.Exception = ex;
                return false;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(ex.Message);
                context.Exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Performs the same exchange as the identity-provider path, but wraps the request token's
        /// ID and UserID in a document-type core AccessToken for Connect.
        /// </summary>
        private bool tryTradeInCoreAccessTokenForSession(AuthToken token, authContext context)
        {
            if (context == null)
                context = new authContext(token);

            try
            {
                AppServices appServices = new AppServices();

                AccessToken authToken = new AccessToken();
                authToken.TokenType = Meldanix.Common.Core.CoreAccessTokenType.Document;
                authToken.UID = token.ID;
                authToken.Usernum = token.UserID;
                authToken.Product = Meldanix.Common.Core.CoreAccessTokenProduct.Core;

                AuthenticationProperties authProps = new AuthenticationProperties();
                authProps.Datasource = token.DataSourceName;
                authProps.Token = authToken;

                authProps.SignedProperties.ProductClassificationType = this.prodClassificationType;

                string OBsessionId = appServices.Connect(authProps);
                Session session = getSession(OBsessionId);
                AuthToken outToken = new AuthToken();
                outToken.ID = OBsessionId;
                outToken.DataSourceName = token.DataSourceName;
                outToken.Method = token.Method;
                outToken.Type = TokenType.SessionToken;
                outToken.UserID = session.User.ID;
                outToken.UserPopulation = token.UserPopulation;

                context.MappedSessionIDToken = outToken;

                return true;
            }
            catch (AuthenticationException ex)
            {
                ErrorViewerWriter.WriteMessage("AuthenticationException thrown: " + ex.Message);
                context.Exception = ex;
                return false;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.WriteMessage(ex.Message);
                context.Exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Logs a miss and returns null rather than throwing, leaving the caller to handle the
        /// null.
        /// </summary>
        private static Session getSession(string sessionID)
        {
            AppServices appServices = new AppServices();
            Session session = null;
            if (!appServices.TryGetSession(sessionID, out session))
            {
                ErrorViewerWriter.WriteMessage("Session ID " + sessionID + " was not found.");
            }

            return session;
        }

        /// <summary>
        /// A token is valid only when its session exists, its user ID matches by object.Equals and
        /// its data source matches ignoring case; for example, "prod" matches a session on "PROD".
        /// A missing session returns false without setting context.Exception.
        /// </summary>
        private static bool tryValidateSessionIdToken(AuthToken token, authContext context)
        {
            if (context == null)
                context = new authContext(token);

            try
            {
                Session session = getSession(token.ID);
                if (session == null)
                    return false;

                if (!object.Equals(token.UserID, session.User.ID) ||
                    !string.Equals(token.DataSourceName, session.DataSourceName, StringComparison.OrdinalIgnoreCase))
                {
                    ErrorViewerWriter.WriteMessage("Session token does not match session " + token.ID + ".");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                context.Exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Per-request state shared between AuthenticateAsync and ChallengeAsync: the incoming
        /// token, the session token it was exchanged for, and any exception from the exchange.
        /// </summary>
        private class authContext
        {
            public readonly AuthToken RequestToken;
            public AuthToken MappedSessionIDToken;
            /// <summary>
            /// Derived from the request token, so it reports the incoming type even after an
            /// exchange produced a SessionToken.
            /// </summary>
            public TokenType TokenType { get { return RequestToken.Type; } }
            public System.Exception Exception;
            public bool IsAuthenticationFailure { get { return Exception is AuthenticationException; } }

            public authContext(AuthToken requestToken)
            {
                this.RequestToken = requestToken;
            }
        }
    }
}
