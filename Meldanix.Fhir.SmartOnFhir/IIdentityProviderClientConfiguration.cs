using System;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// The configuration instance used by the <see cref="IIdentityProviderClient"/> to determine
    /// where to authenticate the IdP user.
    /// </summary>
    public class IdentityProviderClientConfiguration : IIdentityProviderClientConfiguration
    {
        /// <summary>
        /// The IdP authority to authenticate the user against.
        /// </summary>
        public string Authority
        {
            get;
        }

        /// <summary>
        /// The client id to authenticate the IdP user against.
        /// </summary>
        public string ClientId
        {
            get;
        }

        /// <summary>
        /// The client secret to authenticate the IdP user against.
        /// </summary>
        public string? ClientSecret
        {
            get;
        }

        /// <summary>
        /// The collection of scopes to use when authenticating the IdP user.
        /// </summary>
        public string Scopes
        {
            get;
        }

        /// <summary>
        /// The EHR user claim in the IdP access token which indicates the name of the user logging in.
        /// </summary>
        public string? EhrUsernameClaim
        {
            get;
        }

        /// <summary>
        /// Additional configuration endpoints (optional)
        /// </summary>
        public IIdentityProviderClientConfigurationEndpoints? Endpoints
        {
            get;
        }

        /// <summary>
        /// Create the configuration instance for the <see cref="IIdentityProviderClient" />.
        /// </summary>
        /// <param name="authority">The base URL to the IdP authority.</param>
        /// <param name="clientId">The client id to authenticate the IdP user against.</param>
        /// <param name="clientSecret">The client secret to authenticate the IdP user against (optional).</param>
        /// <param name="scopes">The collection of scopes to use when authenticating the IdP user.</param>
        /// <param name="ehrUsernameClaim">The claim used in the IdP access token that identifies who the IdP user is.</param>
        /// <param name="endpoints">The endpoints used to contact the IdP Authorization server (optional).</param>
        /// <exception cref="System.ArgumentNullException">the <paramref name="authority"/> is null or <paramref name="clientId"/> is null or <paramref name="scopes"/> is null</exception>
        /// <exception cref="System.ArgumentException">the <paramref name="authority"/> is empty/whitespace or <paramref name="clientId"/> is empty/whitespace or <paramref name="scopes"/> is empty/whitespace</exception>
        public IdentityProviderClientConfiguration(string authority, string clientId, string? clientSecret, string scopes, string ehrUsernameClaim, IIdentityProviderClientConfigurationEndpoints? endpoints = null)
        {
            // Every required string is checked before any property is set, so a failure leaves no
            // half-built instance.
            Guard.StringIsNotNullOrWhitespace(authority, nameof(authority));
            Guard.StringIsNotNullOrWhitespace(clientId, nameof(clientId));
            Guard.StringIsNotNullOrWhitespace(scopes, nameof(scopes));
            // Although the property is nullable, the constructor requires a non-blank claim name.
            Guard.StringIsNotNullOrWhitespace(ehrUsernameClaim, nameof(ehrUsernameClaim));

            // Unlike the EHR configuration, these values are stored without trimming surrounding
            // spaces.
            Authority = authority;
            ClientId = clientId;
            // The secret is optional and may be null or blank.
            ClientSecret = clientSecret;
            Scopes = scopes;
            EhrUsernameClaim = ehrUsernameClaim;
            Endpoints = endpoints;
        }
    }

    /// <summary>
    /// A object model of endpoints used by the <see cref="IIdentityProviderClient" />
    /// to contact the IdP Authorization server.
    /// </summary>
    public class IdentityProviderClientConfigurationEndpoints : IIdentityProviderClientConfigurationEndpoints
    {
        /// <summary>
        /// The Discovery endpoint of the IdP Authorization server.
        /// </summary>
        public string? DiscoveryEndpoint { get; set; }

        /// <summary>
        /// The JWKS endpoint of the IdP Authorization server.
        /// </summary>
        public string? JwksEndpoint { get; set; }

        /// <summary>
        /// The Token endpoint of the IdP Authorization server.
        /// </summary>
        public string? TokenEndpoint { get; set; }
    }
}
