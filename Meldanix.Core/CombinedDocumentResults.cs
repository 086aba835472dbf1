/*
 * Chains several DocumentResults into one enumeration, reading each source in the order it was
 * added and disposing a source as soon as it is exhausted. DisplayItems is the union of every
 * source's display items, built on first access and cached until another source is added. Sorting
 * is passed to each source and restarts enumeration at the first one. Disposing this object also
 * disposes every source it holds.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Core
{
    /// <summary>
    /// For VB so can return a list that can be enumerated instead of calling something like a Combine method in the
    /// DocumentResults class because of the difference in arrays being returned vs. IEnumerables being returned.
    /// </summary>
    public class CombinedDocumentResults : DocumentResults
    {
        /// <summary>
        /// Index of the source MoveNext is reading; sources before it were exhausted and disposed.
        /// </summary>
        private int _currentResultsIndex = 0;
        private List<DocumentResults> _results = new List<DocumentResults>();
        private QueryDisplayItemList _sortItems = null;
        private bool _isDisposed = false;

        public CombinedDocumentResults(Session session) : base(session)
        {
        }

        /// <summary>
        /// Combines document results so can be enumerated over together.
        /// </summary>
        public void AddResults(DocumentResults results)
        {
            if (results != null)
            {
                // Dropping the cached union makes the next DisplayItems call rebuild it with the
                // new source's items.
                _sortItems = null;
                _results.Add(results);
            }
        }

        public override QueryDisplayItemList DisplayItems
        {
            get
            {
                initializeSortItems();
                return _sortItems;
            }
        }

        public override bool MoveNext()
        {
            // The loop skips empty sources: with sources holding 0 and 2 items, the first call
            // moves past the first source and returns the second source's first item.
            while (_currentResultsIndex < _results.Count)
            {
                DocumentResults results = _results[_currentResultsIndex];
                if (results.MoveNext())
                {
                    Current = results.Current;
                    return true;
                }
                else
                {
                    results.Dispose();
                    _currentResultsIndex++;
                }
            }

            Current = null;
            return false;
        }

        public override void SortResults(QueryDisplayItem item, DisplayItemOrder order)
        {
            foreach (DocumentResults results in _results)
            {
                results.SortResults(item, order);
            }

            // Clearing Current and resetting the index means the next MoveNext starts again at the
            // first source.
            _currentResultsIndex = 0;
            Current = null;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    foreach (DocumentResults results in _results)
                    {
                        results.Dispose();
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }

        private void initializeSortItems()
        {
            if (_sortItems == null)
            {
                List<QueryDisplayItem> items = new List<QueryDisplayItem>();
                foreach (DocumentResults results in _results)
                {
                    if (results.DisplayItems != null)
                    {
                        foreach (QueryDisplayItem item in results.DisplayItems)
                        {
                            // Items found in more than one source are kept once, in first-seen
                            // order, using the item type's equality.
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                    }
                }

                _sortItems = new QueryDisplayItemList(items);
            }
        }
    }
}
