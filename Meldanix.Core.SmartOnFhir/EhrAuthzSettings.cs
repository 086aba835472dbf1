using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Core.SmartOnFhir.Legacy.Json;
using Newtonsoft.Json;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Client configuration to authorize with the associated EHR.
    /// </summary>
    public sealed class EhrAuthzSettings
    {
        /// <summary>
        /// The list of issuers who may issue SMART on FHIR launch ID tokens.
        /// </summary>
        [JsonConverter(typeof(StringOrArrayConverter))]
        [JsonProperty("approved_launch_issuers", DefaultValueHandling = DefaultValueHandling.Ignore, ItemConverterType = typeof(StringOrArrayConverter))]
        public IEnumerable<string> ApprovedLaunchIssuers { get; set; }

        /// <summary>
        /// The list of issuers who may issue SMART on FHIR tokens.
        /// </summary>
        [JsonConverter(typeof(StringOrArrayConverter))]
        [JsonProperty("approved_token_issuers", DefaultValueHandling = DefaultValueHandling.Ignore, ItemConverterType = typeof(StringOrArrayConverter))]
        public IEnumerable<string> ApprovedTokenIssuers { get; set; }

        /// <summary>
        /// The client ID for the RAPID session.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("client_id")]
        public string ClientId { get; set; }

        /// <summary>
        /// The client secret used to exchange the authorization code for an access token.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("client_secret", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Endpoints contacted by RAPID for authorization and user information.
        /// </summary>
        [JsonProperty("endpoints")]
        public EhrAuthzEndpointSettings Endpoints { get; set; }

        /// <summary>
        /// The redirect URI for every launch type.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("redirect_uri", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string RedirectUri { get; set; }

        /// <summary>
        /// The requested scopes, space-separated.
        /// </summary>
        [DefaultValue(null)]
        [JsonProperty("scope")]
        public string Scopes { get; set; }

        /// <summary>
        /// The duration in minutes resources will be cached before being refreshed. Defaults to 1440 minutes (1 day).
        /// </summary>
        [DefaultValue(1440)]
        [JsonProperty("cache_duration", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int CacheDuration { get; set; } = 1440;
    }
}
