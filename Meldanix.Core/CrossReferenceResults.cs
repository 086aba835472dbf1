namespace Meldanix.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Core.Text;
    using Meldanix.Data.Legacy;
    
    /// <summary>
    /// Provides access to the collection of results matching the criteria of a
    /// cross reference query as search results.
    /// </summary>
    public abstract class CrossReferenceResultsBase : IDisposable, IEnumerator<CrossReferenceResult>
    {
        /// <summary>
        /// Refreshes the data received from the server and updates the objects
        /// in this result set.
        /// </summary>
        public abstract void Refresh();
        
        #region IDisposable Members
        /// <summary>
        /// Cleans up the resources being used by this result set, setting the results to expire on the server.
        /// </summary>
        /// <param name="isDisposing">
        /// Whether the resources are being cleaned up due to a call to <see cref="Dispose()"/> or not.
        /// </param>
        protected abstract void Dispose(Boolean isDisposing);

        /// <summary>
        /// Releases resources being used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Suppresses finalization because the derived Dispose(true) has already released
            // everything.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IEnumerator<Document> Members

        /// <summary>
        /// Gets the current document to which the enumerator refers.
        /// </summary>
        public abstract CrossReferenceResult Current { get; }

        /// <summary>
        /// Advances the enumerator to the next document in the enumerated result set.
        /// This method should always be called before accessing the current document of
        /// the <see cref="Current"/> property.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the enumerator was successfully advanced to the
        /// next document; <see langword="false"/> if the enumerator has passed the
        /// end of the enumerated result set.
        /// </returns>
        public abstract Boolean MoveNext();
        
        /// <summary>
        /// Resets the enumerator.
        /// </summary>
        public abstract void Reset();
        #endregion

        #region Object Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossReferenceResultsBase"/> class.
        /// </summary>
        protected CrossReferenceResultsBase()
            : base()
        {
        }

        #endregion

        #region IEnumerator Members

        Object IEnumerator.Current
        {
            // The non-generic Current always throws; use the typed Current.
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }

    /// <summary>
    /// Provides access to the collection of results matching the criteria of a
    /// cross reference query as search results.
    /// </summary>
    public class CrossReferenceResults : CrossReferenceResultsBase, IEnumerable<CrossReferenceResult>
    {
        #region Private Members

        /// <summary>
        /// Index of the result set being enumerated; sets before it have already been disposed.
        /// </summary>
        private int _currentResultsIndex;
        /// <summary>
        /// Non-null while enumeration is in progress; verifyNotEnumerating uses this to block
        /// changes.
        /// </summary>
        private CrossReferenceResult _currentResult;
        private List<CrossReferenceResultsBase> _results;
        private List<DocumentQuery> _documentQueries = new List<DocumentQuery>();
        private bool _emptySearchString;
        /// <summary>
        /// Taken from the first query added; later queries never replace it.
        /// </summary>
        private List<QueryDisplayItem> _displayItemList;
        private CompoundDocumentQuery _compoundDocumentQuery;
        private ExternalTextQuery _externalTextQuery;
        private bool _isDisposed;
        #endregion

        #region Public Methods

        /// <summary>
        /// Object contructor
        /// </summary>
        public CrossReferenceResults()
            : base()
        {
            _results = new List<CrossReferenceResultsBase>();
        }

        /// <summary>
        /// Returns the item cross reference results as a <see cref="DocumentList"/> of the specified count. 
        /// </summary>
        /// <param name="count">An integer specifying the number of documents to include in the returned <see cref="DocumentList"/>.</param>
        /// <returns>A <see cref="DocumentList"/> containing documents found as a result of a cross reference search, at most <paramref name="count"/> of them.</returns>
        /// <remarks>
        /// <para>
        /// This method should only be called if you just need the <see cref="Document"/>
        /// and don't need to have the actual search tokens/text that was matched with the
        /// document on the other end of the cross reference.
        /// </para>
        /// <para>
        /// This method should only be called if you want to make sure that there are a
        /// certain number of documents returned in the list.
        /// </para>
        /// </remarks>
        public DocumentList GetDocuments(int count)
        {
            // Capacity is the requested count; the list can come back shorter if results run out
            // first.
            DocumentList docs = new DocumentList(count);

            // The count check comes first so no extra result is consumed once count is reached; a
            // count of 0 or less consumes nothing.
            for (int i = 0; i < count && MoveNext(); i++)
            {
                docs.Add(Current.Document);
            }

            return docs;
        }

        /// <summary>
        /// Returns all remaining item cross reference results as a <see cref="DocumentList"/>. 
        /// </summary>
        /// <returns>A <see cref="DocumentList"/> containing documents found as a result of a cross reference search.  These document will be returned until the enumeration is exhausted.</returns>
        /// <remarks>
        /// <para>
        /// This method should only be called if you just need the <see cref="Document"/>
        /// and don't need to have the actual search tokens/text that was matched with the
        /// document on the other end of the cross reference.
        /// </para>
        /// </remarks>
        public DocumentList GetDocuments()
        {
            DocumentList docs = new DocumentList();

            // Continues from the current position, so results already read by MoveNext are not
            // included.
            while (MoveNext())
            {
                docs.Add(Current.Document);
            }

            return docs;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a collection of the display tokens used in this cross reference search. 
        /// </summary>
        public QueryDisplayItemList DisplayItems
        {
            get
            { 
                List<QueryDisplayItem> tokenDisplays = new List<QueryDisplayItem>();
                if (_displayItemList != null)
                {
                    foreach (QueryDisplayItem item in _displayItemList)
                    {
                        if (item.Display)
                        {
                            tokenDisplays.Add(item);
                        }
                    }
                }

                // Only items flagged Display are returned, ordered by display index; with no
                // queries the list is empty.
                tokenDisplays.Sort(QueryDisplayItem.CompareByDisplayIndex);
                return new QueryDisplayItemList(tokenDisplays);
            }
        }

        /// <summary>
        /// A value indicating whether or not the search string was empty.
        /// </summary>
        public bool EmptySearchString
        {
            get { return _emptySearchString; }
            internal set { _emptySearchString = value; }
        }
        #endregion

        #region Protected/Private Methods
        /// <summary>
        /// Verifies that we are not currently enumerating.
        /// </summary>
        private void verifyNotEnumerating()
        {
            // Once enumeration has run out, Current is null again, so changes are allowed after a
            // full pass.
            if (_currentResult != null)
            {
                throw new InvalidOperationException(
                    "This action is invalid when enumerating a CrossReferenceResults object.");
            }
        }

        /// <summary>
        /// Adds a query and its results.
        /// </summary>
        /// <param name="documentQuery">The document query.</param>
        internal void AddQuery(DocumentQuery documentQuery)
        {
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            // Kept so SortResults can re-run this query with a new sort.
            _documentQueries.Add(documentQuery);
            if (_displayItemList == null)
            {
                _displayItemList = documentQuery.DisplayItems;
            }

            // Executes immediately; the results are read in the order the queries were added.
            AddResults(new CrossReferenceDocumentResults(documentQuery.Execute()));
        }

        /// <summary>
        /// Adds a query and its results.
        /// </summary>
        /// <param name="externalTextQuery">The external text query</param>
        internal void AddQuery(ExternalTextQuery externalTextQuery)
        {
            Guard.VerifyArgumentNotNull(externalTextQuery, "externalTextQuery");
            // Only one external text query is kept; a second call replaces the stored query,
            // though both result sets stay in _results.
            _externalTextQuery = externalTextQuery;
            if (_displayItemList == null)
            {
                _displayItemList = _externalTextQuery.DisplayItems;
            }

            AddResults(new CrossReferenceExternalTextResults(_externalTextQuery.Execute()));
        }

        /// <summary>
        /// Adds a query and its results.
        /// </summary>
        /// <param name="compoundDocumentQuery">The compound document query</param>
        internal void AddQuery(CompoundDocumentQuery compoundDocumentQuery)
        {
            Guard.VerifyArgumentNotNull(compoundDocumentQuery, "compoundDocumentQuery");
            // As with the external text query, only the latest compound query is kept for
            // re-sorting.
            _compoundDocumentQuery = compoundDocumentQuery;
            if (_displayItemList == null)
            {
                _displayItemList = _compoundDocumentQuery.DisplayItems;
            }

            AddResults(new CrossReferenceDocumentResults(_compoundDocumentQuery.Execute<DocumentResults>()));
        }

        /// <summary>
        /// Adds a set of results to be enumerated across.
        /// </summary>
        /// <param name="results">The results to add.</param>
        protected internal void AddResults(CrossReferenceResultsBase results)
        {
            Guard.VerifyArgumentNotNull(results, "results");
            // Adding while mid-enumeration throws, because _currentResultsIndex would no longer
            // match the list.
            verifyNotEnumerating();
            _results.Add(results);
        }

        #endregion

        #region Enumerator Methods
        /// <summary>
        /// Returns a strongly-typed enumerator over this object.
        /// </summary>
        /// <returns>
        /// An enumerator over this object.
        /// </returns>
        public IEnumerator<CrossReferenceResult> GetEnumerator()
        {
            // Returns this same object, so a foreach shares, and moves, this instance's position.
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator always throws.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets the current document to which the enumerator refers.
        /// </summary>
        public override CrossReferenceResult Current
        {
            get { return _currentResult; }
        }

        /// <summary>
        /// Frees up resources.
        /// </summary>
        /// <param name="isDisposing">If the object is being disposed.</param>
        protected override void Dispose(Boolean isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing && _results != null)
                {
                    // Starts at the current index because earlier sets were disposed when MoveNext
                    // moved past them.
                    while (_currentResultsIndex < _results.Count)
                    {
                        // Moves the index forward too, so a later MoveNext finds nothing left.
                        _results[_currentResultsIndex++].Dispose();
                    }
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Advances the enumerator to the next document in the enumerated result set.
        /// This method should always be called before accessing the current document of
        /// the <see cref="Current"/> property.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the enumerator was successfully advanced to the
        /// next document; <see langword="false"/> if the enumerator has passed the
        /// end of the enumerated result set.
        /// </returns>
        public override Boolean MoveNext()
        {
            while (_currentResultsIndex < _results.Count)
            {
                CrossReferenceResultsBase result = _results[_currentResultsIndex];
                // Sets are read in sequence: the next set starts only when the current one runs
                // out.
                if (result.MoveNext())
                {
                    _currentResult = result.Current;
                    return true;
                }

                // A set that has run out is disposed at once, and Dispose will not touch it again
                // because the index moves past it.
                result.Dispose();
                _currentResultsIndex++;
            }

            _currentResult = null;
            return false;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void Reset()
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Refreshes all contained result sets and restarts the enumeration.
        /// </summary>
        public override void Refresh()
        {
            // Refresh throws while enumerating; it is allowed only before the first MoveNext or
            // after a full pass.
            verifyNotEnumerating();
            _currentResult = null;
            _currentResultsIndex = 0;
            // Sets already disposed by MoveNext are refreshed here as well, and their behaviour
            // after disposal depends on the inner results.
            foreach (CrossReferenceResultsBase result in _results)
            {
                result.Refresh();
            }
        }

        /// <summary>
        /// Sorts cross reference queries accoriding to <see cref="QueryDisplayItem"/> and
        /// <see cref="DisplayItemOrder"/> then executes all known queries from this
        /// <see cref="CrossReferenceResults"/> instance.
        /// </summary>
        /// <param name="item">The query display item.</param>
        /// <param name="order">The display order.</param>
        public void SortResults(QueryDisplayItem item, DisplayItemOrder order)
        {
            // If Empty Search.
            if (EmptySearchString)
            {
                // An empty search makes sorting a no-op, and the current results are kept.
                return;
            }

            // The old sets not yet disposed are released and dropped, then rebuilt below from the
            // stored queries.
            verifyNotEnumerating();
            for (int i = _currentResultsIndex; i < _results.Count; i++)
            {
                _results[i].Dispose();
            }
            _results.Clear();
            // With _results now empty, this only resets the position; it still throws if
            // enumeration is in progress.
            Refresh();

            foreach (DocumentQuery documentQuery in _documentQueries)
            {
                // The old sort is cleared so the new one replaces it rather than adding to it.
                documentQuery.ClearSort();

                // Add Sort Based on Type
                switch (item.Type)
                {
                    case DisplayItemTokenType.Attribute:
                        documentQuery.AddSortAttribute(item.TokenValue, order);
                        break;
                    case DisplayItemTokenType.Keyword:
                        documentQuery.AddSortKeywordType(item.KeywordType, order);
                        break;
                    case DisplayItemTokenType.DisplayType:
                        // DisplayType cannot be sorted on; any other unlisted type runs the query
                        // with the sort cleared.
                        throw new ArgumentException(
                            "DisplayItemTokenType is invalid.",
                            "item");
                }

                // Document query results come first, then external text, then compound, regardless
                // of the order they were first added.
                AddResults(new CrossReferenceDocumentResults(documentQuery.Execute()));
            }

            if (_externalTextQuery != null)
            {
                _externalTextQuery.ClearSort();

                switch (item.Type)
                {
                    case DisplayItemTokenType.Attribute:
                        _externalTextQuery.AddSortAttribute(item.TokenValue, order);
                        break;
                    case DisplayItemTokenType.Keyword:
                        _externalTextQuery.AddSortKeywordType(item.KeywordType, order);
                        break;
                    case DisplayItemTokenType.DisplayType:
                        throw new ArgumentException(
                            "DisplayItemTokenType is invalid.",
                            "item");
                }

                AddResults(new CrossReferenceExternalTextResults(_externalTextQuery.Execute()));
            }

            if (_compoundDocumentQuery != null)
            {
                _compoundDocumentQuery.ClearSort();

                switch (item.Type)
                {
                    case DisplayItemTokenType.Attribute:
                        _compoundDocumentQuery.AddSortAttribute(item.TokenValue, order);
                        break;
                    case DisplayItemTokenType.Keyword:
                        _compoundDocumentQuery.AddSortKeywordType(item.KeywordType, order);
                        break;
                    case DisplayItemTokenType.DisplayType:
                        throw new ArgumentException(
                            "DisplayItemTokenType is invalid.",
                            "item");
                }

                AddResults(new CrossReferenceDocumentResults(_compoundDocumentQuery.Execute<DocumentResults>()));
            }
        }
    }

    /// <summary>
    /// Provides access to document search results as a collection of <see cref="CrossReferenceResult"/>.
    /// </summary>
    class CrossReferenceDocumentResults : CrossReferenceResultsBase
    {
        private CrossReferenceResult _current;
        private DocumentResults _results;
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossReferenceDocumentResults"/> class.
        /// </summary>
        /// <param name="results">The document results.</param>
        internal CrossReferenceDocumentResults(DocumentResults results)
        {
            // Wraps document query results, where duplicates are already removed on the query
            // side.
            Guard.VerifyArgumentNotNull(results, "results");
            _results = results;
        }

        /// <summary>
        /// Grabs the current query text search item.
        /// </summary>
        public override CrossReferenceResult Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Disposes of any resources being used by this instance, including the
        /// <see cref="DocumentResults"/> instance.
        /// </summary>
        /// <param name="isDisposing">Whether the resources are being cleaned up due to a call to <see cref="Dispose"/> or not.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _results.Dispose();
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Attempts to move to the next document, returning the success.
        /// </summary>
        public override Boolean MoveNext()
        {
            if (_results.MoveNext())
            {
                // A keyword or document result carries no text search item.
                _current = new DefaultCrossReferenceResult(_results.Current, null);
                return true;
            }
            else
            {
                _current = null;
                return false;
            }
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void Reset()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Refreshes this results set.
        /// </summary>
        public override void Refresh()
        {
            _current = null;
            _results.Refresh();
        }
    }

    /// <summary>
    /// Provides access to external text search results as a collection of <see cref="CrossReferenceResult"/>.
    /// </summary>
    class CrossReferenceExternalTextResults : CrossReferenceResultsBase
    {
        private CrossReferenceResult _current;
        private ExternalTextQueryResults _results;
        private bool _isDisposed;
        /// <summary>
        /// Tracks documents already returned so that each shows up once, even when the text search
        /// matches one several times.
        /// </summary>
        private HashSet<Document> _alreadySeenDocuments =
            new HashSet<Document>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossReferenceExternalTextResults"/> class.
        /// </summary>
        /// <param name="results">The external text query results.</param>
        internal CrossReferenceExternalTextResults(ExternalTextQueryResults results)
        {
            Guard.VerifyArgumentNotNull(results, "results");
            _results = results;
        }

        /// <summary>
        /// Grabs the current query text search item.
        /// </summary>
        public override CrossReferenceResult Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Disposes of any resources being used by this instance, including the
        /// <see cref="ExternalTextQueryResults"/> instance.
        /// </summary>
        /// <param name="isDisposing">Whether the resources are being cleaned up due to a call to <see cref="Dispose"/> or not.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    _results.Dispose();
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Attempts to move to the next document, returning the success.
        /// </summary>
        public override Boolean MoveNext()
        {
            while (_results.MoveNext())
            {
                // An item of another type makes item null, and item.Document then throws.
                ExternalTextQueryItem item = _results.Current as ExternalTextQueryItem;
                // Since we don't have a way to remove duplicates like we do on the Document side we
                // must add in duplicate removal capability to prevent returning a document multiple times
                if (!_alreadySeenDocuments.Contains(item.Document))
                {
                    _current = new DefaultCrossReferenceResult(item.Document, item);
                    _alreadySeenDocuments.Add(item.Document);

                    return true;
                }
            }

            _current = null;
            return false;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public override void Reset()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Refreshes this results set.
        /// </summary>
        public override void Refresh()
        {
            // Cleared so documents can be returned again after a refresh.
            _alreadySeenDocuments.Clear();
            _current = null;
            _results.Refresh();
        }
    }
}
