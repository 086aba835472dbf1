/*
 * Tracks whether a web request carries an authenticated session, and caches the session the base
 * authenticator returns so a core context can later be built from it. CheckSession fills the
 * cache, HasSession triggers it at most once, and CreateCoreContext reads it, so a session check
 * must come first. IsTrusted decides trust on its own, either from a fresh authentication or from
 * a signed data source on a CONNECT request.
 */
using System;
using System.Globalization;

using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using Meldanix.Types;
using Meldanix.Core;
using Request = Meldanix.Types.Request;
using Meldanix.Server;
using Meldanix.Logging;
using Meldanix.Runtime;

namespace Meldanix.Services
{
    /// <summary>
    /// Implements authentication for a web session.
    /// </summary>
    public class AuthenticationContext : AuthenticationContextBase
    {
        #region Implementation

        /// <summary>
        /// Null until CheckSession runs; then true or false to match whether _session is non-null.
        /// </summary>
        private bool? _hasSession;
        private Session _session;

        public AuthenticationContext(IAuthenticator auth, bool isWrapped)
            : base( auth, isWrapped )
        {
        }

        /// <summary>
        /// Ensure that the request has a validated session context.
        /// </summary>
        public Session CheckSession()
        {
            try
            {
                // Any exception from Authenticate is discarded, which leaves _session at its
                // previous value.
                _session = Authenticator.Authenticate( true ) as Session;
            }
            catch
            { }

            _hasSession = _session != null;

            return _session;
        }

        /// <summary>
        /// Ensure that the request has a validated session context.
        /// </summary>
        public bool HasSession
        {
            get {
                // Only the first read authenticates; later reads return the cached flag.
                if (!_hasSession.HasValue)
                {
                    CheckSession();
                }

                return _hasSession.Value;
            }
        }

        /// <summary>
        /// Ensures that the request is coming from a trusted source.
        /// </summary>
        public bool IsTrusted( Request request )
        {
            bool trusted = false;
            if ( Authenticator != null)
            {
                // Authenticates again rather than reusing _session, so this works whether or not
                // CheckSession has run.
                Session session = Authenticator.Authenticate( true ) as Session;
                if(session != null)
                {
                    trusted = session.IsTrusted;
                }
            }
            else if ( string.Compare( request.Name, "CONNECT", true, CultureInfo.InvariantCulture ) == 0 )
            {

                // Without an authenticator, trust needs both fields non-empty and a signature
                // check that doesn't throw; any exception leaves trusted false.
                string datasource = Convert.ToString( request["dataSource"] );
                string trustAPI = Convert.ToString( request["trustedAPI"] );
                if (datasource != null && trustAPI != null && trustAPI.Length > 0 && datasource.Length > 0)
                {
                    try
                    {
                        SignedPropertyUtility.VerifySignedProperty(trustAPI, datasource);
                        trusted = true;
                    }
                    catch
                    {
                    }
                }
            }

            return trusted;
        }

        public override ICoreContext CreateCoreContext()
        {
            // Throws SessionNotFoundException unless an earlier CheckSession stored a session.
            return CreateCoreContext(_session);
        }

        public static ICoreContext CreateCoreContext(Session session)
        {
            if ( session == null )
            {
                throw new SessionNotFoundException( "No session supplied to create context." );
            }

            return session.Context;
        }
        #endregion
    }
}
