using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// A list of operations to be executed as a batch program
    /// </summary>
    public class FlexOperationConfigurationList
    {
        /// <summary>
        /// Unique ID for the list
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Unique name
        /// </summary>
        [JsonProperty("systemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// Whether invocations of this list should be cancelled if another is currently running.
        /// </summary>
        [JsonProperty("shouldCancelPreviousInvocationsOfList")]
        public bool ShouldCancelPreviousInvocationsOfList { get; set; }

        /// <summary>
        /// List of operations to be executed
        /// </summary>
        [JsonProperty("operations")]
        public IEnumerable<FlexOperationConfiguration> Operations { get; set; }
    }
}
