namespace Meldanix.Unity
{
    /// <summary>
    /// Container for the document counts of a processor batch.
    /// </summary>
    public sealed class ProcessorBatchDocumentCounts
    {
        /// <summary>
        /// The processor batch that this object references.
        /// </summary>
        public ProcessorBatch ProcessorBatch { get; internal set; }

        /// <summary>
        /// The total number of documents currently in this processor batch.
        /// </summary>
        public long TotalDocumentCount { get; internal set; }

        /// <summary>
        /// The number of unindexed documents in this processor batch.
        /// </summary>
        public long UnindexedDocumentCount { get; internal set; }



        /// <summary>
        /// Only created internally; the values come from the server.
        /// </summary>
        internal ProcessorBatchDocumentCounts()
                {}
    }
}
