/*
 * Caches the hit-highlight result for one document page and search string, so the highlighter runs
 * at most once per instance. RenderPage starts the work on a long-running task, and later callers
 * await that same task. GetResults returns a stored result at once, and otherwise waits for
 * rendering and returns whatever the task stored.
 */
using Meldanix.Core;
using Meldanix.FullText.Models;
using System;
using System.Threading.Tasks;

namespace Meldanix.FullText
{
    class CachedHighlight
    {
        private HitHighlighter _highlighter;
        private Task _renderingTask;
        private string _searchString;

        internal string DocumentIdentifier { get; }

        internal int PageNumber { get; }

        /// <summary>
        /// Written by the rendering task or by outside code through the setter. Only this class can
        /// read it.
        /// </summary>
        internal CompatibilityHighlightResult Results
        {
            private get;
            set;
        }

        internal CachedHighlight(HitHighlighter highlighter, string identifier, int page, string searchString)
        {
            this._highlighter = highlighter;
            this.DocumentIdentifier = identifier;
            this.PageNumber = page;
            _searchString = searchString;
        }

        internal async Task RenderPage(Session session)
        {
            // The check runs before any await, so callers arriving after a task exists reuse it.
            // If Results was already set from outside, no task starts and nothing is awaited.
            if (this._renderingTask == null && Results == null)
            {
                var request = new CompatibilityHighlightRequest
                {
                    FullTextSearchString = this._searchString,
                    FullTextUID = this.DocumentIdentifier,
                    CurrentPage = this.PageNumber,
                    Navigation = Common.Core.IDOL.HighlightNavigation.STORYTOEND,
                    IsOriginal = false
                };
                _renderingTask = Task.Factory.StartNew(() =>
                {
                    Log.WriteTrace("Rendering hit highlights for document {0}, page {1}", this.DocumentIdentifier, this.PageNumber);
                    Results = _highlighter.Execute(session, request);
                }, TaskCreationOptions.LongRunning);
            }

            if (_renderingTask != null)
            {
                await _renderingTask.ConfigureAwait(false);
            }
        }

        internal async Task<CompatibilityHighlightResult> GetResults(Session session)
        {
            if (Results != null)
            {
                return Results;
            }
            await RenderPage(session).ConfigureAwait(false);

            return Results;
        }
    }
}
