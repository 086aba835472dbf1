using IdentityModel.Client;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{

    /// <summary>
    /// Helpers that turn an HTTP response body into IdentityModel response objects.
    /// </summary>
    internal static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Parses an HttpResponseMessage into a discovery response object used for validation.
        /// </summary>
        /// <param name="message">The message.</param>
        public static async Task<DiscoveryDocumentResponse> ToDiscoveryResponseAsync(this HttpResponseMessage message, DiscoveryPolicy policy = null)
        {
            // The status code is not checked here; the body is parsed whatever the status, leaving
            // validation to the caller or the policy.
            return await ProtocolResponse.FromHttpResponseAsync<DiscoveryDocumentResponse>(message, policy).ConfigureAwait(false);
        }

        /// <summary>
        /// Parses an HttpResponseMessage into a token response object.
        /// </summary>
        /// <param name="message">The message.</param>
        public static async Task<TokenResponse> ToTokenResponseAsync(this HttpResponseMessage message)
        {
            // The body is parsed as a token response without looking at the HTTP status.
            return await ProtocolResponse.FromHttpResponseAsync<TokenResponse>(message).ConfigureAwait(false);
        }
    }
}
