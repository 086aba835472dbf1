namespace Meldanix.Unity
{
    /// <summary>
    /// Container for the document counts of a scan batch.
    /// </summary>
    public sealed class ScanBatchDocumentCounts
    {
        /// <summary>
        /// The scan batch that this object references.
        /// </summary>
        public ScanBatch ScanBatch { get; internal set; }

        /// <summary>
        /// The total number of documents currently in this scan batch.
        /// </summary>
        public long TotalDocumentCount { get; internal set; }

        /// <summary>
        /// The number of unindexed documents in this scan batch.
        /// </summary>
        public long UnindexedDocumentCount { get; internal set; }



        /// <summary>
        /// Only created internally; the values come from the server.
        /// </summary>
        internal ScanBatchDocumentCounts()
                {}
    }
}
