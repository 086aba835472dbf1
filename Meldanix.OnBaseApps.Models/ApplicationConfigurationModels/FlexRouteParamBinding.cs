/*
 * Binds a URL parameter, named by FromProperty, to the control property named by the inherited
 * ToProperty. The base class writes bindingType as the string form of RouteParam.
 */
using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexRouteParamBinding : FlexPropertyBindingBase
    {
        /// <summary>
        /// Parameter in the URL.
        /// </summary>
        [JsonProperty("fromProperty")]
        public string FromProperty { get; set; }

        protected override PropertyBindingType GetBindingType()
        {
            return PropertyBindingType.RouteParam;
        }
    }
}
