namespace Meldanix.WorkView
{
    /// <summary>
    /// The server cache keys under which WorkView keeps its per-data-source cache maps: one for
    /// the WorkView core, one for its global variables, one for the interface services.
    /// </summary>
    public abstract class WorkViewCacheKey
    {
        protected const Meldanix.Core.CacheKey WorkViewDataSourceCacheKey = Meldanix.Core.CacheKey.WorkviewDatasourceCache;

        protected const Meldanix.Core.CacheKey WVDataSourceGlobalVariableCacheKey = Meldanix.Core.CacheKey.WorkviewGlobalVariableCache;

        protected static readonly Meldanix.Core.CacheKey s_interfaceServicesCacheMapKey = Meldanix.Core.CacheKey.WorkviewInterfaceServicesDatasourceCache;
    }
}
