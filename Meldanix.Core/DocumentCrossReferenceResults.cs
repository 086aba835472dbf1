namespace Meldanix.Core
{
	using System;
	using Meldanix.Common.Core.Keywords;
	using System.Collections.Generic;
	
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Data.Legacy;
	using FenteLor;

    /// <summary>
    /// Provides access to a collection of <see cref="Document"/>
    /// objects matching the criteria of a cross reference query.
    /// </summary>
    public class DocumentCrossReferenceResults : DocumentResults
    {
        /// <summary>
        /// Owned by this instance and disposed along with it; the query wrapper below shares the
        /// same object.
        /// </summary>
        private CrossReferenceResults _results;
        /// <summary>
        /// Guards against disposing the inner results twice when Dispose is called again.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentCrossReferenceResults"/> class.
        /// </summary>
        /// <param name="results">Cross reference results. Must not be <see langword="null"/>.</param>
        public DocumentCrossReferenceResults(CrossReferenceResults results)
        {
            // Not checked for null here, so a null argument only fails later in MoveNext or
            // Dispose.
            _results = results;
            // DocumentQuery is set to a wrapper so callers that re-run or sort the query act on
            // these same cross reference results.
            DocumentQuery = new CrossReferenceDocumentQuery(results);
        }

        /// <summary>
        /// Disposes of any resources being used by this instance, including the
        /// <see cref="CrossReferenceResults"/> instance.
        /// </summary>
        /// <param name="isDisposing">Whether the resources are being cleaned up due to a call to <see cref="Dispose"/> or not.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    // Only releases managed results on an explicit Dispose, not from a finalizer.
                    _results.Dispose();
                }

                _isDisposed = true;
            }

            // The base is always called, even on repeat calls, so its own cleanup rules apply.
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Attempts to move to the next document, returning the success.
        /// </summary>
        public override Boolean MoveNext()
        {
            if (_results.MoveNext())
            {
                // Exposes only the document; the text search item from the result is dropped here.
                Current = _results.Current.Document;
                return true;
            }
            else
            {
                // Clears Current once the results run out, so a stale document is not left
                // showing.
                Current = null;
                return false;
            }
        }

        #region Cross Reference Document Query

        /// <summary>
        /// <see cref="ISortableDocumentQuery"/> implementation to return the correct response from
        /// <see cref="DocumentCrossReferenceResults.DocumentQuery"/> so needed properties are served.
        /// </summary>
        private class CrossReferenceDocumentQuery : ISortableDocumentQuery
        {
            private CrossReferenceResults _results;

            /// <summary>
            /// Initializes a new instance of the <see cref="CrossReferenceDocumentQuery"/> class.
            /// </summary>
            public CrossReferenceDocumentQuery(CrossReferenceResults results)
            {
                _results = results;
            }

            #region ISortableDocumentQuery Members

            /// <inheritdoc />
            public object Clone()
            {
                // Returns the same instance, not a copy, so every clone shares one
                // CrossReferenceResults and its enumeration state.
                return this;
            }

            /// <summary>
            /// Executes a query.
            /// </summary>
            /// <returns>Document results matching the query results.</returns>
            public DocumentResults Execute()
            {
                // Refresh throws InvalidOperationException if the shared results are
                // mid-enumeration, and restarts them at the first result set otherwise.
                _results.Refresh();
                // The new object wraps the same results instance, so disposing either one disposes
                // the shared results.
                return new DocumentCrossReferenceResults(_results);
            }

            /// <inheritdoc />
            public TcustomResults InternalExecute<TcustomResults>()
                where TcustomResults : DocumentResults, new()
            {
                // Every member below throws, so callers may only use Clone and Execute on this
                // query.
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds an attribute that describes a security token (as opposed to a keyword)
            /// to be displayed in the results of a query.
            /// </summary>
            /// <param name="attribute">
            /// The <see cref="DisplayItemAttribute"/> to be added to the query.
            /// </param>
            public bool AddDisplayAttribute(DisplayItemAttribute attribute)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds an attribute to the results of this query that specifies an
            /// <see cref="QueryDisplayItem" /> that should be returned as a result of this query.
            /// </summary>
            /// <param name="item">The <see cref="QueryDisplayItem"/> to be added to the query.</param>
            public bool AddDisplayItem(QueryDisplayItem item)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to be displayed in the results of a query.
            /// </summary>
            /// <param name="keyType">
            /// The <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddDisplayKeywordType(KeywordType keyType)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to be displayed in the results of a query.
            /// </summary>
            /// <param name="name">
            /// The name of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddDisplayKeywordType(String name)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to be displayed in the results of a query.
            /// </summary>
            /// <param name="id">
            /// The ID of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddDisplayKeywordType(Int64 id)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds an attribute to the sort in a query.
            /// </summary>
            /// <param name="attribute">
            /// The <see cref="DisplayItemAttribute"/>
            /// to be added to the query.
            /// </param>
            public bool AddSortAttribute(DisplayItemAttribute attribute)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds an attribute to the sort in a query.
            /// </summary>
            /// <param name="attribute">
            /// The <see cref="DisplayItemAttribute"/>
            /// to be added to the query.
            /// </param>
            /// <param name="order">
            /// The <see cref="DisplayItemOrder"/>
            /// to be added to the query.
            /// </param>
            public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="keyType">
            /// The <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(KeywordType keyType)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="keyType">
            /// The <see cref="KeywordType"/> to be added to the query.
            /// </param>
            /// <param name="order">
            /// The <see cref="DisplayItemOrder"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(KeywordType keyType, DisplayItemOrder order)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="name">
            /// The name of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            /// <param name="order">
            /// The <see cref="DisplayItemOrder"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(String name, DisplayItemOrder order)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="name">
            /// The name of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(String name)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="id">
            /// The ID of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            /// <param name="order">
            /// The <see cref="DisplayItemOrder"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(Int64 id, DisplayItemOrder order)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method adds a keyword type to sort in a query.
            /// </summary>
            /// <param name="id">
            /// The ID of the <see cref="KeywordType"/> to be added to the query.
            /// </param>
            public bool AddSortKeywordType(Int64 id)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method resets and clears the objects display list in a query.
            /// </summary>
            public void ClearDisplay()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method resets and clears the objects sort list in a query.
            /// </summary>
            public void ClearSort()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This method resets and clears the objects sort and display list in a query.
            /// </summary>
            public void ClearSortAndDisplay()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// This property returns all of the <see cref="QueryDisplayItem"/> objects
            /// that should be returned as a result of executing the current cross reference query.
            /// </summary>
            public List<QueryDisplayItem> DisplayItems
            {
                get { throw new NotImplementedException(); }
            }

            #endregion
        }

        #endregion

        #region Overridden DocumentResults Members

        /// <summary>
        /// Provides access to the list of display items that were loaded for this result
        /// set. This is only applicable for custom queries.
        /// </summary>
        public override QueryDisplayItemList DisplayItems
        {
            // Always null; callers must handle the lack of display items for cross reference
            // results.
            get { return null; }
        }

        /// <summary>
        /// Returns a value indicating whether the specified document can be inserted into this results.
        /// </summary>
        /// <param name="document">The document object to test.</param>
        /// <returns>A value indicating whether the specified document can be inserted into this results.</returns>
        protected override Boolean allowInsert(Document document)
        {
            // Every document may be inserted, with no filtering.
            return true;
        }

        #endregion
    }
}
