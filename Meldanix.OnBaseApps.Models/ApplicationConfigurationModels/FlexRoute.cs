using Meldanix.OnBaseApps.Enumerations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    /// <summary>
    /// One level of routing. Breakpoints can point the route at different router outlet controls
    /// depending on screen size.
    /// </summary>
    public class FlexRoute
    {
        /// <summary>
        /// The path for the router outlet at this hierarchy level.
        /// </summary>
        [JsonProperty("path")]
        public string Path { get; set; }

        /// <summary>
        /// The screen to render when this path is accessed.
        /// </summary>
        [JsonProperty("screenId")]
        public string ScreenId { get; set; }

        /// <summary>
        /// Route configuration for breakpoints.
        /// </summary>
        [JsonProperty("breakpoints")]
        public IEnumerable<FlexRouteBreakpoint> BreakPoints { get; set; }
    }
}
