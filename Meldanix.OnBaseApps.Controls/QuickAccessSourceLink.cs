using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Quick access source link component
    /// </summary>
    public class QuickAccessSourceLink
    {
        /// <summary>
        /// Id of source component to link
        /// </summary>
        [JsonProperty("sourceId")]
        public string SourceId { get; set; }

        /// <summary>
        /// Link label or title
        /// </summary>
        [JsonProperty("label")]
        public string Label { get; set; }

        /// <summary>
        /// Optional route binding
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }

        /// <summary>
        /// Flag for if source link referred to an invalid component
        /// </summary>
        [JsonProperty("isInvalid")]
        public bool IsInvalid { get; set; }
    }
}
