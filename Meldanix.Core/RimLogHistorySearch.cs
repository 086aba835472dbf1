using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Used to Search for RimLogHistory
    /// </summary>
    public class RimLogHistorySearch
    {
        private Session _session;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">The Session.</param>
        public RimLogHistorySearch(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Execute the search   
        /// </summary>
        /// <param name="searchDetail">The search detail.</param>
        /// <returns>The search results. May be empty but not null</returns>
        public RimLogHistoryResults Execute(RimLogHistorySearchDetail searchDetail)
        {
            // A new data access object is built on every call, so it picks up the session's data
            // source name at the time of the search, not at construction.
            RimLogHistoryDataAccess dataAccess = new RimLogHistoryDataAccess(_session.DataSourceName);
            // Results may be empty but are never null, so callers can iterate without a null
            // check.
            return dataAccess.Execute(searchDetail);
        }
    }
}
