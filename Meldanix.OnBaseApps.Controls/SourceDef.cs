using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{

    /// <summary>
    /// Source definition/props to be set
    /// </summary>
    public class SourceDef
    {
        /// <summary>
        /// Source ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Source type
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Source configuration
        /// </summary>
        [JsonProperty("config")]
        public ISourceConfiguration Config { get; set; }
    }
}
