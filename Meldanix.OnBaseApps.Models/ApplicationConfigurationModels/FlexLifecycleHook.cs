using Newtonsoft.Json;
using System;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// FlexLifeCycle hook configuration
    /// </summary>
    public class FlexLifecycleHook
    {
        /// <summary>
        /// Hook type
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Operation to be run
        /// </summary>
        [JsonProperty("operationList")]
        public string OperationList { get; set; }
    }
}
