using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Mobile.Connect;
using Meldanix.Core.Security;

namespace Meldanix.Core.Mobile.Security
{
    /// <summary>
    /// Provides the properties and configuration for a Mobile Access Token.
    /// </summary>
    /// <remarks>
    /// Acess tokens are used to authenticate WCF request made by OnBase Mobile.
    /// </remarks>
    public class MobileAccessToken
    {
        #region Constants

        private const int TOKENLIFETIME = 13;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new MobileAccessToken instance.
        /// </summary>
        public MobileAccessToken()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the version of the token. This is used to ensure form and validation of the token are consistent client to server. 
        /// </summary>
        public CoreAccessTokenVersion TokenVersion { get; private set; }

        /// <summary>
        /// Gets the expiration Time of the token.
        /// </summary>
        public DateTime ExpirationTime { get; private set; }

        /// <summary>
        /// The access token used for the connection.
        /// </summary>
        public string Token { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates access token to identify the Mobile user using the API.
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>A AccessToken object</returns>
        public static MobileAccessToken CreateToken(Session session)
        {
            var accessToken = new MobileAccessToken();

            var deviceGuid = DeviceUtility.GetDeviceGuid(session);

            // Retain the access token based on the device ID
            var dataAccess = new ConnectDataAccess(session.DataSourceName);
            var contextData = new SessionContextData(null) { DeviceID = deviceGuid };
            // Expiry is based on the data source clock rather than the web server clock, so all
            // servers agree on it.
            var expirationTime = DataSource.GetDataSourceTime(session.DataSourceName) + TimeSpan.FromDays(TOKENLIFETIME);

            // if we have a new token, we need to make sure there are no old versions using this device id and user id 
            CoreAccessTokenManager.DeleteAccessToken(session.DataSourceName, session.User.ID, CoreAccessTokenProduct.Native, CoreAccessTokenType.MobileDevice, contextData);

            // persist and get the new token
            var accessTokenString = CoreAccessTokenManager.CreateToken(session, expirationTime,
                CoreAccessTokenVersion.V1, CoreAccessTokenProduct.Native, CoreAccessTokenType.MobileDevice,
                CoreAccessTokenFlags.IsPersonal, contextData);

            // Extract token properties for response
            var binaryToken = Convert.FromBase64String(accessTokenString);
            accessToken.TokenVersion = (CoreAccessTokenVersion)binaryToken[0];
            accessToken.ExpirationTime = expirationTime;
            accessToken.Token = accessTokenString;

            return accessToken;
        }

        #endregion
    }
}
