/*
 * Wraps a typed result enumerator and presents it as a forward-only sequence of Telement. MoveNext
 * advances the underlying results, skips items the filter predicate rejects, and converts each
 * accepted item by raising CreateElement, whose handler the query subclass attaches. Refresh,
 * sorting, display items and RefreshCount are forwarded only when the underlying results are
 * DocumentResults or CrossReferenceResults. The static constructor makes that choice once for each
 * closed generic type.
 */
#region Namespaces

using Meldanix;
using System.Collections;
using System.Collections.Generic;
using System;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;

#endregion // Namespaces

namespace Meldanix.Core.Compatibility
{

    public class GenericResults<TResults, T, Telement, TelementList> : IEnumerator<Telement>, 
                                                                       IEnumerator, 
                                                                       IGenericResults<Telement, TelementList>
                                                                        where TResults : IEnumerator<T>
                                                                        where T : class
                                                                        where Telement : class, ICompatibleElement, new()
                                                                        where TelementList : class, ICompatibleElementList, new()
    {
        /// <summary>
        /// A handler must be attached before the first MoveNext; if none is attached, raising the
        /// event throws NullReferenceException.
        /// </summary>
        internal event CreateElementEvent<T, Telement> CreateElement;

        private Telement _current;
        private TResults _results;
        private DocumentResults _docResults;
        private CrossReferenceResults _crossReferenceResults;
        private Session _session;
        private bool _isDisposed;
        /// <summary>
        /// These flags are static, so the static constructor sets them once for each closed generic
        /// type and every instance of that type shares them.
        /// </summary>
        private static bool _isDocumentResults;
        private static bool _isCrossReferenceResults;

        /// <summary>
        /// The default predicate accepts every item, so with no predicate the results pass through
        /// unfiltered.
        /// </summary>
        private Predicate<T> _filterPredicate = delegate (T t) { return true; };

        static GenericResults()
        {
            // DocumentResults is tested first; a type that matches neither leaves both flags
            // false.
            if (typeof(DocumentResults).IsAssignableFrom(typeof(TResults)))
            {
                _isDocumentResults = true;
            }
            else if (typeof(CrossReferenceResults).IsAssignableFrom(typeof(TResults)))
            {
                _isCrossReferenceResults = true;
            }
        }

        internal GenericResults(Session session, TResults results, Predicate<T> filterPredicate = null)
        {
            _session = session;
            _results = results;
            if (filterPredicate != null)
            {
                _filterPredicate = filterPredicate;
            }
            // The typed reference is stored so that the forwarding members below can call
            // DocumentResults or CrossReferenceResults methods directly.
            if (_isDocumentResults)
            {
                _docResults = _results as DocumentResults;
            }
            else if (_isCrossReferenceResults)
            {
                _crossReferenceResults = _results as CrossReferenceResults;
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        public TResults Results
        {
            get { return _results; }
        }

        public Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Holds the last converted element; it is not cleared when MoveNext returns false.
        /// </summary>
        public Telement Current
        {
            get { return _current; }
        }

        object IEnumerator.Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            bool canContinue = false;
            // Loops until an item passes the filter or the underlying results run out. For
            // example, with a predicate that rejects the first two items, one call advances the
            // results three times and converts only the third.
            while (_results.MoveNext())
            {
                if (_filterPredicate(_results.Current))
                {
                    canContinue = true;
                    T item = _results.Current;
                    _current = CreateElement(_session, item);
                    break;
                }
            }
            return canContinue;
        }

        public void Dispose()
        {
            // The flag makes a second Dispose call do nothing, so the underlying results are
            // disposed only once.
            if (!_isDisposed)
            {
                _results.Dispose();
                _isDisposed = true;
            }
        }

        public long RefreshCount()
        {
            // Cross-reference results are rejected here, unlike in Refresh and SortResults.
            if (!_isDocumentResults)
                throw new InvalidOperationException("Only DocumentResults supports this operation");

            return _docResults.RefreshCount();
        }

        public QueryDisplayItemList DisplayItems
        {
            get
            {
                if (_isDocumentResults)
                {
                    return _docResults.DisplayItems;
                }
                else if( _isCrossReferenceResults )
                {
                    return _crossReferenceResults.DisplayItems;
                }
                else
                {
                    // Result types other than the two supported ones have no display items.
                    return null;
                }
            }
        }

        public void Refresh()
        {
            if (_isDocumentResults)
            {
                _docResults.Refresh();
            }
            else if (_isCrossReferenceResults)
            {
                _crossReferenceResults.Refresh();
            }
            else
            {
                throw new InvalidOperationException("Only DocumentResults and CrossReferenceResults support this operation");
            }
        }

        public void SortResults(QueryDisplayItem item, DisplayItemOrder order)
        {
            if (_isDocumentResults)
            {
                _docResults.SortResults(item, order);
            }
            else if (_isCrossReferenceResults)
            {
                _crossReferenceResults.SortResults(item, order);
            }
            else
            {
                throw new InvalidOperationException("Only DocumentResults and CrossReferenceResults support this operation");
            }
        }
    }
}
