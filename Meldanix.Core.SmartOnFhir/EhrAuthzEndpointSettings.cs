using System.ComponentModel;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Contains endpoints to the EHR used to obtain an authorization code and exchange it for an access token.
    /// </summary>
    public sealed class EhrAuthzEndpointSettings
    {
        /// <summary>
        /// The authorization endpoint used to obtain the authorization code.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("auth_uri", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Authorize { get; set; }

        /// <summary>
        /// The public key enpoint for validating the EHR launch ID token signature.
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

        /// <summary>
        /// The endpoint to provide the conformance statement for the EHR. This may not be present.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("conformance_statement", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string CapabilityStatement { get; set; }

        /// <summary>
        /// Endpoint that conforms to the OpenID Connect discovery document.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("discovery_document", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string DiscoveryDocument { get; set; }
    }
}
