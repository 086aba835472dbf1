using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component for Quick Access With Sources Layout image and configuration data
    /// </summary>
    public class QuickAccessCard
    {
        /// <summary>
        /// Card label or title
        /// </summary>
        [JsonProperty("label")]
        public string Label { get; set; }

        /// <summary>
        /// Disclaimer text or dependency requirement
        /// </summary>
        [JsonProperty("helpText")]
        public string HelpText { get; set; }

        /// <summary>
        /// List of actions to display on the contextual bar
        /// </summary>
        [JsonProperty("actions")]
        public IEnumerable<Action> Actions { get; set; }

        /// <summary>
        /// List of Source Links to display on the contextual bar
        /// </summary>
        [JsonProperty("sourceLinks")]
        public IEnumerable<QuickAccessSourceLink> SourceLinks { get; set; }
    }
}
