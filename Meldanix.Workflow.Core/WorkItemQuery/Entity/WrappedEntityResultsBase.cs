/*
 * Presents entity query results through the workflow results interfaces so they can be handled
 * like other work item results. The object acts as its own enumerator: MoveNext advances the
 * backing entity results and keeps the current routable entity item, which Current and the
 * explicit enumerator members return. The queue comes from an explicit assignment, from the query
 * when its strategy names exactly one queue, or else from the data reader. Assignment features are
 * off in this base: RetrieveAssignments is false, so the AutoFeed and AutoWork setters throw
 * unless a derived class reports true. Disposing releases the backing results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    internal class WrappedEntityResultsBase :
        IWorkItemResultsBase,
        IWorkItemContentResults,
        IWorkItemInternal,
        IWorkItemDisplay
    {
        private readonly IQueueProvider _queueProvider;

        /// <summary>
        /// Sets only the queue provider; the session, backing results and display lists stay unset,
        /// which suits a derived class that routes its work through another instance.
        /// </summary>
        public WrappedEntityResultsBase()
        {
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        public WrappedEntityResultsBase(
            ISession session,
            EntityResults backingResults,
            List<QueryDisplayItem> queryDisplayItems)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(backingResults, "backingResults");
            Guard.DoNotVerify(queryDisplayItems);

            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

            _session = session;
            _backingResults = backingResults;
            // When there are no display items, both lists are created empty, so later readers
            // never meet null.
            if (queryDisplayItems == null || !EnumerableUtils.HasItems(
                (IEnumerable<QueryDisplayItem>) queryDisplayItems))
            {
                _queryDisplayItems = new QueryDisplayItemList(
                    new List<QueryDisplayItem>());
                _documentDisplayItems = new DocumentDisplayItemList(
                    new List<DocumentDisplayItem>());
            }
            else
            {
                _queryDisplayItems = new QueryDisplayItemList(
                    queryDisplayItems);
                // The document list keeps only items flagged for display, while the query list
                // keeps every item; for example, five items with two hidden give five query items
                // and three document items.
                var docDisplayItemList = new List<DocumentDisplayItem>();
                foreach (var v in queryDisplayItems)
                {
                    if (v.Display)
                    {
                        docDisplayItemList.Add(new DocumentDisplayItem(v));
                    }
                }

                _documentDisplayItems = new DocumentDisplayItemList(
                    docDisplayItemList);
            }
        }

        #region IWorkItemResultsBase Members

        public virtual IQueue Queue
        {
            get
            {
                // An assigned queue wins; otherwise the queue is read from the data reader on each
                // get and is not stored.
                if (_queue != null)
                {
                    return _queue;
                }

                return
                    WorkItemResultsUtils.GetQueueFromDataReader(Session,
                        new DataReaderAdapter(DataReader));
            }

            set { _queue = value; }
        }

        public IWorkItemQueryImpl Query
        {
            get { return _query; }
            set
            {
                // Any query that is not an EntityWorkItemQuery is stored as null.
                _query = value as EntityWorkItemQuery;
                // A queue is resolved only when the strategy has exactly one queue ID and a
                // session is set; with none or several, Queue falls back to the data reader.
                if (_query != null
                    && _query.Strategy.QueueIds.Count() == 1
                    && Session != null)
                {
                    _queue = _queueProvider.GetQueue(
                        Session.DataSourceName,
                        _query.Strategy.QueueIds.First());
                }
            }
        }

        public DocumentResults LegacyResults
        {
            get { return null; }
        }

        public ISession Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public IDataReader DataReader
        {
            get { return _backingResults.DataReader; }
        }

        public virtual IWorkItem Current
        {
            get { return _currentItem; }
            // Items that are not RoutableEntityItem are stored as null.
            set { _currentItem = value as RoutableEntityItem; }
        }

        public virtual bool RetrieveAssignments
        {
            get { return false; }
        }

        public virtual bool AutoFeed
        {
            get { return false; }
            set
            {
                // The setter does nothing when a derived class reports RetrieveAssignments as true
                // and throws otherwise; the message includes Queue, so building it may read the
                // data reader.
                if (!RetrieveAssignments)
                {
                    throw new InvalidOperationException(string.Format(
                        "WrappedEntityItemResultsBase.Autofeed.set for Queue {0} must be overridden in a derived class",
                        Queue));
                }
            }
        }

        public virtual bool AutoWork
        {
            get { return false; }
            set
            {
                if (!RetrieveAssignments)
                {
                    throw new InvalidOperationException(string.Format(
                        "WrappedEntityItemResultsBase.AutoWork.set for Queue {0} must be overridden in a derived class",
                        Queue));
                }
            }
        }

        public virtual bool ReleaseAutoFeedLockOnDispose
        {
            get { return true; }
            set
            {
                // This setter throws in every case; only an override can accept a value.
                throw new InvalidOperationException(string.Format(
                    "WrappedEntityItemResultsBase.ReleaseAutoFeedLockOnDispose.set for Queue {0} must be overridden in a derived class",
                    Queue));
            }
        }

        #endregion

        #region IWorkItemContentResults Members

        public IWorkItem GetCurrent()
        {
            return Current;
        }

        public void SetCurrent(IWorkItem item)
        {
            Guard.DoNotVerify(item);
            Current = item as RoutableEntityItem;
        }

        public IQueue GetQueue()
        {
            return Queue;
        }

        public IWorkItemQueryImpl GetQuery()
        {
            return Query;
        }

        public bool RespectSecurityKeywords
        {
            // Security keywords are never applied to entity results, and the setter discards its
            // value.
            get { return false; }
            set { }
        }

        #endregion

        #region IWorkItemInternal Members

        public virtual IList<long> CurrentAssignmentIDList
        {
            // Plain entity results report no assignments.
            get { return WorkItemResultsUtils.NoAssignments; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Backing results are disposed only on the explicit path; the flag makes repeated calls do
        /// nothing.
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

        #endregion

        #region IEnumerable<IWorkItem> Members

        /// <summary>
        /// Enumerating through the interfaces returns this object, so foreach drives this class's
        /// MoveNext and Current; the public GetEnumerator below instead hands out the backing
        /// results' enumerator.
        /// </summary>
        IEnumerator<IWorkItem> IEnumerable<IWorkItem>.GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.
            GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerator<IWorkItem> Members

        IWorkItem IEnumerator<IWorkItem>.Current
        {
            get { return Current; }
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion


        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return _backingResults.GetEnumerator();
        }

        /// <summary>
        /// Advances through GetEnumerator, then takes the current entity from the backing results'
        /// enumerator; returns false at the end and also when the current item is null.
        /// </summary>
        public virtual bool MoveNext()
        {
            var moveNext = GetEnumerator().MoveNext();

            _currentItem = moveNext
                ? _backingResults.GetEnumerator().Current
                : null;

            return moveNext && _currentItem != null;
        }


        public virtual void Refresh()
        {
            // Re-runs the stored query and replaces the backing results that later MoveNext calls
            // read.
            _backingResults = _query.InternalExecute();
        }

        void System.Collections.IEnumerator.Reset()
        {
            throw new NotImplementedException();
        }

        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get
            {
                // Builds a new list on every get, wrapping each query display item.
                return new CoreObjectList<ICoreAbsQueryDisplayItem>(
                    _queryDisplayItems
                        .Select(o => new CoreAbsQueryDisplayItem(o)));
            }
        }

        /// <summary>
        /// Accepts display column settings but stores nothing; SortResults below likewise leaves
        /// the results unchanged.
        /// </summary>
        public void SaveDisplayColumns(
            ISession session,
            long sequenceNum,
            long width,
            long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
        }

        public void SortResults(
            ICoreAbsQueryDisplayItem item,
            DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
        }

        #region Fields

        private readonly QueryDisplayItemList _queryDisplayItems;
        private readonly DocumentDisplayItemList _documentDisplayItems;
        private bool _isDisposed;
        private IQueue _queue;
        private EntityWorkItemQuery _query;
        private EntityResults _backingResults;
        private ISession _session;
        private RoutableEntityItem _currentItem;

        #endregion
    }
}
