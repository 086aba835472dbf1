namespace Meldanix.Fhir.SmartOnFhir
{
    using System.Threading.Tasks;

    /// <summary>
    /// Client for the identity provider, covering token exchange, addendum exchange and JWT bearer
    /// exchange.
    /// </summary>
    public interface IIdentityProviderClient
    {
        /// <summary>
        /// Performs Token Exchange with the IdP to acquire a Meldanix SMART on FHIR access token
        /// </summary>
        /// <param name="ehrIdToken">The EHR's id_token</param>
        /// <returns>The acquired access token</returns>
        Task<string> DoTokenExchangeAsync(string ehrIdToken);

        /// <summary>
        /// Retrieves additional information from the IdP about an existing SMART on FHIR association
        /// </summary>
        /// <param name="meldanixAccessToken">The Meldanix SMART on FHIR access token</param>
        /// <param name="metadata">The additional metadata to be attached to the object</param>
        /// <returns>A JSON object containing the requested information</returns>
        Task<string> DoAddendumExchangeAsync(string meldanixAccessToken, string metadata);

        /// <summary>
        /// Performs JWT Bearer exchange with the IdP to acquire scoped TokenCredentials for FHIR API calls
        /// </summary>
        /// <param name="fhirAuthClientId">The FHIR client id that is used to retrieve scoped tokens</param>
        /// <param name="fhirAuthScope">The scopes defined for the FHIR api</param>
        /// <returns>An object containing scoped TokenCredentials for FHIR</returns>
        Task<ISmartOnFhirResponse> DoJWTBearerExchangeAsync(string fhirAuthClientId, string fhirAuthScope);
    }

    /// <summary>
    /// Identity provider settings; ClientId, ClientSecret and Scopes here are for the FHIR
    /// integration and are separate from the EHR client settings.
    /// </summary>
    public interface IIdentityProviderClientConfiguration
    {
        /// <summary>
        /// The IdP hostname
        /// </summary>
        string Authority { get; }

        /// <summary>
        /// The client id for the FHIR integration
        /// </summary>
        string ClientId { get; }

        /// <summary>
        /// The client secret for the FHIR integration
        /// </summary>
        string ClientSecret { get; }

        /// <summary>
        /// The scope requested in access tokens made by this FHIR integration.
        /// </summary>
        string Scopes { get; }

        /// <summary>
        /// The key of Claim containing the user identifier
        /// </summary>
        string EhrUsernameClaim { get; }

        /// <summary>
        /// Endpoints used against the identity provider; unlike the EHR endpoints this set has no
        /// authorize or capability statement endpoint.
        /// </summary>
        IIdentityProviderClientConfigurationEndpoints Endpoints { get; }
    }

    public interface IIdentityProviderClientConfigurationEndpoints
    {
        string DiscoveryEndpoint { get; }
        string JwksEndpoint { get; }
        string TokenEndpoint { get; }
    }
}
