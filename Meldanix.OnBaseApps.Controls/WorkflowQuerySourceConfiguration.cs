using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Workflow queue source configuration
    /// </summary>
    public class WorkflowQuerySourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Queue ID for the user queue to source
        /// </summary>
        [JsonProperty("queueId")]
        public string QueueID { get; set; }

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
