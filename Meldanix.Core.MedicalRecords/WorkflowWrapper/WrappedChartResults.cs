/*
 * Turns the rows of an open data reader into chart work items one at a time. Each MoveNext reads a
 * row, builds a ChartWorkItem from its contentnum column and looks up the queue for its statenum
 * column; when a queue exists, the workflow post-load step fills the item from the row. The reader
 * belongs to this object: Dispose closes it, and Refresh replaces it with the reader from a new
 * run of the query. Queue comes from the query's single queue when there is one, otherwise from
 * the current row.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Providers;
using Meldanix.Common.Core;
using Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    public class WrappedChartResults : WrappedChartResultsBase
    {
        /// <summary>
        /// Adds nothing to the base class; ChartWorkItemQuery.Execute creates results of this type.
        /// </summary>
        public WrappedChartResults(Meldanix.ISession session, IDataReader results, List<QueryDisplayItem> querydisplayitems) : base(session, results, querydisplayitems)
        {
        }
    }

    public class WrappedChartResultsBase : Meldanix.Workflow.WorkItemQuery.Results.IWorkItemResultsBase
    {
        /// <summary>
        /// Set by MoveNext: a new item after each row read, and null once the reader is exhausted.
        /// </summary>
        private IWorkItem _currentBaseItem;

        private IQueueProvider _queueProvider;
        private Meldanix.ISession _session;
        private IDataReader _backingResults;
        private CoreObjectList<ICoreAbsQueryDisplayItem> _queryDisplayItems;
        private Meldanix.Core.DocumentDisplayItemList _documentDisplayItems;
        private IWorkItemQueryImpl _query;
        private IQueue _queue;
        private bool _isDisposed;

        public WrappedChartResultsBase(Meldanix.ISession session, IDataReader backingResults, List<QueryDisplayItem> queryDisplayItems)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(backingResults, nameof(backingResults));

            // Resolved once here and used for every row's queue lookup in MoveNext and for the
            // single-queue lookup in the Query setter.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            _session = session;
            _backingResults = backingResults;
            // With no display items both lists start empty. Otherwise every item is wrapped for
            // the workflow list, while the document list keeps only items with Display set; three
            // items, two of them displayed, give 3 and 2 entries.
            if (queryDisplayItems == null || !queryDisplayItems.HasItems())
            {
                _queryDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();
                _documentDisplayItems = new Meldanix.Core.DocumentDisplayItemList(new List<Core.DocumentDisplayItem>());
            }
            else
            {
                _queryDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>(queryDisplayItems.Select(o => new Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core.CoreAbsQueryDisplayItem(o)));

                List<Core.DocumentDisplayItem> displayItems = new List<Core.DocumentDisplayItem>();

                foreach (QueryDisplayItem item in queryDisplayItems)
                {
                    if (item.Display)
                    {
                        displayItems.Add(new Core.DocumentDisplayItem(item));
                    }
                }

                _documentDisplayItems = new Meldanix.Core.DocumentDisplayItemList(displayItems);
            }
        }

        #region IWorkItemResults Members

        public IWorkItem Current
        {
            get { return _currentBaseItem; }
            // Anything that is not an IChartWorkItem is stored as null.
            set { _currentBaseItem = value as IChartWorkItem; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _isDisposed makes this run once, so the reader is disposed a single time; a false
        /// argument only marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    if (_backingResults != null)
                    {
                        _backingResults.Dispose();
                    }
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Lazy iterator over the shared reader: each yield is the item MoveNext has just built,
        /// and nothing is yielded once the reader is at its end.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {              
            while (MoveNext())
            {
                yield return _currentBaseItem;
            }
        }

        public bool MoveNext()
        {
            bool moveNext = _backingResults.Read();
            if (moveNext)
            {
                // The reader must supply contentnum and statenum columns. GetOrdinal throws for a
                // missing column, and Convert.ToInt64 throws InvalidCastException on a DBNull
                // value.
                long contentnum = Convert.ToInt64(_backingResults.GetValue(_backingResults.GetOrdinal("contentnum")));
                _currentBaseItem = new ChartWorkItem(contentnum);

                long stateNum = Convert.ToInt64(_backingResults.GetValue(_backingResults.GetOrdinal("statenum")));

                // If the state has no queue, the item holds only its chart number. Otherwise
                // PostLoad reads further values from the same row, without assignments.
                IQueue queue = _queueProvider.GetQueue(_session.DataSourceName, Convert.ToInt64(stateNum));
                if (queue != null)
                {
                    WorkItemResultsUtils.PostLoad(_session, _currentBaseItem, new DataReaderAdapter(_backingResults), queue, addAssignments: false);
                }
            }
            else
            {
                _currentBaseItem = null;
            }
            // Current is set to a new item after every successful Read, so this equals the Read
            // result.
            return moveNext && _currentBaseItem != null;
        }

        public void Reset()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Returns this object itself, so non-generic enumeration shares its position in the
            // reader with MoveNext.
            return (IEnumerator)this;
        }

        #region IWorkItemResults

        /// <summary>
        /// Without a query there is nothing to re-run, and the old reader stays in place.
        /// </summary>
        public void Refresh()
        {
            if (_query == null)
            {
                return;
            }

            //dispose of the old data reader
            if (_backingResults != null)
            {
                _backingResults.Dispose();
            }

            // The cast needs Execute to return ChartWorkItemResults, as ChartWorkItemQuery does;
            // any other type gives a NullReferenceException. Only the new reader is kept, and
            // Current keeps the last item until the next MoveNext.
            IWorkItemResultsImpl results = _query.Execute();
            _backingResults = (results as ChartWorkItemResults).ChartResults.DataReader;
        }

        public void SaveDisplayColumns(Meldanix.ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            throw new NotImplementedException();
        }

        public void SortResults(Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem item, Meldanix.DisplayItemOrder order)
        {
            throw new NotImplementedException();
        }




        #endregion

        #region IWorkItemResultsBase Members

        public bool RespectSecurityKeywords
        {
            get
            {
                return true;
            }
            set
            {
                // Don't do anything
            }
        }

        public Meldanix.ISession Session
        {
            get { return _session; }
        }


        #endregion

        #region IWorkItemContentResults

        public IDataReader DataReader
        {
            get { return _backingResults; }
        }

        public virtual IQueue Queue 
        {
            get
            {
                DataReaderAdapter adapter = new DataReaderAdapter(this.DataReader);
                // A queue that has been set takes precedence; otherwise the queue is read from the
                // reader's current row, through a new adapter on each get.
                return _queue != null ? _queue : WorkItemResultsUtils.GetQueueFromDataReader(this.Session, adapter);
            }
            set
            {
                _queue = value;
            }
        }

        #endregion

        #region IWorkItemInternal 

        public IWorkItemQueryImpl Query
        {
            get { return _query; }
            set 
            { 
                _query = value;

                // get additional info from the query
                if (_query != null && _query.Strategy != null && _query.Strategy.QueueIds.Count() == 1 && this.Session != null)
                {
                    // Runs only when the strategy names exactly one queue. For example, QueueIds
                    // {17} sets Queue to queue 17 of the session's data source, while zero ids or
                    // two ids leave Queue as it was.
                    this.Queue = _queueProvider.GetQueue(this.Session.DataSourceName, _query.Strategy.QueueIds.First());
                }
            }
        }

        #endregion

        #region IWorkItemDisplay

        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            // Holds every query display item passed to the constructor, whether it is displayed or
            // not.
            get { return _queryDisplayItems; }
        }

        #endregion

        object IEnumerator.Current
        {
            get { return _currentBaseItem; }
        }

        #endregion
    }
}
