using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Custom query configuration
    /// </summary>
    public class CustomQueryConfiguration : IDocumentQueryTypeConfiguration
    {
        /// <summary>
        /// ID of the custom query in OnBase
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Document query type = custom-query
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; } = "custom-query";
    }
}
