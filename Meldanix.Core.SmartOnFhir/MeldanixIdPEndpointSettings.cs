using System.ComponentModel;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Contains relative endpoints to the Meldanix IdP defined by MeldanixIdPSettings.Authority.
    /// </summary>
    public sealed class MeldanixIdPEndpointSettings
    {
        /// <summary>
        /// Endpoint that conforms to the OpenID Connect discovery document.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("discovery_document", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string DiscoveryDocument { get; set; }

        /// <summary>
        /// The public key enpoint for validating the Meldanix IdP token's signature.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("jwks", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Jwks { get; set; }

        /// <summary>
        /// The token endpoint used to exchange the authorization code for an access token.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("token_uri", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Token { get; set; }
    }
}
