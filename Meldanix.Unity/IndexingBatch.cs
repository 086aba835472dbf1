namespace Meldanix.Unity
{
    /// <summary>
    /// Class containing information relevant to the indexing of a batch.
    /// </summary>
    public sealed class IndexingBatch : UnityObject, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// A read-only member of the IIndexedByID interface.
        /// </summary>
        public long ID
        {
            // Both ID and Name come from the wrapped scan batch, which must be set before either
            // is read.
            get { return ScanBatch.ID; }
        }

        /// <summary>
        /// A read-only member of the IIndexedByName interface.
        /// </summary>
        public string Name
        {
            get { return ScanBatch.Name; }
        }



        /// <summary>
        /// Identifies the server paging session passed on to each unindexed document list.
        /// </summary>
        internal string PagingGuid { get; set; }

        internal ScanBatch ScanBatch { get; set; }



        internal IndexingBatch(Application app)
            : base(app)
                {}



        /// <summary>
        /// Returns a list of all unindexed documents in this batch.
        /// </summary>
        /// <param name="loadKeywords">If true, load all the keywords in this batch.</param>
        /// <returns>A list of all unindexed documents in this batch.</returns>
        public UnindexedDocuments GetUnindexedDocuments(bool loadKeywords)
        {
            // Caching is on by default.
            return GetUnindexedDocuments(loadKeywords, true);
        }

        /// <summary>
        /// Returns a list of all unindexed documents in this batch.
        /// </summary>
        /// <param name="loadKeywords">If true, load all the keywords in this batch.</param>
        /// <param name="cacheResults">if true, results should be cached (default: true)</param>
        /// <returns>A list of all unindexed documents in this batch.</returns>
        public UnindexedDocuments GetUnindexedDocuments(bool loadKeywords, bool cacheResults)
        {
            return
                new UnindexedDocuments(
                    Application,
                    PagingGuid,
                    ScanBatch,
                    loadKeywords,
                    cacheResults);
        }
    }
}
