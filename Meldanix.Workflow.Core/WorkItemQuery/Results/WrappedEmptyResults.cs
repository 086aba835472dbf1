/*
 * Stands in as a result set that holds nothing. MoveNext always returns false, Current is null,
 * and GetEnumerator returns the object itself, so any loop over it ends at once. Every flag reads
 * false and its setter discards the value. Queue and Query are null, and Refresh,
 * SaveDisplayColumns, SortResults and Reset do nothing. DisplayItems and LegacyResults return
 * shared static objects instead of null.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Shared;
using Meldanix;
using Meldanix.Workflow;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    public class WrappedEmptyResults : IWorkItemResultsImpl
    {
        #region Variables

        /// <summary>
        /// Built once and returned by every instance, so callers always get this same list object
        /// rather than null.
        /// </summary>
        private static readonly ICoreObjectList<ICoreAbsQueryDisplayItem> _emptyDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();
        private static readonly DocumentResults _emptyDocumentResults = new DocumentResults();
        private bool _isDisposed;

        #endregion

        #region Constructor(s)

        public WrappedEmptyResults() {}

        #endregion

        #region IWorkItemResultsImpl
        public Boolean AutoFeed
        {
            get { return false; }
            // The empty setter means setting the flag never fails and never changes what the
            // getter returns.
            set { }
        }

        public bool ReleaseAutoFeedLockOnDispose
        {
            get { return false; }
            set {}
        }

        public Boolean RespectSecurityKeywords
        {
            get { return false; }
            set { }
        }

        public Boolean RetrieveAssignments
        {
            get { return false; }
        }

        public IList<long> CurrentAssignmentIDList
        {
            get { return WorkItemResultsUtils.NoAssignments; }
        }

        public Boolean AutoWork
        {
            get { return false; }
            set { }
        }

        public IQueue Queue
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get { return _emptyDisplayItems; }
        }

        public DocumentResults LegacyResults
        {
            get { return _emptyDocumentResults; }
        }

        public Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl Query
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public void Refresh() { }

        public void SaveDisplayColumns(ISession session, Int64 sequenceNum, Int64 width, Int64 groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
        }

        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Repeat calls are harmless, since Dispose(bool) only sets a flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IEnumerable<IWorkItem>

        /// <summary>
        /// Returning itself is enough here, because the object has no position that a second loop
        /// could disturb.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerator<IWorkItem>

        public IWorkItem Current { get { return null; } }

        #endregion

        #region Implementation of IEnumerator

        object System.Collections.IEnumerator.Current { get { return null; } }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }

        #endregion

    }
}
