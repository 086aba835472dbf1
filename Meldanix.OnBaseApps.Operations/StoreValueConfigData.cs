using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Operations
{
    /// <summary>
    /// Configuration class that holds details related to store value of Set property operation configuration
    /// </summary>
    public class StoreValueConfigData
    {
        /// <summary>
        /// Property on the current control being assigned
        /// </summary>
        [JsonProperty("toProperty")]
        public string ToProperty { get; set; }

        /// <summary>
        /// Set true if the operation should be a "show" property for a control such as a form
        /// The default value is false
        /// </summary>
        /// <remarks>
        /// If the default value (false) is used, the operation will set the this.componentInstance.someProperty
        /// If this property is set True, the operation will set the RootComponent.someProperty
        /// </remarks>
        [JsonProperty("global")]
        public bool Global { get; set; }
    }
}
