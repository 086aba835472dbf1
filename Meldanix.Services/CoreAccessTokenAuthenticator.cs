/*
 * Builds access-token authentication properties from a token's parameter values. It uses them to
 * open one application-services session, created on the first Authenticate call and reused
 * afterward. Close ends that session only for config-login tokens; other token types keep it.
 */
using System;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Common.Core;

namespace Meldanix.Services
{
    /// <summary>
    /// Authenticator class that will attempt to authenticate an access token with
    /// core.
    /// </summary>    
    public class CoreAccessTokenAuthenticator : IAuthenticator
    {
        private AuthenticationProperties _authProps;
        private Session _session;

        public CoreAccessTokenAuthenticator( Object authToken )
        {
            // The argument must be an AuthenticationToken or the cast throws InvalidCastException.
            // Parameter values are read by the keys dsn, uid, un, tt and tp, with did optional.
            AuthenticationToken at = ( AuthenticationToken )authToken;
            _authProps = new AuthenticationProperties();
            _authProps.AuthenticationMethod = Meldanix.Authentication.AuthenticationMethod.Basic | Meldanix.Authentication.AuthenticationMethod.AccessToken;
            _authProps.Datasource = Convert.ToString( at.Parameters.Values[ "dsn" ] );

            _authProps.Token = new AuthenticationProperties.AccessToken();
            _authProps.Token.UID = Convert.ToString( at.Parameters.Values[ "uid" ] );
            _authProps.Token.Usernum = Convert.ToInt64(at.Parameters.Values[ "un" ] );
            _authProps.Token.TokenType = ( CoreAccessTokenType )( Convert.ToUInt16( at.Parameters.Values[ "tt" ] ) );
            _authProps.Token.Product = ( CoreAccessTokenProduct )Convert.ToUInt16( at.Parameters.Values[ "tp" ] );
            var deviceID = at.Parameters.Values[ "did" ] as string;
            // A blank or whitespace device ID is left unset on the token.
            if(!string.IsNullOrWhiteSpace( deviceID ) )
            {
                _authProps.Token.DeviceID = deviceID;
            }

            // Config-login and impersonation tokens both skip license consumption; only
            // impersonation also marks the login as a service login.
            if ( _authProps.Token.TokenType == CoreAccessTokenType.ConfigLogin )
            {
                _authProps.SignedProperties.ConsumeLicense = false;
            }
            else if ( _authProps.Token.TokenType == CoreAccessTokenType.AllowImpersonation )
            {
                _authProps.SignedProperties.ConsumeLicense = false;
                _authProps.SignedProperties.ServiceLogin = true;
            }
        }

        #region IAuthenticator Members

        public object Authenticate()
        {
            // An empty Type array passes as the params object array, and Authenticate ignores the
            // extra arguments.
            var @params = new Type[] { };
            return Authenticate( @params );
        }

        public object Authenticate( params object[] extra )
        {
            // Connects only once; later calls return the cached session until Close clears it.
            if ( _session == null )
            {
                var appServices = new AppServices();
                string sessionID = appServices.Connect( _authProps );

                _session = appServices.GetSession( sessionID );
            }

            return _session;
        }

        public void Close()
        {
            // Disconnects through application services and on the session itself, then disposes it
            // and clears the cache so the next Authenticate reconnects.
            if ( _session != null && _authProps.Token.TokenType == CoreAccessTokenType.ConfigLogin )
            {
                var appServices = new AppServices();
                appServices.Disconnect( _session.ID );
                _session.Disconnect();
                _session.Dispose();
                _session = null;
            }
        }

        #endregion
    }
}
