using IdentityModel.Client;
// IdentityModel 4 and later name the discovery response DiscoveryDocumentResponse.
using DiscoveryResponse = IdentityModel.Client.DiscoveryDocumentResponse;

namespace Meldanix.ContentComposer.Shared.Services
{
    /// <summary>
    /// Identity service.
    /// </summary>
    public class IdentityService : IIdentityService
    {
        /// <summary>
        /// Retrieve the token endpoint.
        /// </summary>
        /// <param name="response">Location and version information of idp web api authentication api.</param>
        /// <returns>Authentication's token endpoint.</returns>
        public string GetTokenEndpoint(DiscoveryResponse response)
        {
            // Null when the response is null, so callers should check IsError first.
            return response?.TokenEndpoint;
        }

        /// <summary>
        /// Whether or not the response is an error.
        /// </summary>
        /// <param name="response">Location and version information of idp web api authentication api.</param>
        /// <returns>True if the response is an error, false otherwise.</returns>
        public bool IsError(DiscoveryResponse response)
        {
            // A null response counts as an error, so callers never go on to read a missing
            // endpoint.
            return response?.IsError ?? true;
        }

        /// <summary>
        /// Get the reason behind retrieving an http error response.
        /// </summary>
        /// <param name="response">Location and version information of idp web api authentication api.</param>
        /// <returns>The reason behind the http error response.</returns>
        public string GetHttpErrorReason(DiscoveryResponse response)
        {
            // Null both for a null response and for a response that carries no error text.
            return response?.Error;
        }
    }
}
