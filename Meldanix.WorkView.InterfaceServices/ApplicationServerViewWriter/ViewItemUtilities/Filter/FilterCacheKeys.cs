using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// The session state key the filter query results caches are kept under (one cache map per
    /// session, keyed by filter GUID).
    /// </summary>
    internal static class FilterCacheKeys
    {
        public const long FilterQueryKey = (long)CacheKey.WVFilterCache;
    }
}
