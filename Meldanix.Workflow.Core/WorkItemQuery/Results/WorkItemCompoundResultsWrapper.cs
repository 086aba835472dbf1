/*
 * Presents several work-item result sets as one combined result set. The sets are held in a
 * dictionary keyed by work-item type and a number. Enumeration runs through a single private
 * Enumerator created in the constructor. It walks the sets in dictionary order and drains each set
 * before moving to the next. GetEnumerator and the wrapper's own IEnumerator members all hand off
 * to that one instance. Refresh, SaveDisplayColumns, SortResults and Dispose pass through to every
 * inner set, while Query, DisplayItems and LegacyResults come from whichever set the dictionary
 * yields first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix;
using Meldanix.Workflow.Core.UnityLifeCycles;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    internal class WorkItemCompoundResultsWrapper : IWorkItemResultsImpl
    {
        #region Variables

        /// <summary>
        /// Inner result sets, each of which also acts as its own enumerator of work items. The
        /// dictionary is held by reference, not copied.
        /// </summary>
        private readonly Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> _originalResultsCollection;
        private Enumerator _finalResultsCollection;
        private bool _isDisposed;

        #endregion

        #region Constructor(s)

        public WorkItemCompoundResultsWrapper(Dictionary<Tuple<WorkItemType, long>, IWorkItemResultsImpl> allResults)
        {
            Guard.VerifyArgumentNotNull(allResults, "allResults");
            _originalResultsCollection = allResults;
            // The Enumerator takes the dictionary's value enumerator at this point. Adding or
            // removing entries afterwards makes the next MoveNext or Reset on that enumerator
            // throw InvalidOperationException.
            _finalResultsCollection = new Enumerator(this);
        }

        #endregion

        #region IWorkItemResultsImpl

        bool IWorkItemWorkflowResults.AutoFeed
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        bool IWorkItemWorkflowResults.RetrieveAssignments
        {
            get { return false; }
        }

        IList<long> IWorkItemWorkflowResults.CurrentAssignmentIDList
        {
            get { return null; }
        }

        bool IWorkItemWorkflowResults.AutoWork
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        IQueue IWorkItemWorkflowResults.Queue
        {
            get { return null; }
            set { throw new NotImplementedException(); }
        }

        bool IWorkItemWorkflowResults.ReleaseAutoFeedLockOnDispose
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region IWorkItemContentResults

        bool IWorkItemContentResults.RespectSecurityKeywords
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region IWorkItemInternal

        IWorkItemQueryImpl IWorkItemInternal.Query
        {
            // Taken from whichever set the dictionary enumerates first, and DisplayItems and
            // LegacyResults below follow the same rule. With an empty dictionary, First throws
            // InvalidOperationException.
            get { return _originalResultsCollection.Values.First().Query; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #region IWorkItemDisplay

        ICoreObjectList<ICoreAbsQueryDisplayItem> IWorkItemDisplay.DisplayItems
        {
            get { return _originalResultsCollection.Values.First().DisplayItems; }
        }

        #endregion

        #region IWorkItemLegacyResults

        DocumentResults IWorkItemLegacyResults.LegacyResults
        {
            get { return _originalResultsCollection.Values.First().LegacyResults; }
        }

        #endregion

        #region IDisposable
        void IDisposable.Dispose()
        {
            foreach (var workItemResultsImpl in _originalResultsCollection.Values)
            {
                workItemResultsImpl.Dispose();
            }
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _isDisposed = true;
                    if (_finalResultsCollection != null)
                    {
                        _finalResultsCollection.Dispose();
                        _finalResultsCollection = null;
                    }
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the one shared Enumerator rather than a fresh one, so two loops over this
        /// wrapper advance the same position. Call Refresh or Reset between walks to start again
        /// from the first set.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return _finalResultsCollection;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Null until MoveNext has picked a set to read from.
        /// </summary>
        IWorkItem IEnumerator<IWorkItem>.Current
        {
            get { return _finalResultsCollection.Current; }
        }

        object IEnumerator.Current
        {
            get { return ((IEnumerator<IWorkItem>)this).Current; }
        }

        bool IEnumerator.MoveNext()
        {
            return _finalResultsCollection.MoveNext();
        }

        void IEnumerator.Reset()
        {
            _finalResultsCollection.Reset();
        }
        /// <summary>
        /// Refreshes each inner set, then rewinds the outer walk to the first set and clears the
        /// current set. Enumerator.Reset on its own rewinds only the outer walk and leaves each
        /// inner set where it stopped.
        /// </summary>
        public void Refresh()
        {
            foreach (var workItemResultsImpl in _originalResultsCollection.Values)
            {
                ((IWorkItemContentResults)workItemResultsImpl).Refresh();
            }
            _finalResultsCollection.Reset();
        }

        /// <summary>
        /// Forwards the same arguments to every inner set, so all of them save the same column
        /// layout.
        /// </summary>
        void IWorkItemDisplay.SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);

            foreach (var workItemResultsImpl in _originalResultsCollection.Values)
            {
                ((IWorkItemDisplay)workItemResultsImpl).SaveDisplayColumns(session, sequenceNum, width, groupSequenceNum);
            }
        }

        void IWorkItemDisplay.SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);

            foreach (var workItemResultsImpl in _originalResultsCollection.Values)
            {
                ((IWorkItemDisplay)workItemResultsImpl).SortResults(item, order);
            }
        }

        #endregion

        #region Inner Class(es)

        private class Enumerator : IEnumerator<IWorkItem>
        {
            private readonly WorkItemCompoundResultsWrapper _compoundResultObj;

            private readonly IEnumerator<IWorkItemResultsImpl> _resultSets;
            private IEnumerator<IWorkItem> _currentResultSetItems;

            public Enumerator(WorkItemCompoundResultsWrapper compoundResultObj)
            {
                Guard.VerifyArgumentNotNull(compoundResultObj, "compoundResultObj");

                _compoundResultObj = compoundResultObj;
                _resultSets = compoundResultObj._originalResultsCollection.Values.GetEnumerator();
            }

            #region IEnumerator<IWorkItem>

            public IWorkItem Current
            {
                get
                {
                    if (_currentResultSetItems != null)
                    {
                        return _currentResultSetItems.Current;
                    }

                    return null;
                }
            }

            #endregion

            #region Implementation of IEnumerator

            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion

            /// <summary>
            /// Ends this walk over the sets only; the wrapper and its sets stay usable, as the
            /// wrapper owns them and disposes them in its own Dispose. A foreach disposes its
            /// enumerator at the end, so the wrapper can be refreshed and walked again.
            /// </summary>
            public void Dispose()
            {
                _resultSets.Dispose();
            }

            /// <summary>
            /// Advances within the current set; when that set runs out, it moves through the
            /// following sets until one yields an item, and it skips sets whose value is null.
            /// Example with sets A (2 items), B (empty) and C (1 item): calls 1 and 2 return A's
            /// items from the first branch. Call 3 finds A spent, so the loop tries B (false) and
            /// then C (true) and stops on C's item. Call 4 finds C spent, the loop runs out of
            /// sets, and the call returns false. An empty dictionary returns false on the first
            /// call.
            /// </summary>
            public bool MoveNext()
            {
                // A set is missing only on the first call after construction or Reset, and this
                // line picks the first set. If that set's value is null, the loop below moves on
                // to the next set.
                if (_currentResultSetItems == null && _resultSets.MoveNext())
                    _currentResultSetItems = _resultSets.Current;

                Boolean moveSuccessful = _currentResultSetItems != null && _currentResultSetItems.MoveNext();

                if (!moveSuccessful)
                {
                    while (_resultSets.MoveNext())
                    {
                        _currentResultSetItems = _resultSets.Current;

                        moveSuccessful = _currentResultSetItems != null && _currentResultSetItems.MoveNext();
                        if (moveSuccessful)
                        {
                            break;
                        }
                    }
                }

                return moveSuccessful;
            }

            public void Reset()
            {
                _resultSets.Reset();
                _currentResultSetItems = null;
            }
        }
        #endregion
    }
}
