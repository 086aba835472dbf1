namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies the type of batch splitter.
    /// </summary>
    public enum BatchSplitterType
    {
        /// <summary>
        /// Unknown is -1, so a default (0) value is OnDocCount, not Unknown.
        /// </summary>
        Unknown = -1,
        OnDocCount = 0,
        OnKeywordMatches = 1
    }
}
