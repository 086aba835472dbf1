using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Operations
{
    /// <summary>
    /// A configuration object that defines the value being assigned
    /// </summary>
    /// <typeparam name="T">Type of value being set on the control</typeparam>
    public class ValueConfigData<T>
    {
        /// <summary>
        /// Type of value being assigned. 
        /// Uses custom://... schema and FXP control library format to allow custom values sets (e.g. new Date()), component data access, and other
        /// custom value assignment functionality. 
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Value to be assigned
        /// </summary>
        [JsonProperty("value")]
        public T Value { get; set; }
    }
}
