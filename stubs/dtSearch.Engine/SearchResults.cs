// Stand-in for the dtSearch Engine's SearchResults, SearchResultsItem and SearchReportJob: the
// documents a search found, with their stored fields, hit offsets, hit details and synopses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

namespace dtSearch.Engine
{
    public class SearchResultsItem
    {
        public string Filename { get; set; }
        public string DisplayName { get; set; }
        public string IndexRetrievedFrom { get; set; }
        public int DocId { get; set; }
        public int HitCount { get; set; }
        public int Score { get; set; }
        public int ScorePercent { get; set; }
        public int[] Hits { get; set; } = new int[0];
        public StringCollection HitDetails { get; set; }
        public string Synopsis { get; set; } = string.Empty;
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }

        /// <summary>The stored fields; as in the engine, their names are kept in lower case.</summary>
        public StringDictionary UserFields { get; } = new StringDictionary();

        internal List<(int Offset, string Word, string Field)> Words = new List<(int, string, string)>();

        internal static SearchResultsItem From(StoredDocument doc, string indexPath, QueryHits hits)
        {
            var item = new SearchResultsItem
            {
                Filename = doc.Name,
                DisplayName = doc.Name,
                IndexRetrievedFrom = indexPath,
                DocId = doc.DocId,
                Hits = hits.Offsets.ToArray(),
                HitCount = hits.Offsets.Count,
                Modified = doc.Modified,
                Created = doc.Created,
                Words = doc.Words().ToList()
            };
            foreach (var field in doc.Fields)
            {
                item.UserFields[field.Key] = field.Value;
            }
            // One detail per field and word hit: field="f" hits="offsets" word="w".
            var details = new StringCollection();
            foreach (var group in item.Words.Where(w => hits.Offsets.Contains(w.Offset) && w.Field.Length > 0).GroupBy(w => (w.Field, w.Word)))
            {
                details.Add($"field=\"{group.Key.Field}\" hits=\"{string.Join(" ", group.Select(g => g.Offset))}\" word=\"{group.Key.Word}\"");
            }
            item.HitDetails = details;
            return item;
        }
    }

    public class SearchResults : IDisposable
    {
        private readonly List<SearchResultsItem> _items;

        public SearchResults()
        {
            _items = new List<SearchResultsItem>();
        }

        internal SearchResults(IEnumerable<SearchResultsItem> items)
        {
            _items = items.ToList();
        }

        public int Count => _items.Count;

        public SearchResultsItem CurrentItem { get; private set; }

        /// <summary>The name of the current document.</summary>
        public string DocName => CurrentItem?.Filename;

        internal IList<SearchResultsItem> Items => _items;

        /// <summary>Makes document n the current item; false when there is no such document.</summary>
        public bool GetNthDoc(int n)
        {
            if (n < 0 || n >= _items.Count)
            {
                CurrentItem = null;
                return false;
            }
            CurrentItem = _items[n];
            return true;
        }

        /// <summary>Sorts by the named stored field when one is given, else by score, best first.</summary>
        public void Sort(SortFlags flags, string fieldName)
        {
            // The sort flags are ignored in this stub. A field name sorts ascending and ignores
            // case, and an empty name sorts by score, best first. In the engine, the SortFlags
            // choose the sort key and the direction.
            List<SearchResultsItem> sorted = string.IsNullOrEmpty(fieldName)
                ? _items.OrderByDescending(i => i.Score).ToList()
                : _items.OrderBy(i => i.UserFields[fieldName], StringComparer.OrdinalIgnoreCase).ToList();
            _items.Clear();
            _items.AddRange(sorted);
        }

        /// <summary>Adds the other results' documents that are not here yet.</summary>
        public void UnionWith(SearchResults other)
        {
            if (other == null)
            {
                return;
            }
            var present = new HashSet<(string, int)>(_items.Select(i => (i.IndexRetrievedFrom, i.DocId)));
            foreach (SearchResultsItem item in other._items)
            {
                if (present.Add((item.IndexRetrievedFrom, item.DocId)))
                {
                    _items.Add(item);
                }
            }
        }

        public SearchReportJob NewSearchReportJob()
        {
            return new SearchReportJob(this);
        }

        /// <summary>
        /// This Dispose is empty. The engine's results object frees the resources it holds when it
        /// is disposed.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Makes synopses: context words around the hits of the selected documents, hits in bold.</summary>
    public class SearchReportJob : IDisposable
    {
        private readonly SearchResults _results;
        private int _first;
        private int _last = int.MaxValue;

        internal SearchReportJob(SearchResults results)
        {
            _results = results;
        }

        /// <summary>
        /// The stub never reads these flags. Execute always builds HTML with the hits in bold and "
        /// ... " between blocks, while the engine's report flags change how its report is made.
        /// </summary>
        public ReportFlags Flags { get; set; }
        public int WordsOfContextExact { get; set; }
        public int MaxContextBlocks { get; set; }

        /// <summary>Selects documents first to last (both counted).</summary>
        public void SelectItems(int first, int last)
        {
            _first = first;
            _last = last;
        }

        public bool Execute()
        {
            int context = Math.Max(0, WordsOfContextExact);
            for (int i = Math.Max(0, _first); i <= _last && i < _results.Count; i++)
            {
                SearchResultsItem item = _results.Items[i];
                var hits = new HashSet<int>(item.Hits);
                var blocks = new List<string>();
                int shownTo = -1;
                foreach (int hit in item.Hits)
                {
                    if (MaxContextBlocks > 0 && blocks.Count >= MaxContextBlocks)
                    {
                        break;
                    }
                    if (hit <= shownTo)
                    {
                        continue;
                    }
                    int from = Math.Max(0, hit - context);
                    int to = Math.Min(item.Words.Count - 1, hit + context);
                    var sb = new StringBuilder();
                    for (int w = from; w <= to; w++)
                    {
                        string word = WebUtility.HtmlEncode(item.Words[w].Word);
                        sb.Append(hits.Contains(w) ? "<b>" + word + "</b>" : word).Append(' ');
                    }
                    shownTo = to;
                    blocks.Add(sb.ToString().Trim());
                }
                item.Synopsis = string.Join(" ... ", blocks);
            }
            return true;
        }

        public void Dispose() { }
    }
}
