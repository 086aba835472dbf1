// Stand-in for the dtSearch Engine's SearchJob and SearchFilter: a search job reads its indexes,
// keeps the documents its request and file conditions match (within the filter's selected items),
// and hands them out as SearchResults.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace dtSearch.Engine
{
    public class SearchFilter : IDisposable
    {
        internal readonly List<string> Indexes = new List<string>();
        internal readonly List<HashSet<int>> Selected = new List<HashSet<int>>();

        /// <summary>Adds an index to the filter and returns its number in the filter.</summary>
        public int AddIndex(string indexPath)
        {
            Indexes.Add(indexPath);
            Selected.Add(new HashSet<int>());
            return Indexes.Count - 1;
        }

        /// <summary>Selects (or unselects) the documents with these ids in index indexNum.</summary>
        public void SelectItems(int indexNum, int[] docIds, bool select)
        {
            foreach (int id in docIds ?? new int[0])
            {
                if (select)
                {
                    Selected[indexNum].Add(id);
                }
                else
                {
                    Selected[indexNum].Remove(id);
                }
            }
        }

        /// <summary>Whether the filter lets a document through; indexes it does not name are not limited.</summary>
        internal bool Allows(string indexPath, int docId)
        {
            bool named = false;
            for (int i = 0; i < Indexes.Count; i++)
            {
                if (string.Equals(Path.GetFullPath(Indexes[i]), Path.GetFullPath(indexPath), StringComparison.OrdinalIgnoreCase))
                {
                    named = true;
                    if (Selected[i].Contains(docId))
                    {
                        return true;
                    }
                }
            }
            return !named;
        }

        /// <summary>
        /// This filter's Dispose is empty, and the filter lives only in managed lists. The engine's
        /// filter frees its resources here.
        /// </summary>
        public void Dispose() { }
    }

    public class SearchJob : IDisposable
    {
        private SearchFilter _filter;

        public StringCollection IndexesToSearch { get; } = new StringCollection();
        public SearchFlags SearchFlags { get; set; }
        public int MaxFilesToRetrieve { get; set; }
        public string Request { get; set; }
        public string FileConditions { get; set; }
        public int AutoStopLimit { get; set; }
        public int TimeoutSeconds { get; set; }
        public SearchResults Results { get; private set; } = new SearchResults();
        public JobErrorInfo Errors { get; private set; } = new JobErrorInfo();

        /// <summary>How many documents matched, including those past MaxFilesToRetrieve.</summary>
        public int FileCount { get; private set; }

        /// <summary>
        /// This stub ignores the cache, so every Execute loads each index from disk again. The
        /// engine instead keeps the indexes of an attached cache open between searches.
        /// </summary>
        public void SetIndexCache(IndexCache cache) { }

        /// <summary>The filter's selection is copied, so the filter may be disposed afterwards.</summary>
        public void SetFilter(SearchFilter filter)
        {
            _filter = new SearchFilter();
            for (int i = 0; i < filter.Indexes.Count; i++)
            {
                _filter.Indexes.Add(filter.Indexes[i]);
                _filter.Selected.Add(new HashSet<int>(filter.Selected[i]));
            }
        }

        public bool Execute()
        {
            Errors = new JobErrorInfo();
            Results = new SearchResults();
            FileCount = 0;
            Server.Log("SearchJob " + Request);

            QueryNode request;
            QueryNode conditions;
            try
            {
                bool allWords = SearchFlags.HasFlag(SearchFlags.dtsSearchTypeAllWords);
                request = QueryParser.Parse(Request, allWords);
                conditions = QueryParser.Parse(FileConditions, allWords);
            }
            catch (FormatException e)
            {
                Errors.Add(ErrorCodes.dtsErrorBadRequest, e.Message);
                return false;
            }
            if (request == null && conditions == null)
            {
                Errors.Add(ErrorCodes.dtsErrorBadRequest, "The search request is empty.");
                return false;
            }

            Stopwatch clock = Stopwatch.StartNew();
            var found = new List<SearchResultsItem>();
            try
            {
                foreach (string indexPath in IndexesToSearch)
                {
                    if (!StoredIndex.Exists(indexPath))
                    {
                        Errors.Add(ErrorCodes.dtsErrorIndexNotFound, "No index was found in " + indexPath);
                        continue;
                    }
                    StoredIndex index;
                    lock (StoredIndex.LockFor(indexPath))
                    {
                        index = StoredIndex.Load(indexPath);
                    }
                    foreach (StoredDocument doc in index.Documents)
                    {
                        if (TimeoutSeconds > 0 && clock.Elapsed.TotalSeconds > TimeoutSeconds)
                        {
                            Errors.Add(ErrorCodes.dtsErrorTimeout, "The search timed out.");
                            return finish(found, false);
                        }
                        if (_filter != null && !_filter.Allows(indexPath, doc.DocId))
                        {
                            continue;
                        }
                        if (conditions != null && conditions.Match(doc, null) == null)
                        {
                            continue;
                        }
                        QueryHits hits = request == null ? new QueryHits() : request.Match(doc, null);
                        if (hits == null)
                        {
                            continue;
                        }
                        found.Add(SearchResultsItem.From(doc, indexPath, hits));
                        if (AutoStopLimit > 0 && found.Count >= AutoStopLimit)
                        {
                            Errors.Add(ErrorCodes.dtsErrorSearchReachedLimit, "The search stopped at " + AutoStopLimit + " documents.");
                            return finish(found, true);
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Errors.Add(ErrorCodes.dtsErrorCantOpenFile, e.Message);
                return finish(found, false);
            }
            return finish(found, Errors.Count == 0);
        }

        private bool finish(List<SearchResultsItem> found, bool ok)
        {
            FileCount = found.Count;
            int best = found.Count == 0 ? 0 : found.Max(f => f.HitCount);
            foreach (SearchResultsItem item in found)
            {
                item.Score = item.HitCount;
                item.ScorePercent = best == 0 ? 100 : (int)Math.Round(100.0 * item.HitCount / best);
            }
            IEnumerable<SearchResultsItem> ordered = SearchFlags.HasFlag(SearchFlags.dtsSearchNoSort)
                ? found
                : found.OrderByDescending(f => f.Score);
            if (MaxFilesToRetrieve > 0)
            {
                ordered = ordered.Take(MaxFilesToRetrieve);
            }
            Results = new SearchResults(ordered);
            return ok;
        }

        /// <summary>
        /// This Dispose does nothing and holds nothing to free. The engine's search job releases
        /// what it holds when it is disposed.
        /// </summary>
        public void Dispose() { }
    }
}
