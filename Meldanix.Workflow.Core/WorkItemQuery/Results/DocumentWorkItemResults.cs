using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.CoreAbstractions;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
	/// <summary>
	/// Documents wraps around the legacy DocumentResults object to avoid confusion when WorkItemResults is combined with Workflow terms for results
	/// </summary>
	public class DocumentWorkItemResults : IWorkItemResultsImpl, IWorkItemContentResults,
		IWorkItemInternal,
        IWorkItemLegacyResults,
		IWorkItemWorkflowResults
	{
		#region instance data

		private WrappedDocumentResultsBase _documentResults;
		private readonly Meldanix.Core.Session _session;
		private readonly CompiledDocumentWorkItemQueryCache _compiledOperation;
		private bool _isDisposed;
		#endregion

		#region constructor

		/// <summary>
		/// Constructs a new instance of Document Results
		/// </summary>
		/// <param name="session">The session (must not be null)</param>
		/// <param name="documentresults">The DocumentResults (must not be null)</param>
		public DocumentWorkItemResults(Meldanix.Core.Session session, WrappedDocumentResultsBase documentresults)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(documentresults, "documentresults");

			_session = session;
			_documentResults = documentresults;
		}

		/// <summary>
		/// Instances built with a query cache refresh by re-running the compiled operation instead
		/// of refreshing the wrapped results in place.
		/// </summary>
		internal DocumentWorkItemResults(Meldanix.Core.Session session, WrappedDocumentResultsBase documentresults,
			CompiledDocumentWorkItemQueryCache queryCache)
			: this(session, documentresults)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(queryCache, "queryCache");
			Guard.DoNotVerify(documentresults);
			_compiledOperation = queryCache;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the DocumentResults
		/// </summary>
		public WrappedDocumentResultsBase DocumentResults { get { return _documentResults; } }


		/// <summary>
		/// Gets the Session
		/// </summary>
		public Meldanix.Core.Session Session { get { return _session; } }

		#endregion

		#region IWorkItemResultsImpl Members

		/// <summary>
		/// gets or sets temporary work list
		/// </summary>
		public IQueue Queue
		{
			get { return DocumentResults.Queue; }
			set { DocumentResults.Queue = value; }
		}

        /// <summary>
        /// get or sets whether to use AutoFeed to fill the Queue
        /// </summary>
        public bool AutoFeed
        {
            get
            { return DocumentResults.AutoFeed; }
            set
            { DocumentResults.AutoFeed = value; }
        }

        /// <summary>
        /// get or sets whether to release the AutoFeed lock when the object is Disposed
        /// </summary>
        public bool ReleaseAutoFeedLockOnDispose
        {
            get
            { return DocumentResults.ReleaseAutoFeedLockOnDispose; }
            set
            { DocumentResults.ReleaseAutoFeedLockOnDispose = value; }
        }

		/// <summary>
		/// Indicates whether to use AutoWork to get a Document
		/// </summary>
		public bool AutoWork
		{
			get { return DocumentResults.AutoWork; }
			set { DocumentResults.AutoWork = value; }
		}

		/// <summary>
		/// Sets whether to respect security keywords
		/// (true) or ignore security keywords (false)
		/// </summary>
		public bool RespectSecurityKeywords
		{
			// Inverts the wrapped flag: setting true stores IgnoreSecurityKeywords = false.
			get { return !DocumentResults.IgnoreSecurityKeywords; }
			set { DocumentResults.IgnoreSecurityKeywords = !value; }
		}
		#endregion

		#region IWorkResults Members

		/// <summary>
		/// Gets the current item
		/// </summary>
		public IWorkItem Current
		{
#pragma warning disable 618
			get
			{
				// Enumeration goes through the DataObjectResultsBase<Document> view of the wrapped
				// results; the explicit cast fails if the wrapped object is not that type.
				return ((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).Current;
			}
#pragma warning restore 618
		}
		#endregion

		#region IWorkItemContentResults Members
        public bool RetrieveAssignments
        {
            get
            {
                return DocumentResults.RetrieveAssignments;
            }
        }
		public IList<long> CurrentAssignmentIDList
		{
			get
			{
				return DocumentResults.CurrentAssignmentIDList;
			}
		}
		#endregion

		#region IWorkItemDisplay Members

		/// <summary>
		/// list of displaytems (wrappers around display columns) for the metadata to show
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get 
			{
                // A null display list from the wrapped results yields an empty list rather than
                // null.
                if (DocumentResults.DisplayItems == null)
                {
                    return new CoreObjectList<ICoreAbsQueryDisplayItem>();
                }
                else
                {
                    // Each call builds new wrapper objects, so the same columns come back as
                    // different instances on each call.
                    return new CoreObjectList<ICoreAbsQueryDisplayItem>(DocumentResults.DisplayItems.Select(o => new 
					CoreAbsQueryDisplayItem(o)));
                }
			} 
		}
		#endregion

		#region IWorkItemLegacyResults Members

		/// <summary>
		/// Gets the LegacyResults
		/// </summary>
#pragma warning disable 618
        public DocumentResults LegacyResults
		{
			get { return DocumentResults; }
		}
#pragma warning restore 618

		/// <summary>
		/// Gets or sets the IWorkItemQueryImpl
		/// </summary>
		public IWorkItemQueryImpl Query
		{
			get { return DocumentResults.Query; }
			set { DocumentResults.Query = value; }
		}
		#endregion

		#region IWorkItemResults Members
		/// <summary>
		/// Gets an IEnumerator for the Results
		/// </summary>
		/// <returns>An IEnumerator for the Results</returns>
		public IEnumerator<IWorkItem> GetEnumerator()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).GetEnumerator();
		}

		/// <summary>
		/// Refreshes the results of the query
		/// </summary>
		public void Refresh()
		{
			// Without a cache, the same wrapped object is refreshed in place.
			if (_compiledOperation == null)
			{
				DocumentResults.Refresh();
			}
			else
			{
				// The queue is not copied: setting the query sets it again, and reading it here
				// without a query would take it from the current row.
				bool autoWork = _documentResults.AutoWork;
				IWorkItemQueryImpl query = _documentResults.Query;
				bool ignoreSecurityKeywords = _documentResults.IgnoreSecurityKeywords;
				((DataObjectResultsBase<Meldanix.Core.Document>)_documentResults).Dispose();
				// The old results are disposed first and then replaced with a new wrapped object.
				// Previously fetched DocumentResults references and enumerators no longer point at
				// the live results.
				_documentResults = _compiledOperation.Refresh(_session);
				_documentResults.AutoWork = autoWork;
				_documentResults.Query = query;
				_documentResults.IgnoreSecurityKeywords = ignoreSecurityKeywords;
			}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes of this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of this object (standard implementation)
		/// </summary>
		/// <param name="disposing">Indicates whether the object is disposing or finalizing</param>
		protected virtual void Dispose(bool disposing)
		{
			// Guards against disposing the wrapped results twice.
			if (!_isDisposed)
			{
				if (disposing)
				{
					// dispose managed resources
					((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).Dispose();
				}

				_isDisposed = true;
			}
		}
		#endregion

		#region IEnumerator Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).GetEnumerator();
		}

		object IEnumerator.Current
		{
			get { return ((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).Current; }
		}

		/// <summary>
		/// Moves to the next item in the dataset
		/// </summary>
		/// <returns>Whether there is a another document in the results list or not</returns>
		public bool MoveNext()
		{
			return ((DataObjectResultsBase<Meldanix.Core.Document>)DocumentResults).MoveNext();
		}

		void System.Collections.IEnumerator.Reset()
		{
			// The results are forward-only; restart by calling Refresh.
			throw new NotSupportedException();
		}
		#endregion

		/// <summary>
		/// calls the DocumentResults.SaveDisplayColumns with the given session, sequence number, width and group sequence number
		/// </summary>
		public void SaveDisplayColumns(ISession session, long sequenceNum, long width,
			long groupSequenceNum)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(sequenceNum);
			Guard.DoNotVerify(width);
			Guard.DoNotVerify(groupSequenceNum);
			DocumentResults.SaveDisplayColumns((Meldanix.Core.Session)session, sequenceNum, width, groupSequenceNum);
		}

		/// <summary>
        /// calls the DocumentResults.SortResults with the given item to sort on and the order to sort 
		/// </summary>
		public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
		{
            Guard.DoNotVerify(item);
			// The item must be a CoreAbsQueryDisplayItem wrapping a QueryDisplayItem, as produced
			// by DisplayItems; other implementations throw InvalidCastException.
			DocumentResults.SortResults((QueryDisplayItem)((CoreAbsQueryDisplayItem)item).CoreObject, order);
		}

	}

	/// <summary>
	/// Container around the Document Work Item Query
	/// </summary>
	internal class CompiledDocumentWorkItemQueryCache
	{
		/// <summary>
		/// The query is kept so each refresh reapplies its document query, security and distinct
		/// settings to the new results.
		/// </summary>
		private readonly DocumentWorkItemQueryBase _query;
		private readonly CompiledOperation _compiledOp;

		/// <summary>
		/// Creates a new DocumentWorkItemQueryCache
		/// </summary>
		/// <param name="query"></param>
		/// <param name="compiledOp"></param>
		public CompiledDocumentWorkItemQueryCache(DocumentWorkItemQueryBase query, CompiledOperation compiledOp)
		{
			Guard.VerifyArgumentNotNull(query, "query");
			Guard.VerifyArgumentNotNull(compiledOp, "compiledOp");
			_query = query;
			_compiledOp = compiledOp;
		}
		#region methods

		internal WrappedDocumentResultsBase Refresh(Meldanix.Core.Session session)
		{
			Guard.DoNotVerify(session);

			var dac = new GenericWFDataAccess(session);
			// Runs the precompiled operation again with the query's display items.
			var docResults = dac.GetWorkItemResults<WrappedDocumentResults>(_compiledOp, _query.DisplayItems);
			// The document query must implement ISortableDocumentQuery, or this cast throws.
			docResults.DocumentQuery = (ISortableDocumentQuery)_query.DocumentQuery;
			docResults.Secure = _query.EnforceUserGroupSecurity;
			docResults.ForceDistinctResults = _query.ForceDistinctResults;
			return docResults;
		}
		#endregion
	}
}
