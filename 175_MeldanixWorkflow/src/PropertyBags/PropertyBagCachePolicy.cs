namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Whether the bag keeps loaded values in memory between reads.
    /// </summary>
    public enum PropertyBagCachePolicy {
        NoCache = 0,
        CacheReads = 1,
        AddPropertyBagToCache = 2,
        AllowGet = 3,
        Bypass = 4,
        Cache = 5,
        CacheRetrievals = 6,
        Current = 7,
        Lazy = 8,
        None = 9,
        RecommendedPolicy = 10,
        Refresh = 11,
        SessionLocalOnly = 12,
        UsePreviouslyCachedBag = 13,
        UseUnified = 14,
        CacheAndSave = 15,
        RefreshFromTransactionalStorage = 16,
    }
}
