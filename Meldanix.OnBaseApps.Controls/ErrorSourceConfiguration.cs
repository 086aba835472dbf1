using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Error source configuration
    /// </summary>
    public class ErrorSourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Title of Error Source
        /// </summary>
        [JsonProperty("heading")]
        public string Heading { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
