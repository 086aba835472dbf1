using System.Collections.Generic;

using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Routing
{
    /// <summary>
    /// A struct that holds all the necessary parameters for creating a route.
    /// </summary>
    public struct RouteOptions
    {
        /// <summary>
        /// The minimum level that will be logged.
        /// </summary>
        public LogLevel MinimumLevel { get; set; }
        
        /// <summary>
        /// The maximum level that will be logged.
        /// </summary>
        public LogLevel MaximumLevel { get; set; }
        
        /// <summary>
        /// Included and excluded profile sets, read by RouteCollection, decide which message
        /// profiles a route accepts.
        /// </summary>
        public HashSet<string> IncludedProfiles { get; set; }
        public HashSet<string> ExcludedProfiles { get; set; }
        public bool DisableIPAddressMasking { get; set; }
        /// <summary>
        /// How the truncate length and the two pair dictionaries are applied depends on the route
        /// that consumes these options.
        /// </summary>
        public int TruncateLogValues { get; set; }
        public Dictionary<string, string> SerilogPairs { get; set; }
        public Dictionary<string, string> SkippedPairs { get; set; }
    }
}
