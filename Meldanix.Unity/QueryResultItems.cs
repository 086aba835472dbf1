namespace Meldanix.Unity
{
    using System.Collections.Generic;
    using Meldanix.Unity.Services;
    using Meldanix.Workflow.Shared;

    /// <summary>
    /// Represents a paged enumeration object containing the results for an
    /// <see cref="Meldanix.Unity.Application">application</see> query.
    /// This object can only be created by using the
    /// <see cref="Meldanix.Unity.QueryResult.QueryResultItems"/> property.
    /// </summary>
    public sealed class QueryResultItems : BasePagingEnumerable<QueryResultItem>
    {
        private readonly long _requestedMaxCount;
        private readonly DocumentRetrievalOptions _retrievalOptions;

        /// <summary>
        /// Gets the name of the enumerable object.
        /// </summary>
        protected override string EnumerableName => "QueryResultItems";

        internal DisplayColumnConfigurationList DisplayColumnConfigurations { get; }

        private IEnumerable<QueryResultItem> _initialResultsList;

        internal QueryResultItems(
            Application app,
            DocumentRetrievalOptions retrievalOptions,
            string pagingGuid,
            long requestedMaxCount,
            IEnumerable<QueryResultItem> resultsList,
            long pageSizeRequested,
            DisplayColumnConfigurationList columnInfo)
            : base(app, pagingGuid, pageSizeRequested, requestedMaxCount)
        {
            _retrievalOptions = retrievalOptions;
            _requestedMaxCount = requestedMaxCount;
            DisplayColumnConfigurations = columnInfo;
            // Held until the first page load, which serves these items instead of calling the
            // server.
            _initialResultsList = resultsList;

            // Runs after every field is assigned, because it may trigger LoadPageItems, which
            // reads those fields.
            Initialize();
        }

        /// <summary>
        /// SUMMARY
        ///     The server will create a QueryResult paging object instance on the server when a
        ///     method is invoked that has the potential to return a large number of results.
        ///     When all of the QueryResult objects have been read from the paging object
        ///     (or the client application has closed,) the server paging object must be
        ///     cleared so that resources become available and memory can be reclaimed.
        /// </summary>
        protected override void ClearPagingInstance()
        {
            Application.CoreContext.DocumentServiceAccess.DocumentPagingServiceAccess
                .ClearPagingInstance(PagingGuid);
        }

        /// <summary>
        /// SUMMARY
        ///  Gets the next section of query results from the server and adds them to the cache.
        /// </summary>
        /// <returns>Returns the number of records that were actually returned</returns>
        protected override int LoadPageItems()
        {
            // The first page comes from results already returned with the query. The list is then
            // cleared so that later pages come from the server.
            if (_initialResultsList != null)
            {
                int initialResultsCount = AddItemsTocache(_initialResultsList);
                _initialResultsList = null;
                return initialResultsCount;
            }

            // NOTE: This 100 cap is set so a person that does unlimited search
            // from large tables don't crash the server, there just isn't enough
            // memory for that
            long amountRequested = _requestedMaxCount - NumberOfItemsRetrieved;
            if (amountRequested > 100)
            {
                amountRequested = 100;
            }

            IDocumentPagingServiceAccess docPagingServiceAccess =
                Application.CoreContext.DocumentServiceAccess.DocumentPagingServiceAccess;

            bool loadKeywords = _retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadKeywords);
            bool loadRevisionsAndVersions = _retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadRevisionsAndVersions);
            bool loadNotes = _retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadNotes);
            int documentsLoaded = 0;

            // Nothing is left to fetch when amountRequested is zero or less. No call is made, and
            // 0 is returned.
            if (amountRequested > 0)
            {
                var retrieved = docPagingServiceAccess.GetNextPageForDocumentQuery(
                    PagingGuid,
                    amountRequested,
                    loadKeywords,
                    loadRevisionsAndVersions,
                    loadNotes,
                    true,
                    DisplayColumnConfigurations);
                documentsLoaded = AddItemsTocache(retrieved);
            }

            return documentsLoaded;
        }

        /// <summary>
        /// Counts while enumerating, so a lazily produced sequence is walked exactly once. The
        /// retrieved total then grows by the number actually received.
        /// </summary>
        private int AddItemsTocache(IEnumerable<QueryResultItem> items)
        {
            int numberOfItemsRetrieved = 0;

            foreach (QueryResultItem item in items)
            {
                numberOfItemsRetrieved += 1;

                CachedItems.Add(item);
            }

            NumberOfItemsRetrieved += numberOfItemsRetrieved;
            return numberOfItemsRetrieved;
        }
    }
}
