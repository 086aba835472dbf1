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
        public static async Task<DiscoveryResponse> ToDiscoveryResponseAsync(this HttpResponseMessage message, DiscoveryPolicy policy = null)
        {
            // The status code is not checked here; the body is parsed whatever the status, leaving
            // validation to the caller or the policy.
            string jsonString = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
            return new DiscoveryResponse(jsonString, policy);
        }

        /// <summary>
        /// Parses an HttpResponseMessage into a token response object.
        /// </summary>
        /// <param name="message">The message.</param>
        public static async Task<TokenResponse> ToTokenResponseAsync(this HttpResponseMessage message)
        {
            string jsonString = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The body is parsed as a token response without looking at the HTTP status.
            return new TokenResponse(jsonString);
        }
    }
}
