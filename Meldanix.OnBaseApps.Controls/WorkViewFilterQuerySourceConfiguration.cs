using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Work view filter source configuration
    /// </summary>
    public class WorkViewFilterQuerySourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Filter ID for the work view
        /// </summary>
        [JsonProperty("filterId")]
        public string FilterID { get; set; }

        /// <summary>
        /// Flag to indicate if the source should show ad hoc tasks
        /// </summary>
        [JsonProperty("showAdhocTasks")]
        public bool ShowAdhocTasks { get; set; } = false;

        /// <summary>
        /// Flag to indicate if the source should show system tasks
        /// </summary>
        [JsonProperty("showSystemTasks")]
        public bool ShowSystemTasks { get; set; } = false;
    }
}
