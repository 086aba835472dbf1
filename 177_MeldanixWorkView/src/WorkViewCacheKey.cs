namespace Meldanix.WorkView
{
    /// <summary>
    /// The server cache keys under which WorkView keeps its per-data-source cache maps: one for
    /// the WorkView core, one for the interface services.
    /// </summary>
    public abstract class WorkViewCacheKey
    {
        protected const string WorkViewDataSourceCacheKey = "WorkViewDataSourceCacheMap";

        protected static readonly string s_interfaceServicesCacheMapKey = "WorkViewInterfaceServicesCacheMap";
    }
}
