/*
 * Keeps a session's bookmarks grouped by chart id, created once per session by a session loader
 * under the HCBookmarkList cache key. Add ignores a bookmark already held for that chart. The
 * indexer hands out a filtered clone, so confidentiality filtering never removes entries from the
 * stored lists.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <remarks>
    /// This class is not intended for client consumption. Subject to change without notice.
    /// </remarks>
    public class Bookmarks
    {
        /// <summary>
        /// Session captured at creation; it is used to build each bookmark and to filter lists
        /// handed out by the indexer.
        /// </summary>
        private Session _session;
        private IDictionary<long, BookmarkList> _bookmarkMap;
        private Bookmarks()
        {
            _bookmarkMap = new Dictionary<long, BookmarkList>();
        }

        public BookmarkList this[long chartID]
        {
            get
            {
                // An unknown chart gets a new empty list that is not stored, so adding to it has
                // no effect on the map.
                if (!_bookmarkMap.TryGetValue(chartID, out BookmarkList bookmarks))
                {
                    return new BookmarkList();
                }

                // Cloned before filtering, so the filter changes only the returned copy and not
                // the stored list.
                BookmarkList filteredBookmarks = (BookmarkList)bookmarks.Clone();
                MRMConfidentialityHelper.FilterBookmarks(_session, filteredBookmarks);
                return filteredBookmarks;
            }
        }

        /// <summary>
        /// Bookmarks added without a tab get tab id -1.
        /// </summary>
        public bool Add(long chartID, long documentID, long pageID, string autoname)
        {
            return this.Add(chartID, documentID, pageID, autoname, -1);
        }

        public bool Add(long chartID, long documentId, long pageId, string autoname, long tabId)
        {
            Bookmark bookmark = new Bookmark(_session, chartID, documentId, pageId, autoname, tabId);
            // The first bookmark for a chart creates and stores that chart's list.
            if (!_bookmarkMap.TryGetValue(chartID, out BookmarkList bookmarkList))
            {
                bookmarkList = new BookmarkList();
                _bookmarkMap.Add(chartID, bookmarkList);
            }

            // Returns false and adds nothing when the chart's list already contains an equal
            // bookmark with the same document and page.
            if (!bookmarkList.Contains(bookmark))
            {
                bookmarkList.Add(new Bookmark(_session, chartID, documentId, pageId, autoname, tabId));
                return true;
            }

            return false;
        }

        public static Bookmarks GetBookmarks(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _bookmarksLoader, CacheKey.HCBookmarkList);
        }

        /// <summary>
        /// The private constructor means instances come only from this factory, which attaches the
        /// session.
        /// </summary>
        private static Bookmarks createBookmarks(Session session)
        {
            return new Bookmarks()
            {
                _session = session,
            };
        }

        private static SessionLoader<Bookmarks> _bookmarksLoader = new SessionLoader<Bookmarks>(createBookmarks);
    }
}
