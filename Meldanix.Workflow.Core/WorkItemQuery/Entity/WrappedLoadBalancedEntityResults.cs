/*
 * Adds assignment retrieval to load-balanced entity results by delegating to an inner wrapper
 * whose RetrieveAssignments is true. MoveNext goes through
 * WorkItemResultsUtils.MoveNextWithAssignments, which receives the inner wrapper's MoveNext and
 * GetCurrent along with this object's accessors. The assignment IDs it returns become
 * CurrentAssignmentIDList. Queue and RetrieveAssignments are read from the inner wrapper.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity
{
    internal class WrappedLoadBalancedEntityResults : WrappedEntityResultsBase
    {
        public WrappedLoadBalancedEntityResults(ISession session, EntityResults backingresults, List<QueryDisplayItem> querydisplayitems)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(backingresults);
            Guard.DoNotVerify(querydisplayitems);
            _innerResults = new InnerResults(session, backingresults, querydisplayitems);
            // Copies the inner wrapper's session, so the accessors passed to
            // MoveNextWithAssignments and the inherited Query setter have a session to use.
            Session = _innerResults.Session;
        }

        #region Destructor
        ~WrappedLoadBalancedEntityResults()
        {
            Dispose(false);
        }
        #endregion

        public override IQueue Queue
        {
            get { return _innerResults.Queue; }
            set { _innerResults.Queue = value; }
        }

        public override IWorkItem Current
        {
            get { return _currentItem; }
            // Unlike the base, any IWorkItem is kept here, not only routable entity items.
            set { _currentItem = value; }
        }

        public override bool RetrieveAssignments
        {
            get { return _innerResults.RetrieveAssignments; }
        }

        public override IList<long> CurrentAssignmentIDList
        {
            get { return _currentItemAssignmentIDs; }
        }

        public override bool MoveNext()
        {
            //assignments added here
            List<long> assignmentids;
            var movenext = WorkItemResultsUtils.MoveNextWithAssignments(Session, out assignmentids,
                _innerResults.MoveNext,
                _innerResults.GetCurrent,
                GetCurrent,
                SetCurrent,
                GetQueue,
                GetQuery);
            _currentItemAssignmentIDs = assignmentids;
            return movenext;
        }

        public override void Refresh()
        {
            // The inner wrapper runs its own stored query, so the outer Query is copied across
            // before refreshing.
            _innerResults.Query = Query;
            _innerResults.Refresh();
        }

        /// <summary>
        /// Inner results are disposed only on the explicit path; the finalizer passes false, which
        /// only sets this class's flag and the base's.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _innerResults.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        #region Inner class InnerResults

        private class InnerResults : WrappedEntityResultsBase
        {
            public InnerResults(ISession session, EntityResults backingResults, List<QueryDisplayItem> queryDisplayItems)
                : base(session, backingResults, queryDisplayItems)
            {
                Guard.DoNotVerify(session);
                Guard.DoNotVerify(backingResults);
                Guard.DoNotVerify(queryDisplayItems);
            }

            public override bool RetrieveAssignments => true;
        }
        #endregion

        #region Fields
        private readonly InnerResults _innerResults;
        private IWorkItem _currentItem;
        private bool _isDisposed;
        /// <summary>
        /// Starts empty so CurrentAssignmentIDList is never null before the first MoveNext.
        /// </summary>
        private List<long> _currentItemAssignmentIDs = new List<long>();
        #endregion
    }
}
