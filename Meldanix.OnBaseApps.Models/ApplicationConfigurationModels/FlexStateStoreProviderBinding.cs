using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// Binds a Control property to a state store provider
    /// used in configuration for a screen
    /// </summary>
    public class FlexStateStoreProviderBinding : FlexPropertyBindingBase
    {
        /// <summary>
        /// JSON path in state tree representing the value to bind to
        /// </summary>
        [JsonProperty("propertyPath")]
        public IEnumerable<string> ProviderPath { get; set; }

        /// <summary>
        /// A fixed value. Note that ProviderPath is serialized under the key "propertyPath".
        /// </summary>
        protected override PropertyBindingType GetBindingType()
        {
            return PropertyBindingType.StateStore;
        }
    }
}
