using System;
using System.Linq;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Integrations.LOBBroker.Services
{
    /// <inheritdoc />
    /// <summary>
    /// Service provider. Called to determine how to authenticate, received authentication token from argument
    /// </summary>
    [RequiredLicense((ServerProductCode)302)]
    internal class LOBBrokerServiceProvider : ServiceProviderBase
    {
        /// <summary>
        /// This is the namespace our web services get deployed under.
        /// </summary>
        public override string Name
        {
            get
            {
                return "LOBBroker";
            }
        }

        /// <summary>
        /// Service provider. Called to determine how to authenticate, received authentication token from argument
        /// </summary>
        public override IAuthenticator GetAuthenticator(object authToken)
        {
            // The argument must be an AuthenticationToken; any other type throws an invalid cast
            // exception here.
            AuthenticationToken token = (AuthenticationToken)authToken;

            // A session id alone, or a user name with a password, goes to the base authenticator.
            // A user name without a password falls through to the access token path.
            if (token.Parameters.Values.ContainsKey("sessionId") ||
                (token.Parameters.Values.ContainsKey("username") &&
                 token.Parameters.Values.ContainsKey("password")))
            {
                return base.GetAuthenticator(authToken);
            }

            return new Meldanix.Services.CoreAccessTokenAuthenticator(authToken);
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static LOBBrokerServiceProvider()
        {
            try
            {
                // The broker is only initialised when a configuration section exists, so an
                // unconfigured server still loads the provider.
                if (!(LOBBrokerConfigSection.GetConfiguration() is null))
                {
                    LOBBroker.Initialize(Meldanix.Logging.Logger.ILogger, true);
                }
            }
            catch (Exception ex)
            {
                // Failures are recorded instead of rethrown, because an exception escaping a
                // static constructor would make the type unusable.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
    }
}
