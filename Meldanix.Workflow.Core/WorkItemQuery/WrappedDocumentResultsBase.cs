/*
 * Adapts legacy document results to the work item result interfaces. It wraps display items,
 * exposes the current document as a work item, and forwards security keyword handling to the
 * wrapped results when there are any. The queue for a result set is assigned directly, resolved
 * from a single-queue query when Query is set, or read from the current data reader row. That
 * queue is passed to the shared post-load step for each loaded document. Auto-feed and assignment
 * features are off here and must come from derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    public class WrappedDocumentResultsBase: DocumentResults, IWorkItemContentResults, IWorkItemLegacyResults
    {
        private readonly IQueueProvider _queueProvider;
        public WrappedDocumentResultsBase() : base()
        {
            // The queue provider is resolved once per instance and is used only when Query is set.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        #region IWorkItemDisplayOverride Members

        ICoreObjectList<ICoreAbsQueryDisplayItem> IWorkItemDisplay.DisplayItems
        {
            // Each read builds a new list, wrapping every underlying display item in a fresh
            // adapter.
            get { return new CoreObjectList<ICoreAbsQueryDisplayItem>(DisplayItems.Select(o => new Core.CoreAbstractions.Meldanix.Core.CoreAbsQueryDisplayItem(o))); }
        }

        #endregion

        #region IWorkItemResultsOverride Members

        public virtual IQueue Queue
        {
            get
            {
                // An unassigned queue is not cached, so every read resolves it again from the data
                // reader's current row.
                return (_queue is object) ? _queue : WorkItemResultsUtils.GetQueueFromDataReader(Session, new DataReaderAdapter(DataReader));
            }
            set
            {
                // Setting also updates wrapped results of this same type, keeping both in
                // agreement; wrapped results of another type are left alone.
                if (WrappedResults is WrappedDocumentResultsBase wrappedResults)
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
                _query = value;
                // Only a strategy with exactly one queue ID fixes the queue up front. For IDs {5,
                // 7, 9}, Queue stays unassigned and falls back to the data reader. A null query or
                // strategy, or no session, leaves Queue untouched.
                if (_query is object && _query.Strategy is object && _query.Strategy.QueueIds.Count() == 1 && Session is object)
                {
                    this.Queue = _queueProvider.GetQueue(Session.DataSourceName, _query.Strategy.QueueIds.First());
                }
            }
        }

        public IWorkItem GetCurrent()
        {
            return ((DataObjectResultsBase<Document>)this).Current;
        }

        public void SetCurrent(IWorkItem item)
        {
            Guard.DoNotVerify(item);
            // An item that is not a Document sets Current to null.
            Current = item as Document;
        }

        public IQueue GetQueue()
        {
            return Queue;
        }

        public Core.WorkItemQuery.Query.IWorkItemQueryImpl GetQuery()
        {
            return Query;
        }

        public DocumentResults LegacyResults
        {
            get
            {
                // Without wrapped results, this instance serves as its own legacy results.
                return WrappedResults ?? this;
            }
        }

        #endregion

        #region IWorkItemAutofeedResultsOverride Members

        public virtual bool RetrieveAssignments { get { return false; } }

        public virtual bool AutoFeed
        {
            get { return false; }
            set
            {
                // The set is allowed only when a derived class returns true from
                // RetrieveAssignments; otherwise it throws InvalidOperationException. The base
                // getter reports false either way.
                if (!RetrieveAssignments)
                    throw new InvalidOperationException(string.Format("WrappedDocumentResultsBase.Autofeed.set for Queue {0} must be overridden in a derived class", this.Queue));
            }
        }

        public virtual bool AutoWork
        {
            get { return false; }
            set
            {
                if (!RetrieveAssignments)
                    throw new InvalidOperationException(string.Format("WrappedDocumentResultsBase.AutoWork.set for Queue {0} must be overridden in a derived class", this.Queue));
            }
        }

        public virtual bool ReleaseAutoFeedLockOnDispose
        {
            get { return true; }
            // The base class rejects every set, so a derived class must override this property to
            // change it.
            set { throw new InvalidOperationException(string.Format("WrappedDocumentResultsBase.ReleaseAutoFeedLockOnDispose.set for Queue {0} must be overridden in a derived class", this.Queue)); }
        }

        #endregion

        #region IWorkItemLegacyResults Members

        public bool RespectSecurityKeywords
        {
            // Forwarded to the wrapped results as the inverse of IgnoreSecurityKeywords. Without
            // WrappedResults, this instance is used.
            get { return !LegacyResults.IgnoreSecurityKeywords; }
            set { LegacyResults.IgnoreSecurityKeywords = !value; }
        }

        #endregion

        #region ICurrentUserWorkItemAssignments Members

        public virtual System.Collections.Generic.IList<long> CurrentAssignmentIDList
        {
            get
            {
                // The base class reports no assignments; derived classes that retrieve assignments
                // override this.
                return WorkItemResultsUtils.NoAssignments;
            }
        }

        #endregion

        #region IWorkItemDisplayOverride Members

        void IWorkItemDisplay.SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
            SaveDisplayColumns((Meldanix.Core.Session)session, sequenceNum, width, groupSequenceNum);
        }
        void IWorkItemDisplay.SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            // Expects an item produced by DisplayItems, whose wrapped core object is a
            // QueryDisplayItem; any other implementation fails the cast.
            SortResults((QueryDisplayItem)((Core.CoreAbstractions.Meldanix.Core.CoreAbsQueryDisplayItem)item).CoreObject, order);
        }

        #endregion

        #region IWorkItemResultsOverrideInternal Members

        protected override bool postLoad(Document document)
        {
            Guard.DoNotVerify(document);
            // Passes the queue, as Queue resolves it at this point, along with
            // RetrieveAssignments, to the shared post-load step.
            WorkItemResultsUtils.PostLoad(Session, document, new DataReaderAdapter(DataReader), this.Queue, RetrieveAssignments);
            return true;
        }
        #endregion

        #region Data Members

        private IQueue _queue;
        private Core.WorkItemQuery.Query.IWorkItemQueryImpl _query;
        #endregion
    }
}
