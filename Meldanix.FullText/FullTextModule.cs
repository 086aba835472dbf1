/*
 * Routes a session's full-text calls to helper objects. Searches build a new data access provider
 * and repository from the session's data source on each call. Highlighting and page-hit lookups
 * reuse the injected repository and engine through a new HitHighlighter.
 */
using Meldanix.Core;
using Meldanix.FullText.Models;

namespace Meldanix.FullText
{
    public class FullTextModule
    {
        private IFullTextRepository _indexRepository;
        private IFullTextEngine _engine;

        public FullTextModule(IFullTextRepository indexRepository, IFullTextEngine fullTextEngine)
        {
            _indexRepository = indexRepository;
            _engine = fullTextEngine;
        }

        public SearchResultList Search(Meldanix.ISession session, SearchRequest request)
        {
            var dataAccessProvider = new DataAccessProvider(session.DataSourceName);
            // One provider instance is shared by the repository and the query, so both read from
            // the same session data source.
            var query = new Query(session, _engine, new FullTextRepository(_engine, dataAccessProvider), dataAccessProvider);
            return query.LegacyExecute(request);
        }

        public CompatibilityHighlightResult HitHighlight(Meldanix.ISession session, CompatibilityHighlightRequest request)
        {
            var highlighter = new HitHighlighter(_indexRepository, _engine);
            // The cast throws InvalidCastException when the session is any ISession other than
            // Meldanix.Core.Session.
            return highlighter.Execute((Meldanix.Core.Session)session, request);
        }

        public CompatibilityPagesWithHits GetPagesWithHits(Meldanix.ISession session, CompatibilityHighlightRequest request)
        {
            var highlighter = new HitHighlighter(_indexRepository, _engine);
            var pages = highlighter.GetPagesWithHits((Meldanix.Core.Session)session, request);
            // HitsFound is true only when at least one page came back, so an empty list gives
            // false.
            return new CompatibilityPagesWithHits()
            {
                HitsFound = pages.Count > 0,
                Pages = pages
            };
        }
    }
}
