/*
 * Converts between the element-based query and result wrappers and the document query, document
 * results and cross-reference results they can hold. The query conversions wrap or unwrap a
 * DocumentGenericQuery. The result conversions pass through ElementResults, whose Results property
 * is protected by that class's access check. The nested CrossReferenceGenericResults adapts
 * CrossReferenceResults to IGenericResults, so cross-reference hits can be read as Telement values
 * that carry their text-search position.
 */
using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Core.Text;
using Meldanix.Common;


namespace Meldanix.Core.Compatibility
{
    public static class ElementQueryUtility
	{
		public static DocumentQuery LoadDocumentQueryFromXml(Session session, string xml)
		{
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.StringIsNotNullOrEmpty(xml, "XML");
			// The cast below succeeds only if the loaded query is a DocumentGenericQuery, as the
			// document-like QueryItem kinds and QueryHistoryItem produce. Any other query type
			// makes it throw InvalidCastException.
			ElementQuery<VerboseElement,VerboseElementList> elementQuery = new ElementQuery<VerboseElement,VerboseElementList>(session);
			elementQuery.LoadXML(xml);

			return ((DocumentGenericQuery<VerboseElement,VerboseElementList>)(object)elementQuery.Query).DocumentQuery;
		}

		/// <summary>
		/// The as-cast yields null for any query that is not a DocumentGenericQuery, and the second
		/// guard checks that null with a message naming the cause.
		/// </summary>
		public static DocumentQuery Convert<Telement,TelementList>(ElementQuery<Telement,TelementList> elementQuery)
			where Telement : class, ICompatibleElement, new()
			where TelementList : class, ICompatibleElementList, new()
		{
            Guard.VerifyArgumentNotNull(elementQuery, "ElementQuery");

			DocumentGenericQuery<Telement, TelementList> docQuery = elementQuery.Query as DocumentGenericQuery<Telement, TelementList>;
            Guard.VerifyArgumentNotNull(docQuery, "ElementQuery is not for Documents");
			return docQuery.DocumentQuery;
		}

		/// <summary>
		/// Wraps an existing DocumentQuery so it can be used through ElementQuery, taking the
		/// session from the query itself.
		/// </summary>
		public static ElementQuery<Telement, TelementList> Convert<Telement, TelementList>(DocumentQuery documentQuery)
			where Telement : class, ICompatibleElement, new()
			where TelementList : class, ICompatibleElementList, new()
		{
            Guard.VerifyArgumentNotNull(documentQuery, "DocumentQuery");
			DocumentGenericQuery<Telement, TelementList> docQuery =	new DocumentGenericQuery<Telement, TelementList>(documentQuery);

			return new ElementQuery<Telement, TelementList>(documentQuery.Session, docQuery);
		}

		/// <summary>
		/// Wraps document results that have already been executed, so they can be read one by one
		/// as Telement values.
		/// </summary>
		public static ElementResults<Telement,TelementList> Convert<Telement,TelementList>(Session session, DocumentResults documentResults)
            where Telement : class, ICompatibleElement, new()
            where TelementList : class, ICompatibleElementList, new()
        {
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(documentResults, "DocumentResults");

            return new ElementResults<Telement, TelementList>(
                        DocumentGenericQuery<Telement, TelementList>.CreateResults<DocumentResults>(session, documentResults, null) );
		}

        /// <summary>
        /// Reading elementResults.Results throws ObjectDisposedException if that wrapper was
        /// disposed. Document results come back as the same object. Cross-reference results are
        /// wrapped in a new DocumentCrossReferenceResults around the same CrossReferenceResults,
        /// and any other IGenericResults type throws.
        /// </summary>
        public static DocumentResults Convert<Telement, TelementList>(ElementResults<Telement, TelementList> elementResults)
            where Telement : class, ICompatibleElement, new()
            where TelementList : class, ICompatibleElementList, new()
        {
            Guard.VerifyArgumentNotNull(elementResults, "ElementResults");

            if ( elementResults.Results is GenericResults<DocumentResults, Document, Telement, TelementList> )
                return (elementResults.Results as GenericResults<DocumentResults, Document, Telement, TelementList>).Results;

            if ( elementResults.Results is CrossReferenceGenericResults<Telement, TelementList> )
                return new DocumentCrossReferenceResults((elementResults.Results as CrossReferenceGenericResults<Telement, TelementList>).Results);

            throw new InvalidOperationException("Unknown DocumentResults type.");
        }

		/// <summary>
		/// The adapter reads the cross-reference results lazily, building each element as MoveNext
		/// reaches it.
		/// </summary>
		public static ElementResults<Telement,TelementList> Convert<Telement,TelementList>(Session session, CrossReferenceResults crossReferenceResults)
			where Telement : class, ICompatibleElement, new()
			where TelementList : class, ICompatibleElementList, new()
		{
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(crossReferenceResults, "CrossReferenceResults");
			return new ElementResults<Telement,TelementList>(
						new CrossReferenceGenericResults<Telement, TelementList>(session, crossReferenceResults) );
		}

		/// <summary>
		/// Internal class to handle converting DocumentCrossReference results so can use ICompatibleElement
		/// </summary>
		internal class CrossReferenceGenericResults<Telement,TelementList> :
			IGenericResults<Telement,TelementList>, IDisposable
			where Telement : class, ICompatibleElement, new()
			where TelementList : class, ICompatibleElementList, new()
		{
			private Session _session;
			private CrossReferenceResults _results;
			private Telement _current;
			private bool _isDisposed;
			private QueryDisplayItemList _queryDisplayItems;

			internal CrossReferenceGenericResults(Session session, CrossReferenceResults results)
			{
				_session = session;
				_results = results;

				// When the results carry no display items, the field stays null and DisplayItems
				// reports null.
				if (results.DisplayItems != null)
					_queryDisplayItems = results.DisplayItems;
			}

			#region IResults<Telement,TelementList> Implementation

			public Telement Current
			{
				get { return _current; }
			}

			public bool MoveNext()
			{
                // Each successful MoveNext builds a fresh element from the current
                // cross-reference's document.
                if ( _results.MoveNext() )
                {
                    Document doc = _results.Current.Document;
                    ITextSearchItem xTextItem = _results.Current.TextSearchItem;

                    _current = ElementProviderUtility<Telement,TelementList>.CreateElementForResults(_session, doc);

                    if ( xTextItem != null )
                    {
                        // Missing coordinates become 0 through GetValueOrDefault, so any hit with
                        // a text item gets all five properties. For example, a hit with no page
                        // gets "page" = 0.
                        _current.Properties.Add("page", xTextItem.Page.GetValueOrDefault());
                        _current.Properties.Add("xPos", xTextItem.XPos.GetValueOrDefault());
                        _current.Properties.Add("yPos", xTextItem.YPos.GetValueOrDefault());
                        _current.Properties.Add("width", xTextItem.SizeX.GetValueOrDefault());
                        _current.Properties.Add("height", xTextItem.SizeY.GetValueOrDefault());
                    }

                    return true;
                }

                // Past the end, Current becomes null.
                _current = default(Telement);
				return false;
			}

			public QueryDisplayItemList DisplayItems
			{
				get { return _queryDisplayItems; }
			}

			public Session Session
			{
				get { return _session; }
			}

			internal CrossReferenceResults Results
			{
				get
				{
					return _results;
				}
			}

			public void Refresh()
			{
				if (_results != null)
					_results.Refresh();
			}

			public long RefreshCount()
			{
				// Reports -1 instead of a count.
				return -1;
			}

			public void SortResults(QueryDisplayItem item, DisplayItemOrder order)
			{
				if (_results != null)
					_results.SortResults(item, order);
			}

			#endregion

			#region IDisposable Pattern

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool isDisposing)
			{
				// Only the first explicit Dispose disposes the wrapped results; later calls do
				// nothing.
				if ( !_isDisposed )
				{
					if ( isDisposing )
					{
						_results.Dispose();
					}
					_isDisposed = true;
				}
			}

			#endregion
		}
	}
}
