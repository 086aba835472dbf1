namespace Meldanix.Fhir.SmartOnFhir
{
    using System.Threading.Tasks;

    /// <summary>
    /// Methods used to perform calls to IdP Server.
    /// </summary>
    public interface IIdentityProviderServerEndpoints
    {
        /// <summary>
        /// Retrieves the Uri for the Token endpoint hosted on the server.
        /// </summary>
        /// <returns>A string referring to the uri for the Token endpoint.</returns>
        Task<string> GetTokenEndpointAsync();

        /// <summary>
        /// Retrieves the Uri for the Jwks endpoint hosted on the server.
        /// </summary>
        /// <returns>A string referring to the uri for the Jwks endpoint.</returns>
        Task<string> GetJwksEndpointAsync();
    }
}
