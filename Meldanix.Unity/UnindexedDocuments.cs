using System.Collections.Generic;
using System.Linq;

using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// List of unindexed documents and batches.  Batches is the main list of this list, so this does not support 
    /// key based indexing.
    /// </summary>
    public sealed class UnindexedDocuments : BasePagingEnumerable<UnindexedDocument>
    {
        private readonly bool _loadKeywords;
        private readonly ScanBatch _scanBatch;

        /// <summary>
        /// Name reported by the paging base class for this list.
        /// </summary>
        protected override string EnumerableName { get { return nameof(UnindexedDocuments);} }



        /// <summary>
        /// Used to create the object when the total number of documents are known.  Will set the size from the given number and will also
        /// initialize the paging instance and fill the list with the initial page.
        /// </summary>
        /// <param name="app">The application to use for the paging instance and document loading.</param>
        /// <param name="pagingGuid">The guid of the paging instance.</param>
        /// <param name="scanBatch">The scan batch of the documents in this list.</param>
        /// <param name="loadKeywords">Will keywords be loaded with the documents in this list?</param>
        /// <param name="cacheResults">if true, cache results (default value)</param>
        internal UnindexedDocuments(Application app, string pagingGuid, ScanBatch scanBatch, bool loadKeywords, bool cacheResults = true) 
            : base(app, pagingGuid)
        {
            _scanBatch = scanBatch;
            _loadKeywords = loadKeywords;
            CacheQueryResults = cacheResults;
            // Loads the first page at construction, so the server is called as soon as the list is
            // created.
            Initialize();
        }

        /// <summary>
        /// This overload keeps the base class caching setting instead of setting CacheQueryResults.
        /// </summary>
        internal UnindexedDocuments(Application app, string pagingGuid, ScanBatch scanBatch, bool loadKeywords, int pageSize) 
            : base(app, pagingGuid, pageSize)
        {
            _scanBatch = scanBatch;
            _loadKeywords = loadKeywords;
            Initialize();
        }



        protected override void ClearPagingInstance()
        {
            // The paging instance is keyed by both the paging GUID and the batch ID.
            Application.CoreContext.IndexingServiceAccess.PagingServiceAccess
                                         .ClearPagingInstance(PagingGuid, _scanBatch.ID);
        }

        protected override int LoadPageItems()
        {
            IEnumerable<UnindexedDocument> documents = 
                Application.CoreContext.IndexingServiceAccess.PagingServiceAccess
                           .GetUnindexedDocuments(_scanBatch.ID, BatchType.Scan, PagingGuid, PageSize, _loadKeywords);

            int numberRetrieved = 0;
            foreach (UnindexedDocument doc in documents)
            {
                // Each document points back to the batch of this list instead of loading the batch
                // again.
                doc.ScanBatch = _scanBatch;
                CachedItems.Add(doc);
                numberRetrieved++;
            }
            NumberOfItemsRetrieved += numberRetrieved;

            // Zero retrieved tells the paging base that no further pages remain.
            return numberRetrieved;
        }
    }
}
