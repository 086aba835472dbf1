using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// A container for a list of documents 
	/// </summary>
	public class DocumentResults : DataObjectResultsBase<Document>, ICoreSessionState, Meldanix.IDocumentResults, IEnumerable<Meldanix.IDocument>
	{
		#region Member Variables

		/// <summary>
		/// A session object that is needed for proper Security checking if the query is secure
		/// </summary>
		Session _session = null;

		bool _ignoreSecurityKeywords = false;
		bool _forceDistinctResults = false;
		bool _isDisposed = false;
		bool _secure = true;
		/// <summary>If DocumentQuery is used, will be set to True on the inner DocumentResults</summary>
		bool _runTimeCheckRequired = true;
		/// <summary>
		/// Caches, per document type ID, whether keyword security must be checked at run time. An
		/// entry is added only when the type is found, so a type that cannot be found is looked up
		/// again for each document.
		/// </summary>
		Dictionary<long, bool> _mapDocTypeIDToRuntimeCheck = new Dictionary<long, bool>();
		#endregion

		#region constructors

		/// <summary>
		/// Create an empty DocumentResults set.
		/// </summary>
		public DocumentResults() { }

		/// <summary>
		/// Create an empty DocumentResults set with the specified session.
		/// </summary>
		public DocumentResults(Session session)
		{
			_session = session;
		}

		/// <summary>
		/// Initializes an empty result set.
		/// </summary>
		/// <param name="session">The current session</param>
		/// <returns>An instance of the <see cref="DocumentResults" /> class with zero documents in the set.</returns>
		public static DocumentResults Empty( Session session )
		{
			return new DocumentResults( session );
		}

		#endregion

		/// <summary>
		/// An object creator
		/// </summary>
		/// <returns></returns>
		protected override Document createObject()
		{
			// passing in null doctype because datapaging does not provide us with a doctype
			return new CoreDocument(_session, null, false);
		}

		/// <summary>
		/// This will return any Display Items created when a document query is executed
		/// </summary>
		public virtual QueryDisplayItemList DisplayItems
		{
			get
			{
				// Without wrapped results the display items come from Tag. Any other kind of Tag
				// object gives null here.
				if (_wrappedDocumentResults == null)
				{
					return Tag as QueryDisplayItemList;
				}
				else
				{
					return _wrappedDocumentResults.DisplayItems;
				}
			}
		}

		/// <summary>
		/// Gets the ids of this results collection.
		/// </summary>
		/// <returns>A collection of ids of this results collection.</returns>
		public IEnumerable<long> GetDocIds()
		{
			return this.Select<Document, long>(doc => doc.ID);
		}

		/// <summary>
		/// If true, security keyword checking will be done. If the doctype of a document does not have any security
		/// keywords defined, no checking will be made regardless of the state of this flag
		/// </summary>
		public bool Secure
		{
			get { return _secure; }
			set
			{
				_secure = value;
				if (_wrappedDocumentResults != null)
				{
					_wrappedDocumentResults.Secure = value;
				}
			}
		}

		/// <summary>
		/// If true, security keyword checking will not be done, regardless of the state of the Secure flag. Turning this
		/// flag on only applies to keyword security, and not the document type filtering.
		/// </summary>
		public bool IgnoreSecurityKeywords
		{
			get { return _ignoreSecurityKeywords; }
			set
			{
				_ignoreSecurityKeywords = value;
				if (_wrappedDocumentResults != null)
				{
					_wrappedDocumentResults.IgnoreSecurityKeywords = value;
				}
			}
		}
		
		/// <summary>
		/// If true, security keyword checking will be done during custom query subtotaling/percentaging
		/// and filtering behavior also will be changed. If the doctype of a document does not have any
		/// security keywords defined, no checking will be made regardless of the state of this flag. If DocumentQuery
		/// is used, this will be set to True by default on the inner QBE DR resutls
		/// </summary>
		public bool ForceRuntimeCheck
		{
			private get { return _runTimeCheckRequired; }
			set
			{
				_runTimeCheckRequired = value;
				if (_wrappedDocumentResults != null)
				{
					_wrappedDocumentResults.ForceRuntimeCheck = value;
				}
			}
		}

		/// <summary>
		/// If true, no duplicate results will be displayed. This can affect performance during query execution.
		/// </summary>
		public bool ForceDistinctResults
		{
			get { return _forceDistinctResults; }
			set
			{
				_forceDistinctResults = value;
				if (_wrappedDocumentResults != null)
				{
					_wrappedDocumentResults.ForceDistinctResults = value;
				}
			}
		}

		/// <summary>
		/// Get the current document. The result will be null if the MoveNext function was not called or
		/// if the end of list was reached.
		/// </summary>
		/// <returns>The current document.</returns>
		/// <remarks>The current document</remarks>
		public override Document Current
		{
			get 
			{
				if (_wrappedDocumentResults == null)
					return base.Current;
				else
					return _wrappedDocumentResults.Current;
			}
			protected set 
			{
				if (_wrappedDocumentResults == null)
					base.Current = value;
				else
					_wrappedDocumentResults.Current = value;
			}
		}

		Meldanix.IDocument IEnumerator<Meldanix.IDocument>.Current { get { return Current; } }

		/// <summary>
		/// Move to the next document. This function returns true if there is another document and
		/// returns false if there is no more documents.
		/// </summary>
		/// <returns>True if it was able to load the next document and false if end of list was reached</returns>
		/// <remarks>Calling this function will make the current document the one pointed to if there is one</remarks>
		public override bool MoveNext()
		{
			if (_wrappedDocumentResults == null)
				return base.MoveNext();
			else
				return _wrappedDocumentResults.MoveNext();
		}

		/// <summary>
		/// Checks two queries for equality
		/// </summary>
		/// <param name="obj">A DocumentResults object to compare with this object</param>
		/// <returns>True if the hashes match, indicating the queries Equal, false otherwise</returns>
		public override bool Equals(Object obj)
		{
			if (_wrappedDocumentResults == null)
				return base.Equals(obj);
			else
				return _wrappedDocumentResults.Equals(obj);
		}

		/// <summary>
		/// Gets the hashcode value of the object.
		/// </summary>
		/// <returns>The hashcode for this instance</returns>
		public override int GetHashCode()
		{
			if (_wrappedDocumentResults == null)
				return base.GetHashCode();
			else
				return _wrappedDocumentResults.GetHashCode();
		}

		/// <summary>
		/// Converts the calling object to a string representation
		/// </summary>
		/// <returns>A string representation of this instance of the DocumentResults Class</returns>
		public override string ToString()
		{
			if (_wrappedDocumentResults == null)
				return base.ToString();
			else
				return _wrappedDocumentResults.ToString();
		}

		#region IDisposable Members

		/// <summary>
		/// Releases object resources for performance improvement
		/// </summary>
		/// <param name="isDisposing">A flag indicating whether or not the function is being called from a Dispose call</param>
		/// <remarks>
		/// This releases the SQL reader resources as early as possible, increasing performance of the application.
		/// The object destructor will also ensure that the reader resources are released.
		/// </remarks>
		protected override void Dispose( bool isDisposing )
		{
			// The flag makes the wrapped results and session steps run only once. The base Dispose
			// is still called on every call.
			if ( !_isDisposed )
			{
				if ( isDisposing )
				{
					if (_wrappedDocumentResults != null)
					{
						_wrappedDocumentResults.Dispose(isDisposing);
					}

					// make sure the CheckDocuemntRetrieval call gets made
					if (_session != null)
					{
						// This call is made for what it does to the session's security state at
						// disposal. Its result is not used.
						_session.Security.IsDocumentQueryRequiredForRetrieval();
					}
				}

				_isDisposed = true;
			}
			base.Dispose( isDisposing );
		}

		#endregion

		/// <summary>
		/// Set only by Refresh. Once set, enumeration, Current, Equals, GetHashCode, ToString,
		/// DisplayItems and the flag setters all pass through to these inner results.
		/// </summary>
		DocumentResults _wrappedDocumentResults;
		protected DocumentResults WrappedResults { get { return _wrappedDocumentResults; } }
		ISortableDocumentQuery _documentQuery;
		/// <summary>
		/// document query used to create these results if created with DocumentQuery
		/// </summary>
		public ISortableDocumentQuery DocumentQuery { get { return _documentQuery; } set { _documentQuery = value; } }

		/// <summary>
		/// Holds the IDs already accepted. It is filled only while ForceDistinctResults is on, so
		/// turning the flag on partway through does not catch documents accepted before.
		/// </summary>
		HashSet<long> _foundIDs;
		HashSet<long> foundIDs
		{
			get
			{
				if (_foundIDs == null)
				{
					_foundIDs = new HashSet<long>();
				}

				return _foundIDs;
			}
		}
		/// <summary>
		/// Holds the IDs of accepted documents while the security settings require a query before
		/// retrieval. The same IDs are also given to the session.
		/// </summary>
		List<long> _queriedIDs;
		List<long> queriedIDs
		{
			get
			{
				if (_queriedIDs == null)
				{
					_queriedIDs = new List<long>();
				}

				return _queriedIDs;
			}
		}
		
		/// <summary>
		/// This function is used to determine which documents returned in a search are available to the given user
		/// </summary>
		/// <param name="document">The document to check</param>
		/// <returns>True if the the document can be returned, false otherwise</returns>
		protected override bool allowInsert(Document document)
		{
			// canReturnDocument looks in foundIDs before this adds the ID. So the first copy of a
			// document passes and every later copy with the same ID is rejected.
			if (canReturnDocument(document))
			{
				if (ForceDistinctResults)
				{
					foundIDs.Add(document.ID);
				}

				// Only documents that passed the checks are recorded as queried.
				if(_session.Security.IsDocumentQueryRequiredForRetrieval())
				{
					queriedIDs.Add(document.ID);
					_session.Security.AddDocumentToQueriedList(document.ID);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Check security and duplicates and decide if the document can be returned in the results
		/// </summary>
		/// <param name="document">The document to check</param>
		/// <returns>True if the the document can be returned, false otherwise</returns>
		private bool canReturnDocument(Document document)
		{
			DocumentType docType = null;
			long docTypeID = document.DocumentTypeID;

			// don't return the doc if it is a duplicate
			if (ForceDistinctResults && foundIDs.Contains(document.ID))
			{
				return false;
			}

			if (Secure)
			{
				// These documents return before the keyword check, so keyword security is never
				// applied to them.
				if ((document.Status == DocumentStatus.Abandoned) ||
					Session.Security.IsDocumentPrivilegeOverridden(document.ID, DocumentPrivilege.ValidateDocumentType))
				{
					// if doc is abandoned or type is overriden as valid, all users can see it
					return true;
				}
				// With Secure on, documentTypes is the session user's own list. Not finding the
				// type means the user may not see this document.
				docType = documentTypes.Find(docTypeID);
				if (docType == null)
				{
					// doc type not in session user's list, means not valid
					return false;
				}

				// The type is attached so the keyword check below can read it without another
				// lookup.
				document.DocumentType = docType;
			}

			if (!IgnoreSecurityKeywords)
			{
				bool runtimeCheck = false;
				// A forced check skips the per-type cache. The same flag is also passed on to the
				// keyword check itself.
				if (ForceRuntimeCheck)
				{
					runtimeCheck = true;
				}
				else
				{
					bool docTypeRuntimeCheck = false;
					// The answer is worked out at most once per document type for each results
					// object.
					if (!_mapDocTypeIDToRuntimeCheck.TryGetValue(docTypeID, out docTypeRuntimeCheck))
					{
						// docType is still null here when Secure is off, because the first lookup
						// was skipped.
						if (docType == null)
						{
							docType = documentTypes.Find(docTypeID);
							document.DocumentType = docType;
						}

						// When the type is not found, nothing is cached and runtimeCheck stays
						// false, so the document is returned.
						if (docType != null)
						{
							docTypeRuntimeCheck = SecurityManager.GetSecurityManager(_session).PerformRuntimeCheckForContainer(docType.KeywordTypes);
							_mapDocTypeIDToRuntimeCheck.Add(docTypeID, docTypeRuntimeCheck);
						}
					}
					runtimeCheck = docTypeRuntimeCheck;
				}

				if (runtimeCheck)
				{
					return SecurityManager.GetSecurityManager(_session).CheckRetrievalSecurityKeywordsOnDocument(document, ForceRuntimeCheck);
				}
			}

			return true;
		}

		#region Security Object Management

		DocumentTypeList _documentTypes;
		
		/// <summary>
		/// list of document types
		/// </summary>
		private DocumentTypeList documentTypes
		{
			get
			{
				if (_documentTypes == null)
				{
					// The list is chosen once, on first use. Changing Secure afterwards does not
					// switch between the user's list and the full datasource list.
					if (Secure)
					{
						_documentTypes = DocumentType.GetDocumentTypes(_session);
					}
					else
					{
						_documentTypes = DocumentType.GetDocumentTypes(_session.DataSourceName);
					}
				}
				return _documentTypes;
			}

		}

		/// <summary>
		/// Creates a new document query on a separate session for added security.
		/// </summary>
		/// <param name="session">The session to use to create the document query object</param>
		/// <returns>A new Document Query object</returns>
		protected DocumentQuery CopyDocumentQuery(Session session)
		{
			DocumentQuery dq;
			// Only a DocumentQuery can be copied. Any other query type gives null.
			if(_documentQuery is DocumentQuery)
			{
				dq = _documentQuery as DocumentQuery;
			}
			else
			{
				return null;
			}

			// Need to clone the object because the memebers in the object CAN be changed by the users
			// at or after advanced query time.
			return (DocumentQuery)dq.Clone();
		}

		#endregion

		#region Subset Management

		/// <summary>
		/// Move to a subset (group) of the result set. This function returns the results within the desired
		/// subset
		/// </summary>
		/// <param name="count">We do not know how many documents are in this result set, but we will not return documents beyond count.</param>
		/// <returns>A list of documents</returns>
		public DocumentList MoveNext(long count)
		{
			DocumentList docList = new DocumentList();

			// Stops at count or at the end of the results, whichever comes first. A count of zero
			// or less gives an empty list.
			for (int result = 0; result < count && MoveNext(); result++)
			{
				docList.Add(Current);
			}
			return docList;
		}

		/// <summary>
		/// Read to the end of the result set
		/// </summary>
		/// <returns>A list of all the documents in the result set.</returns>
		public DocumentList ReadToEnd()
		{
			// int.MaxValue serves as "no limit", so reading stops only at the end of the results.
			return MoveNext(int.MaxValue);
		}

		#endregion

		#region ICoreSessionState Members

		/// <summary>
		/// The session object (expected to be a Meldanix.Session object)
		/// </summary>
		public object SessionObject
		{
			get { return _session; }
			// A value that is not a Session sets the session to null.
			set { _session = value as Session; }
		}

		/// <summary>
		/// The session object
		/// </summary>
		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}

		#endregion

		#region IDocumentResults Members

		#region DisplayItems

		Meldanix.IQueryDisplayItemList Meldanix.IDocumentResults.DisplayItems
		{
			get { return this.DisplayItems; }
		}

		#endregion

		#region Sort

		/// <summary>
		/// Sorts results in an ascending or descending order. This results in a refresh of the DocumentResults.
		/// </summary>
		/// <param name="item">A user selected display column item that will be sorted on</param>
		/// <param name="order">Specifies ascending or descending sorting order</param>
		/// <remarks>This will only sort on database specific display items</remarks>
		public virtual void SortResults(QueryDisplayItem item, DisplayItemOrder order)
		{
			// Without a query this is a silent no-op. Existing sorts are cleared first, so only
			// the chosen column sorts.
			if (_documentQuery == null)
				return;
			_documentQuery.ClearSort();

			// Token types not listed here add no sort, so the query is rerun unsorted.
			switch (item.Type)
			{
				case DisplayItemTokenType.Keyword:
					_documentQuery.AddSortAttribute(item.TokenValue, order);
					break;
				case DisplayItemTokenType.KeywordType:
					_documentQuery.AddSortKeywordType(item.KeywordType, order);
					break;
				case DisplayItemTokenType.Invalid:
					throw new ArgumentException("DisplayItemTokenType is invalid.", "item");
			}

			// Refresh the results
			Refresh();
		}

		#endregion

		/// <summary>
		/// Re-executes the query specified when the results were created. This method clears any sorting specified
		/// on this result set and reruns the query.
		/// </summary>
		/// <remarks>
		/// This method takes no parameters and will ignore the value of the parameter that was passed into the original
		/// call to ExecuteQuery.
		/// </remarks>
		public virtual void Refresh()
		{
			if (_documentQuery == null)
				return;

			// The old inner results are disposed before they are replaced.
			if (_wrappedDocumentResults != null)
			{
				_wrappedDocumentResults.Dispose();
			}

			var query = _documentQuery as DocumentQuery;
			if(query != null)
			{
				// Rerunning the query must not add a second history entry.
				query.AddToHistory = false;
			}
			_wrappedDocumentResults = _documentQuery.Execute();
			// The new inner results get this object's flags, so their filtering matches what the
			// caller set on the outer results.
			_wrappedDocumentResults.Secure = Secure;
			_wrappedDocumentResults.IgnoreSecurityKeywords = IgnoreSecurityKeywords;
			_wrappedDocumentResults.ForceRuntimeCheck = ForceRuntimeCheck;
			_wrappedDocumentResults.ForceDistinctResults = ForceDistinctResults;
		}

		/// <summary>
		/// Re-executes the count query specified when the results were created.  This method reruns the query and returns the count.
		/// </summary>
		/// <returns>
		/// Returns the number of items that matched the query criteria..
		/// </returns>
		public virtual Int64 RefreshCount()
		{
			// Unlike Refresh, this throws instead of doing nothing when there is no DocumentQuery.
			var query = _documentQuery as DocumentQuery;
			if (query == null)
				throw new NotSupportedException("DocumentResults object must contain a DocumentQuery");

			return query.ExecuteCount();
		}

		/// <summary>
		/// Re-executes the query specified when the results were created using a custom results class
		/// specified by the type parameter. This method clears any sorting specified
		/// on this result set and reruns the query.
		/// </summary>
		/// <typeparam name="TcustomResults">Type pf custom results.</typeparam>
		/// <remarks>
		/// This method takes no parameters and will ignore the value of the parameter that was passed into the original
		/// call to ExecuteQuery.
		/// </remarks>
		public virtual void Refresh<TcustomResults>() where TcustomResults : DocumentResults, new()
		{
			if (_documentQuery == null)
				return;

			var query = _documentQuery as DocumentQuery;
			var compQuery = _documentQuery as CompoundDocumentQuery;
			// Only these two query types have the generic Execute. Any other query type is
			// rejected before the old results are disposed.
			if (query == null && compQuery == null)
				throw new NotSupportedException("DocumentResults object must contain a DocumentQuery or CompoundDocumentQuery");

			if (_wrappedDocumentResults != null)
			{
				_wrappedDocumentResults.Dispose();
			}

			if (query != null)
			{
				query.AddToHistory = false;
				_wrappedDocumentResults = (DocumentResults)query.Execute<TcustomResults>();
			}
			else
				_wrappedDocumentResults = (DocumentResults)compQuery.Execute<TcustomResults>();

			// The same flags as in Refresh are copied, so custom result classes filter the same
			// way.
			_wrappedDocumentResults.Secure = Secure;
			_wrappedDocumentResults.ForceRuntimeCheck = ForceRuntimeCheck;
			_wrappedDocumentResults.ForceDistinctResults = ForceDistinctResults;
			_wrappedDocumentResults.IgnoreSecurityKeywords = IgnoreSecurityKeywords;
		}

		/// <summary>
		/// Save the display item parameters in the Query's Results object
		/// </summary>
		/// <param name="session">The user queryable session</param>
		/// <param name="sequenceNum">Seqeunce number in the query's displayed col</param>
		/// <param name="width">New display col width</param>
		/// <param name="groupSequenceNum">New display col spanning</param>
		public void SaveDisplayColumns(Session session, long sequenceNum, long width, long groupSequenceNum)
		{
			if (_documentQuery == null)
				return;

			DocumentQuery dq = _documentQuery as DocumentQuery;
			// Columns are saved only for queries with a custom filter. Otherwise nothing happens.
			if (dq != null && dq.HasCustomFilter)
				dq.SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
		}

		#endregion

		#region IEnumerable<IDocument> Members

		/// <summary>
		/// Goes to the base enumerator, which drives the MoveNext and Current overrides above.
		/// </summary>
		IEnumerator<Meldanix.IDocument> IEnumerable<Meldanix.IDocument>.GetEnumerator()
		{
			return base.GetEnumerator();
		}

		#endregion
	}
}
