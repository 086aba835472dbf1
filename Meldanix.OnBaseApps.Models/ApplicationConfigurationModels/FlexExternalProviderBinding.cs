using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// Binds a Control property to an external provider
    /// used in configuration for a screen
    /// </summary>
    public class FlexExternalProviderBinding : FlexPropertyBindingBase
    {
        /// <summary>
        /// ID of the data provider to bind to.
        /// </summary>
        [JsonProperty("providerId")]
        public string ProviderID { get; set; }

        /// <summary>
        /// A fixed value, so the emitted "bindingType" always identifies an external provider.
        /// </summary>
        protected override PropertyBindingType GetBindingType()
        {
            return PropertyBindingType.ExternalProvider;
        }
    }
}
