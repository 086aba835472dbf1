using System.ComponentModel;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Configuration for the Meldanix IdP to authenticate a user during the SMART on FHIR launch process.
    /// </summary>
    public sealed class MeldanixIdPSettings
    {
        /// <summary>
        /// The base endpoint for the Meldanix IdP OpenID Connect service.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("issuer", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Authority { get; set; }

        /// <summary>
        /// The client ID assigned to the Meldanix IdP.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// The client secret assigned to the Meldanix IdP.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("client_secret", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Endpoints contacted by RAPID for authorization and user information.
        /// </summary>
        [JsonProperty("endpoints")]
        public MeldanixIdPEndpointSettings Endpoints { get; set; }

        /// <summary>
        /// The requested scopes, space-separated.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("scope")]
        public string Scopes { get; set; }

        /// <summary>
        /// The duration in minutes for resources will be cached before being refreshed. Defaults to 1440 minutes (1 day).
        /// </summary>
        [DefaultValue(1440)]
        [JsonProperty("cache_duration", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int CacheDuration { get; set; } = 1440;
    }
}
