namespace Meldanix.Unity
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a paged enumeration object containing the result objects for a
    /// <see cref="Meldanix.Unity.Application">application</see> query.
    /// </summary>
    public sealed class QueryResult : IDisposable
    {
        /// <summary>
        /// Page size used for paging results. It matches the per-request cap of 100 in
        /// QueryResultItems.
        /// </summary>
        internal const long QueryResultsPageSize = 100;

        private bool _isDisposed;

        /// <summary>
        /// Collection of <see cref="Meldanix.Unity.DisplayColumnConfiguration"/> objects that
        /// represent the columns that should be displayed with each
        /// <see cref="Meldanix.Unity.QueryResultItem">QueryResultItem</see>.
        /// </summary>
        public DisplayColumnConfigurationList DisplayColumnConfigurations
        {
            get
            {
                // Only this property checks disposal. QueryResultItems stays readable after
                // Dispose.
                if (_isDisposed)
                {
                    throw Exceptions.ObjectDisposed(this);
                }

                return QueryResultItems.DisplayColumnConfigurations;
            }
        }

        /// <summary>
        /// Provides information on the individual entries in the search results.
        /// </summary>
        public QueryResultItems QueryResultItems { get; }

        internal QueryResult(
            Application app,
            DocumentRetrievalOptions retrievalOptions,
            string queryID,
            long requestedMaxCount,
            IEnumerable<QueryResultItem> resultsList,
            long pageSizeRequested,
            DisplayColumnConfigurationList columnInfo,
            bool cacheResult = true)
        {
            QueryResultItems = new QueryResultItems(
                app,
                retrievalOptions,
                queryID,
                requestedMaxCount,
                resultsList,
                pageSizeRequested,
                columnInfo);
            // Set after construction, so the items' constructor always runs with the base class
            // default for this flag.
            QueryResultItems.CacheQueryResults = cacheResult;
        }

        /// <summary>
        /// Idempotent, so repeated Dispose calls do nothing further. Disposing the items is what
        /// clears the paging state held for this result.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }

            QueryResultItems?.Dispose();

            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
