using Meldanix.Core;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// The session cache keys the GIS integration keeps its state under.
    /// </summary>
    internal static class CacheKeys
    {
        /// <summary>
        /// The session's map of cached GIS answers, by name (for example "HasWorkviewLicense").
        /// </summary>
        public const CacheKey GisApplicationCacheMap = CacheKey.GisApplicationCacheMap;
    }
}
