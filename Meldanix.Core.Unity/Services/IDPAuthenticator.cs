/*
 * Turns an IdP token string into a session, reusing a process-wide cache keyed by the raw token.
 * Authenticate checks the cache first. On a miss, it decodes the token into authentication
 * properties, connects through AppServices and caches the resulting session. The cache subscribes
 * to each newly inserted session's SessionDisconnected event, and that handler removes the entry.
 * A cached token therefore maps to its session until the session disconnects.
 */
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Web;

namespace Meldanix.Core.Unity.Services
{

    /// <summary>
    /// This class is a support class that converts an IDPToken into an Meldanix.Services.Session object
    /// </summary>
    public static class IDPAuthenticator
    {
        
        public static Session Authenticate(string idpToken)
        {
            // The raw token string, before any decoding, is the cache key, so a cached token keeps
            // returning the session first stored for it.
            if (IDPSessionCache.GetSession(idpToken, out var cachedSession))
            {
                return cachedSession;
            }

            var authenticationProperties = CreateAuthPropertiesFromToken(idpToken);
            var authenticatedSession = AuthenicateIdPToken(authenticationProperties);

            // A null session is returned without caching. If another thread cached a different
            // session for the same token meanwhile, AddSession throws and the newly connected
            // session is not returned.
            if (authenticatedSession != null)
            {
                IDPSessionCache.AddSession(authenticatedSession, idpToken);
            }
            return authenticatedSession;
        }

        /// <summary>
        /// The token is URL-decoded, Base64-decoded, read as UTF-8 and deserialized as AuthToken
        /// JSON; any failure along that chain is wrapped in InvalidAcccessTokenException with the
        /// original as the inner exception.
        /// </summary>
        private static AuthenticationProperties CreateAuthPropertiesFromToken(string idpToken)
        {
            AuthToken authToken = null;
            try
            {
                var tokenBytes = Convert.FromBase64String(HttpUtility.UrlDecode(idpToken));
                var json = Encoding.UTF8.GetString(tokenBytes);

                authToken = JsonConvert.DeserializeObject<AuthToken>(json);
            }
            catch (Exception e)
            {
                throw new InvalidAcccessTokenException("Failed to deserialize the IdPToken.", e);
            }

            // Deserialization can succeed yet yield null, for example for the JSON literal null,
            // which is rejected separately.
            if (authToken == null)
            {
                throw new InvalidAcccessTokenException("Failed to deserialize the IdPToken.");
            }

            // Only the data source name and token ID come from the token; the product
            // classification is fixed to External and the client type to Unknown.
            return new AuthenticationProperties
            {
                Datasource = authToken.DataSourceName,
                IdPToken = authToken.ID,
                SignedProperties =
                {
                    ProductClassificationType = AuthenticationProperties.ProductClassificationType.External
                },
                ClientType = LoginClientType.Unknown
            };
        }

        private static Meldanix.Core.Session AuthenicateIdPToken(AuthenticationProperties authenticationProperties)
        {
            string authToken = null;
            var appServices = new AppServices();

            // Connect returns a string that is then used to fetch the session; a connection
            // failure is written to the error viewer and replaced by an
            // InvalidAcccessTokenException that does not carry the original exception.
            try
            {
                authToken = appServices.Connect(authenticationProperties);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                throw new InvalidAcccessTokenException("Failed to connect.");
            }

            return appServices.GetSession(authToken);
        }

        private static class IDPSessionCache
        {
            private class SessionIdpPair
            {
                internal Session Session { get; }

                internal string IdpToken { get; }

                internal SessionIdpPair(Session session, string idpToken)
                {
                    Session = session;
                    IdpToken = idpToken;
                }
            }

            /// <summary>
            /// Static, so entries are shared by all requests in the process and live until their
            /// session disconnects.
            /// </summary>
            private static ConcurrentDictionary<string, SessionIdpPair> _sessionCache = new ConcurrentDictionary<string, SessionIdpPair>();

            internal static bool AddSession(Session session, string idpToken)
            {
                // Null sessions and empty tokens are not cached; Authenticate ignores the false
                // result.
                if (session == null || StringUtils.IsNullOrEmpty(idpToken))
                {
                    return false;
                }

                var newSessionAndIdpPair = new SessionIdpPair(session, idpToken);

                /* 
                 * This will get or insert if it's not null.
                 * 
                 * Addition scenarios: GetOrAdd will only insert if there doesn't exist a value with the provided key.
                 * Retrieval scenarios: if the session already exists, it will just return the existing session.
                 * 
                 * This is to guard against race conditions among multiple threads requesting this key at the same time. 
                 * Whichever thread wins, gets that session and any other request will be returned the first-in session. 
                 */
                var sessionIdpPair = _sessionCache.GetOrAdd(idpToken, newSessionAndIdpPair);

                // A different session already stored under this token means the token was redeemed
                // elsewhere, which is treated as an error rather than a cache hit.
                if (sessionIdpPair.Session != session)
                {
                    throw new InvalidAcccessTokenException("Requested IdP token has already been redeemed.");
                }

                /* The object returned by GetOrAdd is the same object we just created */
                if (sessionIdpPair == newSessionAndIdpPair)
                {
                    // Only the thread whose pair was actually inserted attaches the handler, so
                    // each cached session is subscribed once.
                    session.SessionDisconnected += session_SessionDisconnected;
                }

                return true;
            }

            private static void RemoveSession(Session session)
            {
                if (session == null)
                {
                    return;
                }

                // Removal starts from the session, not the token, so every cached value is scanned
                // to find the matching pair.
                var sessionIdpPair = _sessionCache.Values.FirstOrDefault(x => x.Session == session);

                if (sessionIdpPair == null)
                {
                    return;
                }

                if (StringUtils.IsNullOrEmpty(sessionIdpPair.IdpToken))
                {
                    return;
                }

                if (_sessionCache.TryRemove(sessionIdpPair.IdpToken, out var removedSessionIdpPair))
                {
                    // The handler is detached only when TryRemove returned the same pair that the
                    // scan found.
                    if (sessionIdpPair == removedSessionIdpPair)
                    {
                        session.SessionDisconnected -= session_SessionDisconnected;
                    }
                }
            }

            /// <summary>
            /// Runs when a cached session disconnects and drops its entry, after which the same
            /// token can go through full authentication again.
            /// </summary>
            private static void session_SessionDisconnected(object sender, SessionDisconnectedEventArgs e)
            {
                if (e.Session != null)
                {
                    RemoveSession(e.Session);
                }
            }

            internal static bool GetSession(string idpToken, out Session session)
            {
                session = null;

                // Blank tokens count as a cache miss rather than an error, so Authenticate goes on
                // to decode them.
                if (string.IsNullOrWhiteSpace(idpToken))
                {
                    return false;
                }

                if (!(_sessionCache.TryGetValue(idpToken, out var sessionIdpPair)))
                {
                    return false;
                }

                session = sessionIdpPair.Session;
                return true;
            }
        }
    }
}
