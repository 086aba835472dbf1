using Newtonsoft.Json;
using System.Linq;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// Attributes of a breakpoint in routing form view
    /// </summary>
    public class FlexRouteBreakpoint
    {
        /// <summary>
        /// The breakpoint screen size from which the route configuration should apply.
        /// </summary>
        [JsonProperty("breakpoint")]
        public string Breakpoint { get; set; }

        /// <summary>
        /// The ID of the control containing router outlets in the route configuration.
        /// </summary>
        [JsonProperty("flexRouterOutletControlId")]
        public string FlexRouterOutletControlId { get; set; }
    }
}
