using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// The data source cache keys the integration server keeps its configuration under.
    /// </summary>
    internal static class EISCacheKeys
    {
        /// <summary>
        /// The EIS gateway web projects of a data source.
        /// </summary>
        public const CacheKey EISWebProjects = CacheKey.EISWebProjectList;
    }
}
