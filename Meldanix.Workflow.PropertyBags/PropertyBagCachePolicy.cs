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
        // The session bag's policy: its reads are cached, as the Unity script bag requires.
        CacheAndSave = CacheReads,
        CacheRetrievals = 7,
        Current = 8,
        Lazy = 9,
        None = 10,
        RecommendedPolicy = 11,
        Refresh = 12,
        RefreshFromTransactionalStorage = 13,
        SessionLocalOnly = 14,
        UsePreviouslyCachedBag = 15,
        UseUnified = 16,

        // Names the callers use (WorkView's property bag reads); no caller or data shows their
        // numbers, so they take unused ones.
        ReloadIfCaching = 17,
        ReturnCachedValue = 18,
        DataChange = 19,
        DatabaseOnly = 20,
        UpdateCacheImmediately = 21,

        // Names the workflow core's bag reads use; NoCaching is NoCache, the others have no
        // caller or data that shows their numbers, so they take unused ones.
        NoCaching = NoCache,
        BagAndStoreSignal = 22,
        CacheInstance = 23,
        LeaveCached = 24,
        WriteThrough = 25,
        LookupOnly = 26,
        Allow = 27,
        DeepClone = 28,
        CacheRandomAccess = 29,
        LocalScopeOnly = 30,
        UseCachedPropertyBag = 31,
        Normal = 32,
        // Document composition's workflow property placeholder reads a bag with it; no caller or data
        // shows its number, so it takes an unused one.
        CreateIfMissing = 33,
    }
}
