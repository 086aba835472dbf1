    using System.Net.Http;
    using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// An interface for calls back to the token validation.
    /// </summary>
    internal interface ITokenValidationEndpoints
    {
        /// <summary>
        /// Gets the jwks endpoint from the issuer.
        /// </summary>
        /// <param name="issuer">The issuer to search.</param>
        /// <returns>The jwks endpoint.</returns>
        Task<string> GetJwksEndpointAsync(string issuer);
    }
}
