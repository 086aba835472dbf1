using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Providers;
using WorkItemResultsUtils = Meldanix.Workflow.Core.UnityLifeCycles.WorkItemResultsUtils;

#if !NET35
using ICoreObjectList = Meldanix.ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem>;
using ICoreAbsQueryDisplayItem = Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem;
using Guard = Meldanix.Common.Guard;
#endif

namespace Meldanix.Integrations.EISWorkflowMessaging.Workflow
{

	/// <summary>
	/// Base class for Document Type Work Query Results (IE, dtwqr, DocumentTypeWorkItemResults, etc)
	/// </summary>
	/// <remarks>
	/// This class provides most of the implementation details for the various Query Results, such as iterating
	/// and refreshing results.  The query results must expose a few items, such as the reader/adapter used to acquire the
	/// results and the DocumentDisplayItems indicating what columns to display.
	/// </remarks>
	public class WrappedMessageItemTypeResultsBase : IWorkItemContentResults, IWorkItemResultsBase
	{
		#region private fields

		private readonly IQueueProvider _queueProvider;
		private IQueue _queue;
		private IWorkItemQueryImpl _query;
		private IDataReader _backingResults;
		private ISession _session;
		private MessageItemWorkItem _currentBaseItem;
		private readonly ICoreObjectList _queryDisplayItems;
		private readonly IEnumerable<IWorkItemDisplayItem> _documentDisplayItems;
		private bool _isDisposed;

		#endregion

		#region Constructors

		public WrappedMessageItemTypeResultsBase()
		{
			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
		}

		public WrappedMessageItemTypeResultsBase( ISession session, IDataReader backingResults, List<QueryDisplayItem> queryDisplayItems = null )
		{
			Meldanix.Types.Guard.VerifyArgumentNotNull(session, nameof(session));
			Meldanix.Types.Guard.VerifyArgumentNotNull(backingResults, nameof(backingResults));
			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_session = session;
			_backingResults = backingResults;
			if (queryDisplayItems == null || !queryDisplayItems.HasItems())
			{
				_queryDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();
				_documentDisplayItems = Enumerable.Empty<IWorkItemDisplayItem>();
			}
			else
			{
				_queryDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>(queryDisplayItems.Select(o => new CoreAbsQueryDisplayItemImpl(o)));

				var displayItemList = new List<DocumentDisplayItem>();
				foreach (var displayItem in queryDisplayItems)
				{
					if (displayItem.Display)
					{
						displayItemList.Add(new DocumentDisplayItem(displayItem));
					}
				}

				_documentDisplayItems = new DocumentDisplayItemList(displayItemList);
			}
		}

		#endregion

		#region IWorkItemResultsBase implementation

		/// <summary>
		/// Gets or sets the WorkItemQuery Results.  If the query is over only one queue, the queue is also set.
		/// </summary>
		public virtual IQueue Queue
		{
			get { return _queue; }
			set { _queue = value; }
		}

		/// <summary>
		/// Gets or sets the work item query that created these results
		/// </summary>
		public IWorkItemQueryImpl Query
		{
			get { return _query; }
			set
			{
				_query = value;
				if (_query?.Strategy != null && _query.Strategy.QueueIds.Count() == 1 && Session != null)
				{
					Queue = _queueProvider.GetQueue(Session.DataSourceName, _query.Strategy.QueueIds.First());
				}
			}
		}

 		/// <summary>
 		/// The results in a legacy format
 		/// </summary>
 		public DocumentResults LegacyResults
 		{
 			get { return null; }
 		}
 
 		/// <summary>
		/// Gets or sets the session associated with these results
		/// </summary>
		public ISession Session
		{
			get { return _session; }
			set { _session = value; }
		}

		/// <summary>
		/// Gets the backing data reader
		/// </summary>
		public IDataReader DataReader
		{
			get { return _backingResults; }
		}

		#endregion

		#region IWorkItemResults implementation

		/// <summary>
		/// Returns the currently-loaded work item in the results.
		/// </summary>
		public virtual IWorkItem Current
		{
			get { return _currentBaseItem; }
			set { _currentBaseItem = value as MessageItemWorkItem; }
		}

		IWorkItem IEnumerator<IWorkItem>.Current => GetCurrent();

		object IEnumerator.Current => _currentBaseItem;

		/// <summary>
		/// Returns the currently-loaded work item in the results
		/// </summary>
		/// <remarks>Implements the Java method getCurrent()</remarks>
		public IWorkItem GetCurrent()
		{
			return Current;
		}

		/// <summary>
		/// Sets the currently-loaded document in the results
		/// </summary>
		/// <remarks>Implements the Java method setCurrent(MessageItemWorkItem item)</remarks>
		/// <param name="item"></param>
		public void SetCurrent( IWorkItem item )
		{
			Current = item as MessageItemWorkItem;
		}

		/// <summary>
		/// Returns the WQ results queue
		/// </summary>
		/// <returns></returns>
		/// <remarks>Implements the Java method getQueue()</remarks>
		public IQueue GetQueue()
		{
			return Queue;
		}

		/// <summary>
		/// Returns the WQ results query
		/// </summary>
		/// <returns></returns>
		/// <remarks>Implements the Java method getQuery()</remarks>
		public IWorkItemQueryImpl GetQuery()
		{
			return Query;
		}

		/// <summary>
		/// If true, the result will include AssignmentList on the work item
		/// otherwise not.
		/// </summary>
		public virtual bool RetrieveAssignments
		{
			get { return false; }
		}

		/// <summary>
		/// Sets whether or not to automatically trigger WorkItemAction.AutoFeed for
		/// each work item in the results when it is loaded.  
		/// </summary>
		/// <value>true if auto feed each work item, false if not</value>
		/// <remarks>This effects calls to MoveNext() and Refresh().</remarks>
		public virtual bool AutoFeed
		{
			get
			{
				return false;
			}
			set
			{    
			}
		}

		/// <summary>
		/// Sets whether or not to automatically trigger WorkItemAction.AutoWork for
		/// each work item in the results when it is loaded.  In addition to the 
		/// extra check to see if serial or parallel work is required for a new work 
		/// item request to be successful, work items will be skipped until the work 
		/// item is successfully requested.  If this fails after a reasonable number
		/// of retries, an exception will be thrown.
		/// </summary>
		/// <value>true if auto work each work item, false if not</value>
		/// <remarks>This effects calls to MoveNext() and Refresh().</remarks>
		public virtual bool AutoWork
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// True if auto-feed locks are released when the results object is disposed.
		/// The default value is on.
		/// </summary>
		public virtual bool ReleaseAutoFeedLockOnDispose
		{
			get
			{
				return true;
			}
			set
			{
			}
		}
		#endregion

		#region IEnumerable<MessageItemWorkItem> Members

		/// <summary>
		/// Returns this object as an enumerable
		/// </summary>
		public IEnumerator<IWorkItem> GetEnumerator()
		{
			while (MoveNext())
			{
				yield return _currentBaseItem;
			}
		}

		/// <summary>
		/// True if security keywords should be respected in the work query,
		/// otherwise not.
		/// </summary>
		public bool RespectSecurityKeywords
		{
			get { return false; }
			set { }
		}

 		/// <summary>
 		/// Retrieves the current list of assignment IDs for the currently loaded work item,
		/// if assignments have been loaded
 		/// </summary>
		public virtual IList<long> CurrentAssignmentIDList
		{
			get { return new List<long>(); }
		}

		#endregion

		#region IEnumerable<MessageItemWorkItem> Members

		System.Collections.Generic.IEnumerator<IWorkItem> System.Collections.Generic.IEnumerable<IWorkItem>.GetEnumerator()
		{
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}
		#endregion

		#region IEnumerator<MessageItemWorkItem> Members


		/// <summary>
		/// This must be implemented to advance the enumerator within the results and set 
		/// the Current work item.  This is a C# pattern for enumerating.
		/// </summary>
		public virtual bool MoveNext()
		{
			var result = _backingResults.Read();
			long queueId = 0;
			if (result)
			{
#region new code

				// unpack results and create a wrapped message item
				long id = Convert.ToInt64(_backingResults.GetValue(_backingResults.GetOrdinal("contentnum")));
				String name = Convert.ToString(_backingResults.GetValue(_backingResults.GetOrdinal("contname")));
				long type = Convert.ToInt64(_backingResults.GetValue(_backingResults.GetOrdinal("contitemtypenum")));
				_currentBaseItem = MessageItemWorkItem.RetrieveMessageItemWorkItemByProxy( Session, id, name, type );
				_currentBaseItem.DisplayItems = _documentDisplayItems;
				
				// ensure message item exists
				Guard.VerifyArgumentNotNull(_currentBaseItem, "Workflow EIS Container", "Cannot find workflow eis container with Id {0}.", new object[]{id});

				queueId = Convert.ToInt64(_backingResults.GetValue(_backingResults.GetOrdinal("statenum")));
				var queue = _queueProvider.GetQueue(_session.DataSourceName, Convert.ToInt64(queueId));
				if (queue != null)
				{
					WorkItemResultsUtils.PostLoad(_session, _currentBaseItem, new DataReaderAdapter(_backingResults), queue, RetrieveAssignments);
				}
#endregion
			}
			else
			{
				_currentBaseItem = null;
			}

			return result && _currentBaseItem != null;
		}

		/// <summary>
		/// Resets the enumerator.
		/// </summary>
		void IEnumerator.Reset()
		{
			throw new NotImplementedException();
		}

		#endregion

		#region IWorkItemQueryResultsImpl Members

		/// <summary>
		/// This method refreshes the result set. The internal pointer is set to before the first row of the results.
		/// </summary>
		public virtual void Refresh()
		{
			if (_query == null)
			{
				return;
			}

			_backingResults?.Dispose();
			IWorkItemResultsBase results = _query.Execute();
			_backingResults = ( results as MessageItemTypeWorkItemResults ).MessageItemResults.DataReader; 
		}
		#endregion

		#region IWorkItemQueryResultsBase

		/// <summary>
		/// Gets the query display items associated with these results.
		/// </summary>
		public ICoreObjectList DisplayItems
		{
			get
			{
				return _queryDisplayItems;
			}
		}

		/// <summary>
		/// Saves display columns
		/// </summary>
		/// <param name="session"></param>
		/// <param name="sequenceNum"></param>
		/// <param name="width"></param>
		/// <param name="groupSequenceNum"></param>
		public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
		{
		}

		public void SortResults( ICoreAbsQueryDisplayItem item, DisplayItemOrder order )
		{

		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Dispose of the results and release database connections
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Internal dispose to handle destruction within the garbage collector
		/// </summary>
		protected virtual void Dispose( bool isDisposing )
		{
			if (_isDisposed)
			{
				return;
			}

			if (isDisposing)
			{
				//dispose managed resources
				if (_backingResults != null)
				{
					_backingResults.Dispose();
				}
			}

			_isDisposed = true;
		}

		#endregion

		#region private classes

		/// <summary>
		/// Exposes a query display item through the core abstraction interface
		/// </summary>
		private class CoreAbsQueryDisplayItemImpl : ICoreAbsQueryDisplayItem
		{
			private readonly QueryDisplayItem _item;

			public CoreAbsQueryDisplayItemImpl( QueryDisplayItem item )
			{
				_item = item;
			}

			public object CoreObject
			{
				get { return _item; }
			}

			public KeywordDataType DataType
			{
				get { return _item.DataType; }
			}

			public string Heading
			{
				get { return _item.Heading; }
			}

			public long DisplayIndex
			{
				get { return _item.DisplayIndex; }
			}

			public IKeywordType KeywordType
			{
				get { return _item.KeywordType; }
			}

			public long DisplayItemTokenType
			{
				get { return (long)_item.Type; }
			}

			public DisplayItemAttribute TokenValue
			{
				get { return _item.TokenValue; }
			}
		}

		#endregion
	}
}
