using Meldanix.OnBaseApps.Operations;
using Newtonsoft.Json;
using System;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// The client configuration of an operation
    /// </summary>
    public class FlexOperationConfiguration
    {
        /// <summary>
        /// Operation unique ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Unique name for this operation
        /// </summary>
        [JsonProperty("systemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// The type of this operation
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Configuration data for the operation
        /// </summary>
        [JsonProperty("config")]
        public IOperationConfigurationData Config { get; set; }
    }
}
