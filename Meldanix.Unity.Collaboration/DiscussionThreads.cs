using System.Collections.Generic;

namespace Meldanix.Unity.Collaboration
{
    /// <summary>
    /// A class representing the paginated results of a <see cref="DiscussionThreadQuery"/>.
    /// </summary>
    public sealed class DiscussionThreads : BasePagingEnumerable<DiscussionThread>
    {
        #region Fields

        /// <summary>
        /// The first page comes back with the query call. It is held here until the first
        /// LoadPageItems and then dropped.
        /// </summary>
        DiscussionThreadList _initialDiscussionThreads;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// The order matters. The fields are set before Initialize, which may start loading through
        /// LoadPageItems.
        /// </summary>
        internal DiscussionThreads(Application app, string pagingGuid, DiscussionThreadList initialThreads, bool cacheResults = true)
            : base(app, pagingGuid)
        {
            _initialDiscussionThreads = initialThreads;
            CacheQueryResults = cacheResults;
            Initialize();
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// An identifier used to make the root element in the xml response recognizeable as containing a list of 
        /// objects of the type defined by the generic type parameter T. 
        /// </summary>
        protected override string EnumerableName
        {
            // Must match the root element name of the paged reply.
            get { return "DiscussionThreads"; }
        }

        #endregion // Properties

        #region Methods
        #region Paging

        /// <summary>
        /// Clear the instance paging
        /// </summary>
        protected override void ClearPagingInstance()
        {
            // Releases the server-side paging state that PagingGuid names.
            Application.CoreContext.CollaborationServiceAccess.PagingServiceAccess.ClearPagingInstance(PagingGuid);
        }

        /// <summary>
        /// Load the items for the current instance page
        /// </summary>
        /// <returns>The number of discussion threads loaded</returns>
        protected override int LoadPageItems()
        {
            // The first call serves the threads that came with the query. Later calls fetch
            // further pages by PagingGuid.
            if (_initialDiscussionThreads == null)
            {
                // Load the next page of threads
                var nextPage = Application.CoreContext.CollaborationServiceAccess.PagingServiceAccess.GetNextPage(PagingGuid, PageSize);
                CachedItems.AddRange(nextPage);
                NumberOfItemsRetrieved += nextPage.Count;

                return nextPage.Count;
            }

            var numResults = _initialDiscussionThreads.Count;
            CachedItems.AddRange(_initialDiscussionThreads);
            // Cleared so that the next call goes to the server for the next page.
            _initialDiscussionThreads = null;
            // Each page adds to NumberOfItemsRetrieved in this method.
            NumberOfItemsRetrieved += numResults;
            return numResults;
        }
        #endregion // Paging

        #endregion // Methods
    }
}
