using Meldanix.OnBaseApps.Attributes;
using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Operations
{
    /// <summary>
    /// Configuration class to set a property on an object
    /// </summary>
    /// <typeparam name="T">Value being set on the control</typeparam>
    [OperationType("set-property")]
    public class SetPropertyOperationConfigurationData<T> : IOperationConfigurationData
    {
        /// <summary>
        /// Details about the value to be assigned to the property
        /// </summary>
        [JsonProperty("value")]
        public ValueConfigData<T> Value { get; set; }

        /// <summary>
        /// Identifies where the value assigned should be stored.
        /// </summary>
        [JsonProperty("storeValue")]
        public StoreValueConfigData StoreValue { get; set; }
    }
}
