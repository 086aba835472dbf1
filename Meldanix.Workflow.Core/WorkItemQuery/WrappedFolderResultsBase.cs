/*
 * Wraps folder query results so that each loaded folder carries its queue, and also its
 * assignments when a derived class makes RetrieveAssignments true. The queue comes from _queue
 * when one is set, either through the Queue setter or by the Query setter for a single-queue
 * strategy. Otherwise it is read from the current data reader row. postLoad reads Queue for every
 * folder, so a result set that spans several queues gives each folder the queue from its own row.
 * The auto-feed and auto-work setters throw unless a derived class retrieves assignments. The
 * display members convert between abstraction items and core display items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    /// <summary>
    /// Folder version of the document wrapper. Folders carry no security keywords.
    /// </summary>
    public class WrappedFolderResultsBase : FolderResults, IWorkItemContentResults
    {
        /// <summary>
        /// Used only by the Query setter to look up the single queue of a strategy.
        /// </summary>
        private readonly IQueueProvider _queueProvider;
        public WrappedFolderResultsBase(): base()
        {
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        #region IWorkItemResultsOverride Members
        
        /// <summary>
        /// The setter updates the wrapped results first and then this instance.
        /// </summary>
        public virtual IQueue Queue
        { 
            get
            {
                // Falls back to the queue in the current data reader row when none was set.
                return (_queue is object) ? _queue : WorkItemResultsUtils.GetQueueFromDataReader(Session, new DataReaderAdapter(DataReader)); 
            }
            set
            {
                // The queue is forwarded only when WrappedResults is also a
                // WrappedFolderResultsBase. Wrapped results of any other type keep their own
                // queue.
                if (WrappedResults is WrappedFolderResultsBase wrappedResults)
                    wrappedResults.Queue = value;
                _queue = value;
            }
        }

        public Core.WorkItemQuery.Query.IWorkItemQueryImpl Query
        {
            get
            {
                return _query;
            }
            set
            {
                // The query is stored even when no queue is resolved. An earlier _queue is not
                // cleared when the new query is null or covers several queues.
                _query = value;
                // Unlike the document version, this assigns the field directly, so wrapped results
                // are not updated. It also reads Strategy without a null check.
                if (_query is object && _query.Strategy.QueueIds.Count() == 1 && Session is object)
                {
                    // Example: QueueIds {42} calls GetQueue(DataSourceName, 42), while QueueIds
                    // {42, 43} leaves _queue unchanged.
                    _queue = _queueProvider.GetQueue(Session.DataSourceName, _query.Strategy.QueueIds.First());
                }
            }
            
        }

        public IWorkItem GetCurrent()
        {
            return ((DataObjectResultsBase<Meldanix.Core.Folder>)this).Current;
        }

        public void SetCurrent(IWorkItem item)
        {
            Guard.DoNotVerify(item);
            Current = item as Meldanix.Core.Folder;
        }

        public IQueue GetQueue()
        {
            return Queue;
        }

        public Core.WorkItemQuery.Query.IWorkItemQueryImpl GetQuery()
        {
            return Query;
        }

        #endregion

        #region IWorkItemAutofeedResultsOverride Members

        /// <summary>
        /// False by default, so postLoad skips assignments and the AutoFeed and AutoWork setters
        /// throw.
        /// </summary>
        public virtual bool RetrieveAssignments { get { return false; } }

        public virtual bool AutoFeed
        {
            get { return false; }
            // If a derived class makes RetrieveAssignments true without overriding this property,
            // the setter does nothing and the getter still returns false.
            set
            {
                if (!RetrieveAssignments)
                    throw new InvalidOperationException(string.Format("WrappedFolderResultsBase.Autofeed.set for Queue {0} must be overridden in a derived class", this.Queue));
            }
        }

        public virtual bool AutoWork
        {
            get { return false; }
            set
            {
                if (!RetrieveAssignments)
                    throw new InvalidOperationException(string.Format("WrappedFolderResultsBase.AutoWork.set for Queue {0} must be overridden in a derived class", this.Queue));
            }
        }

        public virtual bool ReleaseAutoFeedLockOnDispose
        {
            get { return true; }
            // Throws whatever RetrieveAssignments returns, while the getter reports true.
            set { throw new InvalidOperationException(string.Format("WrappedDocumentResultsBase.ReleaseAutoFeedLockOnDispose.set for Queue {0} must be overridden in a derived class", this.Queue)); }
        }

        #endregion

        #region IWorkItemDisplayOverride Members

        /// <summary>
        /// Builds a new list of wrapper items each time it is read.
        /// </summary>
        ICoreObjectList<ICoreAbsQueryDisplayItem> IWorkItemDisplay.DisplayItems
        {
            get { return new CoreObjectList<ICoreAbsQueryDisplayItem>(DisplayItems.Select(o => new Core.CoreAbstractions.Meldanix.Core.CoreAbsQueryDisplayItem(o))); }
        }

        void IWorkItemDisplay.SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(seqNumber);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNumber);
            // Saves against this results' own Session rather than the session argument.
            SaveDisplayColumns(Session, seqNumber, width, groupSequenceNumber);
        }

        /// <summary>
        /// The cast requires the item to be a CoreAbsQueryDisplayItem. Any other implementation
        /// throws InvalidCastException.
        /// </summary>
        void IWorkItemDisplay.SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            SortResults((QueryDisplayItem)((Core.CoreAbstractions.Meldanix.Core.CoreAbsQueryDisplayItem)item).CoreObject, order);
        }
        #endregion

        #region IWorkItemLegacyResults Members

        public bool RespectSecurityKeywords
        {
            get { return false; }
            // Folders always report false, and any attempt to set this throws.
            set { throw new InvalidOperationException("RespectSecurityKeywords.set invalid for folders"); }
        }

        #endregion

        #region ICurrentUserWorkItemAssignments Members

        /// <summary>
        /// The base class reports no assignment ids, and derived classes can override this.
        /// </summary>
        public virtual System.Collections.Generic.IList<long> CurrentAssignmentIDList
        {
            get
            {
                return WorkItemResultsUtils.NoAssignments;
            }
        }
        
        #endregion

        #region IWorkItemResultsOverrideInternal Members

        protected override bool postLoad(Folder folder)
        {
            Guard.DoNotVerify(folder);
            // Stamps each loaded folder with its queue, and with assignments only when
            // RetrieveAssignments is true.
            WorkItemResultsUtils.PostLoad(Session, folder, new DataReaderAdapter(DataReader), this.Queue, RetrieveAssignments);
            return true;
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Stays null until Queue is set or a single-queue Query resolves it. While it is null, the
        /// Queue getter reads the queue from the data reader.
        /// </summary>
        IQueue _queue;
        Core.WorkItemQuery.Query.IWorkItemQueryImpl _query;
        #endregion
    }

}
