using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// Joins a control event to an operation list by name. The JSON keys here are camelCase.
    /// </summary>
    public class FlexOperationEventMapping
    {
        /// <summary>
        /// Name of the operation list to be executed
        /// </summary>
        [JsonProperty("operationList")]
        public string OperationList { get; set; }

        /// <summary>
        /// Name of the event being subscribed to
        /// </summary>
        [JsonProperty("sourceEventName")]
        public string SourceEventName { get; set; }
    }
}
