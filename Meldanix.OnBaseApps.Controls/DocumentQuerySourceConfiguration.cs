using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Document query type sources
    /// Handles static and dynamic document lists
    /// </summary>
    public class DocumentQuerySourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Document query type configuration
        /// </summary>
        [JsonProperty("config")]
        public IDocumentQueryTypeConfiguration Config { get; set; }
        /// <summary>
        /// Flag to indicate if the source should show ad hoc tasks
        /// </summary>
        [JsonProperty("showAdhocTasks")]
        public bool ShowAdhocTasks { get; set; }

        /// <summary>
        /// Flag to indicate if the source should show system tasks
        /// </summary>
        [JsonProperty("showSystemTasks")]
        public bool ShowSystemTasks { get; set; }
    }
}
