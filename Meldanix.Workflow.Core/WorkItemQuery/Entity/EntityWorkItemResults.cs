/*
 * Presents entity work-item results through the workflow results interface by handing each call to
 * a WrappedEntityResultsBase. Enumeration, state flags, assignments, sorting and column saving all
 * reach the wrapper unchanged. This class adds only null checks at construction and a one-time
 * disposal guard. Both GetEnumerator forms return the wrapper's enumerator, while MoveNext and
 * Current on this object also call the wrapper directly. Reset and LegacyResults throw
 * NotSupportedException.
 */
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    /// <summary>
    /// Thin adapter that forwards every member to the wrapped results and owns their disposal.
    /// </summary>
    internal class EntityWorkItemResults : Meldanix.Workflow.Core.WorkItemQuery.Results.IWorkItemResultsImpl
    {
        readonly Meldanix.ISession _session;
        /// <summary>
        /// The single target of every forwarding member; it is set once in the constructor and
        /// released by Dispose(true).
        /// </summary>
        readonly WrappedEntityResultsBase _entityResults;

        /// <summary>
        /// Becomes true after the first Dispose call, whether or not disposing was true, so later
        /// calls skip all work.
        /// </summary>
        bool _isDisposed = false;

        /// <summary>
        /// Both arguments are null-checked here, so every member below can use EntityResults
        /// without checking it again.
        /// </summary>
        internal EntityWorkItemResults(Meldanix.ISession session, WrappedEntityResultsBase entityResults)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(entityResults, nameof(entityResults));
            _session = session;
            _entityResults = entityResults;
        }

        public Meldanix.ISession Session
        {
            get { return _session; }
        }

        public WrappedEntityResultsBase EntityResults
        {
            get { return _entityResults; }
        }

        /// <summary>
        /// Setters write straight to the wrapper and this class keeps no copy, so a read returns
        /// whatever the wrapper currently holds.
        /// </summary>
        public IQueue Queue
        {
            get { return EntityResults.Queue; }
            set { EntityResults.Queue = value; }
        }

        public bool AutoFeed
        {
            get { return EntityResults.AutoFeed; }
            set { EntityResults.AutoFeed = value; }
        }

        public bool ReleaseAutoFeedLockOnDispose
        {
            get { return EntityResults.ReleaseAutoFeedLockOnDispose; }
            set { EntityResults.ReleaseAutoFeedLockOnDispose = value; }
        }

        public bool AutoWork
        {
            get { return EntityResults.AutoWork; }
            set { EntityResults.AutoWork = value; }
        }

        public bool RespectSecurityKeywords
        {
            get { return EntityResults.RespectSecurityKeywords; }
            set { EntityResults.RespectSecurityKeywords = value; }
        }

        public IWorkItem Current
        {
            get { return EntityResults.Current; }
        }

        public bool RetrieveAssignments
        {
            get { return EntityResults.RetrieveAssignments; }
        }

        /// <summary>
        /// The query sets this on the wrapper when it builds the results, so reading it returns
        /// that query unless a caller replaces it.
        /// </summary>
        public Meldanix.Workflow.Core.WorkItemQuery.Query.IWorkItemQueryImpl Query
        {
            get { return EntityResults.Query; }
            set { EntityResults.Query = value; }
        }

        public IList<long> CurrentAssignmentIDList
        {
            get { return EntityResults.CurrentAssignmentIDList; }
        }

        public Meldanix.ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> DisplayItems
        {
            get { return EntityResults.DisplayItems; }
        }

        public DocumentResults LegacyResults
        {
            // Entity results have no document form, so this always throws.
            get { throw new NotSupportedException("LegacyResults only valid for Documents"); }
        }

        /// <summary>
        /// Returns the wrapper's enumerator rather than this object, so enumeration state lives in
        /// the wrapper.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return EntityResults.GetEnumerator();
        }

        public void Refresh()
        {
            EntityResults.Refresh();
        }

        /// <summary>
        /// Calls the virtual overload with true so a derived class can add its own cleanup, then
        /// asks the runtime to skip finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Disposing here releases the wrapper, which may release an auto-feed lock;
                    // the flag makes repeated calls do nothing.
                    EntityResults.Dispose();
                }

                _isDisposed = true;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return EntityResults.GetEnumerator();
        }

        object IEnumerator.Current
        {
            get { return EntityResults.Current; }
        }

        /// <summary>
        /// Advances the wrapper directly, which lets callers use this object as an enumerator
        /// without calling GetEnumerator.
        /// </summary>
        public bool MoveNext()
        {
            return EntityResults.MoveNext();
        }

        void IEnumerator.Reset()
        {
            // The results read forward from a data reader and cannot restart.
            throw new NotSupportedException();
        }

        /// <summary>
        /// All four arguments, including the session, pass unchanged to the wrapper rather than
        /// using this object's Session.
        /// </summary>
        public void SaveDisplayColumns(Meldanix.ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
            EntityResults.SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
        }

        /// <summary>
        /// Sorting is done by the wrapper on the results it already holds; item and order are
        /// passed through unchanged.
        /// </summary>
        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            EntityResults.SortResults(item, order);
        }
    }
}
