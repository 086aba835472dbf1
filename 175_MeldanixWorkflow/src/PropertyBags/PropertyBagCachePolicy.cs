namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Whether the bag keeps loaded values in memory between reads.
    /// </summary>
    public enum PropertyBagCachePolicy {
        NoCache = 0,
        CacheReads = 1,
    }
}
