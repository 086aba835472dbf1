using System.Net.Http;

namespace Meldanix.Integrations.Messaging.Transport
{
    /// <summary>
    /// Common interface to implement when retrieving an authentication token from a remote endpoint
    /// </summary>
    public interface IAuthenticator
    {
        /// <summary>
        /// Method to add authentication information to the HttpRequestMessage
        /// </summary>
        /// <param name="httpRequestMessage">The HttpRequestMessage we are building prior to making a call</param>
        void AddAuthenticationInfo(HttpRequestMessage httpRequestMessage);
        /// <summary>
        /// Method to return information about the authentication attempt, including the access token, token_remaing time (in seconds), resultCode and a string resultMessage that will contain any error messages that were returned during the attempt
        /// </summary>
        /// <returns><see cref="AuthenticationResponse"/></returns>
        AuthenticationResponse GetAuthenticationResponse();
    }
}
