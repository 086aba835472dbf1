    using Newtonsoft.Json;
    using System.Threading.Tasks;
    using System.Net.Http;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// An interface for getting the token and JWKS endpoints.
    /// </summary>
    internal interface ITokenEndpoints
    {
        /// <summary>
        /// Gets the token and jwks endpoints from the issuer.
        /// </summary>
        /// <param name="issuer">The issuer to search.</param>
        /// <returns>The TokenEndpoints object.</returns>
        Task<TokenEndpoints> GetEndpointsAsync(string issuer);
    }
}
