namespace Meldanix.Workflow
{
    /// <summary>
    /// Whether a data source cache read goes through the cache or straight to the data source.
    /// </summary>
    public enum CacheUse
    {
        /// <summary>Read through the cache, filling it on a miss.</summary>
        Use,

        /// <summary>Read from the data source; the cache is neither read nor refreshed.</summary>
        Fetch
    }
}
