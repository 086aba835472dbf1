using System;
using System.Threading;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Core.Authentication;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Security;

namespace Meldanix.Core
{
    public partial class Session
    {
        #region Connect

        /// <summary>
        /// The last session number handed out by this process; it starts at a random point so
        /// that processes serving one data source do not hand out the same numbers.
        /// </summary>
        private static long _lastSessionNumber = new Random().Next(1, int.MaxValue / 2);

        /// <summary>
        /// Connects a new session to the data source named in the properties.
        /// </summary>
        /// <remarks>
        /// The login is authenticated (or its access token or IdP token is redeemed), the user is
        /// set on the session, the session's client licence is acquired, and the session is
        /// registered in the session store under a new auth token.
        /// </remarks>
        /// <param name="authProps">How the login is to be performed.</param>
        /// <returns>The connected session.</returns>
        /// <exception cref="AuthenticationException">The login failed.</exception>
        public static Session Connect(AuthenticationProperties authProps)
        {
            Guard.VerifyArgumentNotNull(authProps, nameof(authProps));
            Guard.StringIsNotNullOrWhitespace(authProps.Datasource, "Datasource");

            string dataSourceName = authProps.Datasource;
            AuthenticationMethod method;
            CoreAccessToken token = redeemLogin(authProps, out method);
            if (token == null)
            {
                throw new AuthenticationException(
                    (long)Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.Authentication),
                    authProps.Username, dataSourceName);
            }

            ISessionDataAccess store = SessionDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            long sessionNumber = authProps.SignedProperties.PreAuthenticatedSessionId ?? Interlocked.Increment(ref _lastSessionNumber);
            Session session = new Session(dataSourceName, sessionNumber, Guid.NewGuid().ToString(), store);
            session._authenticationProperties = authProps;
            session.HowSessionAuthenticated = method;
            session.PreAuthenticationMethod = authProps.AuthenticationMethod;
            session.IsTrusted = authProps.SignedProperties.AnyPropertiesSet;

            try
            {
                // Sets session.User from the token.
                Authenticator.FinalizeAuthentication(session, token);
                if (session._user == null)
                {
                    throw new AuthenticationException(
                        (long)Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.Existence),
                        authProps.Username, dataSourceName);
                }
                session._isInitialized = true;
                // From here on the session's authentication properties are read only; code that
                // must change them (the licence manager, background sessions) lifts this itself.
                authProps.ReadOnly = true;

                // Registered before the licence is taken: the licence manager first checks that
                // the session has not been revoked, which looks for its auth token.
                store.Register(session);

                LicenseManager licenseManager = LicenseManager.GetLicenseManager(dataSourceName);
                licenseManager.AttachSession(session);
                // None lets the licence manager pick the client product from the login's
                // classification; it throws when no licence can be had. A deferred licence is
                // taken as a transitory seat and consumed later.
                licenseManager.AcquireClientLicense(session, ClientProductCode.None);
            }
            catch
            {
                session.Dispose();
                throw;
            }
            return session;
        }

        /// <summary>
        /// Connects a new session with a user name and password.
        /// </summary>
        /// <param name="dataSourceName">The data source to connect to.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="consumeLicense">Whether the session takes a client licence.</param>
        /// <returns>The connected session.</returns>
        public static Session Connect(string dataSourceName, string userName, string password, bool consumeLicense)
        {
            AuthenticationProperties authProps = new AuthenticationProperties
            {
                Datasource = dataSourceName,
                Username = userName,
                Password = password
            };
            authProps.SignedProperties.ConsumeLicense = consumeLicense;
            return Connect(authProps);
        }

        /// <summary>
        /// Authenticates the login, or redeems the token it carries, and returns the token that
        /// completes it.
        /// </summary>
        private static CoreAccessToken redeemLogin(AuthenticationProperties authProps, out AuthenticationMethod method)
        {
            string dataSourceName = authProps.Datasource;
            AuthenticationProperties.AccessToken accessToken = authProps.Token;
            if (accessToken != null)
            {
                method = AuthenticationMethod.AccessToken;
                return CoreAccessTokenManager.GetAccessToken(dataSourceName, accessToken.UID, accessToken.Usernum,
                    accessToken.Product, accessToken.TokenType);
            }

            string idpToken = authProps.IdPToken;
            if (string.IsNullOrEmpty(idpToken))
            {
                AuthenticationResult result = Authenticator.Authenticate(authProps);
                idpToken = result.IdPToken;
            }

            IdPToken token = CoreAccessTokenManager.GetIdPToken(dataSourceName, idpToken);
            IdPContextData contextData = token == null ? null : token.ContextData as IdPContextData;
            method = contextData != null && contextData.Result != null
                ? contextData.Result.Method
                : authProps.AuthenticationMethod;
            return token;
        }

        #endregion Connect
    }
}
