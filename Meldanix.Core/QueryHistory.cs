using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents the query history that has been collected.
    /// </summary>
    public static class QueryHistory
    {
        /// <summary>
        /// Cap on the number of entries kept per session; Append trims the oldest entry once the
        /// list grows past this.
        /// </summary>
        private const int MAX_ITEMS = 40;

        /// <summary>
        /// Return a list of all query objects in the history.
        /// </summary>
        /// <param name="session">The session used when the queries were collected.</param>
        /// <returns>A list of queries.</returns>
        public static List<IQueryHistory> GetHistory(Session session)
        {
            List<IQueryHistory> results = new List<IQueryHistory>();
            // Every entry is cloned, so callers can change the returned queries without touching
            // the cached history.
            foreach (IQueryHistory item in getHistoryFromCache(session))
            {
                // Only DocumentLister entries are treated as document queries; every other query
                // type is cast to FolderQuery.
                if (item.QueryType == KeyQueryType.DocumentLister)
                {
                    DocumentQuery dq = item as DocumentQuery;
                    results.Add((dq.Clone() as DocumentQuery));
                }
                else
                {
                    FolderQuery fq = item as FolderQuery;
                    results.Add((fq.Clone() as FolderQuery));
                }
            }

            return results;
        }

        /// <summary>
        /// Return a list of all <see cref="DocumentQuery"/> objects in the history.
        /// </summary>
        /// <param name="session">The session used when the queries were collected.</param>
        /// <returns>A list of queries.</returns>
        public static DocumentQueryList GetDocumentQueryHistory(Session session)
        {
            DocumentQueryList results = new DocumentQueryList();
            foreach (IQueryHistory item in getHistoryFromCache(session))
            {
                // Only DocumentLister entries are document queries, matching the test used in
                // GetHistory and Append.
                if (item.QueryType == KeyQueryType.DocumentLister)
                {
                    DocumentQuery dq = item as DocumentQuery;
                    results.Add(dq.Clone() as DocumentQuery);
                }
            }

            return results;
        }

        /// <summary>
        /// Return a list of all <see cref="FolderQuery"/> objects in the history.
        /// </summary>
        /// <param name="session">The session used when the queries were collected.</param>
        /// <returns>A list of queries.</returns>
        public static FolderQueryList GetFolderQueryHistory(Session session)
        {
            FolderQueryList results = new FolderQueryList();
            foreach (IQueryHistory item in getHistoryFromCache(session))
            {
                // Everything that is not a DocumentLister entry is taken as a folder query.
                if (item.QueryType != KeyQueryType.DocumentLister)
                {
                    FolderQuery fq = item as FolderQuery;
                    results.Add(fq.Clone() as FolderQuery);
                }
            }

            return results;
        }

        /// <summary>
        /// Adds a item to this history.
        /// </summary>
        internal static void Append(Session session, IQueryHistory item)
        {
            IQueryHistory hqb = null;
            if (item.QueryType == KeyQueryType.DocumentLister)
            {
                // A clone is stored, so later changes to the caller's query never reach the
                // history.
                hqb = (item as DocumentQuery).Clone() as DocumentQuery;
            }
            else
            {
                hqb = (item as FolderQuery).Clone() as FolderQuery;
            }
            // Cleared on the stored copy, so a query re-run from the history is not appended a
            // second time.
            hqb.AddToHistory = false;

            hqb.AutoName();

            List<IQueryHistory> history = getHistoryFromCache(session);
            // Newest first; with at most one insert per call, a single RemoveAt at MAX_ITEMS drops
            // the oldest and keeps the count at 40.
            history.Insert(0, hqb);
            if (history.Count > MAX_ITEMS)
            {
                history.RemoveAt(MAX_ITEMS);
            }
        }

        private static List<IQueryHistory> getHistoryFromCache(Session session)
        {
            object result = null;
            // Creates the per-session list on first use, so every caller shares the same list
            // instance for the session.
            session.Cache.TryAddItem<object>(CacheKey.QueryHistory, () => new List<IQueryHistory>(), out result);
            return result as List<IQueryHistory>;
        }
    }
}
