/*
 * Defines the JSON body PUT to a communication's state route. StartCommunicationOptions has no
 * members, so it always serializes as {}.
 */
using Newtonsoft.Json;

namespace Meldanix.ContentComposer.Shared.Rest.Models
{
    public sealed class StartCommunicationModel
    {
        [JsonProperty("action")]
        public string? Action { get; set; }
        
        [JsonProperty("command")]
        public string? Command { get; set; }
        
        [JsonProperty("options")]
        public StartCommunicationOptions? Options { get; set; }
        
        [JsonProperty("processState")]
        public string? ProcessState { get; set; }
    }

    public sealed class StartCommunicationOptions
    {
        
    }
}
