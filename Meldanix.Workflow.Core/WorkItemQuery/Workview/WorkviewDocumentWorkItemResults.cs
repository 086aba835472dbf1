using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow.CoreAbstractions;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery.Results;
using Oracle.ManagedDataAccess.Client;
using Meldanix.Workflow;
using Meldanix.Core;
using Meldanix;
using Meldanix.Workflow.WorkItemQuery.Query;

namespace Meldanix.Workflow.Core.WorkItemQuery.Workview
{
    //Class creates a wrapper around the ordered work item results. Current object creation does not support sorting or saving display columns.
    //Needed object for workview visual clarity when giving context to the work items in the grid.
    /// <summary>
    /// IRelatedWorkItemResults object to allow a enumerable results based on a non-sql generated list from the server.
    /// </summary>
    public class WorkviewDocumentWorkItemResults : IRelatedWorkItemResults
    {
        private readonly Meldanix.Core.Session _session;
        
        /// <summary>
        /// Initialized inline so the item-adding methods can run from the constructor before any
        /// other field is assigned.
        /// </summary>
        private List<IWorkItem> _resultItems = new List<IWorkItem>();
        /// <summary>
        /// Replaced on every add, so an enumeration in progress restarts from before the first item
        /// after any add.
        /// </summary>
        private IEnumerator<IWorkItem> _enumerator;
        private bool isDisposed = false;

        /// <summary>
        /// Constructor for blank IRelatedWorkItemResults
        /// </summary>
        /// <param name="session">Current Session to be used.</param>
        public WorkviewDocumentWorkItemResults(Meldanix.Core.Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
            // Sets _enumerator so MoveNext, Reset and Current work right after construction, even
            // with no items.
            GetEnumerator();
        }

        /// <summary>
        /// Constructor for creating a IWorkItem list of related items from a sql list.
        /// </summary>
        /// <param name="session">Current session to be used in object creation.</param>
        /// <param name="list">Ordered list of items that are associated with a session prefix.</param>
        public WorkviewDocumentWorkItemResults(Meldanix.Core.Session session, List<IWorkItem> list)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(list);
            // Items are added before the session is stored; AddResultItems does not use the
            // session, so the order has no effect.
            AddResultItems(list);
            _session = session;
            GetEnumerator();
        }

        /// <summary>
        /// Returns the session value that is being use to perform object creation
        /// </summary>
        public Meldanix.Core.Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Adds a single item to the results and restarts the enumeration.
        /// </summary>
        /// <param name="item"></param>
        internal void AddResultItem(IWorkItem item)
        {
            Guard.DoNotVerify(item);
            // Duplicates are kept; the list preserves insertion order and performs no
            // de-duplication.
            _resultItems.Add(item);
            // Swaps in a fresh enumerator because a List enumerator taken before the add throws on
            // its next MoveNext.
            GetEnumerator();
        }

        /// <summary>
        /// Fills in list of results based on information from the server.
        /// </summary>
        /// <param name="items">IWorkItem object list</param>
        internal void AddResultItems(List<IWorkItem> items)
        {
            Guard.DoNotVerify(items);
            // A null list throws NullReferenceException here, since DoNotVerify performs no null
            // check.
            foreach (IWorkItem item in items)
            {
                _resultItems.Add(item);
            }
            GetEnumerator();
        }

        /// <summary>
        /// Indicates whether the results contain any work items
        /// </summary>
        public bool HasWorkItems
        {
            get
            {
                return EnumerableUtils.HasItems(_resultItems);
            }
        }

        /// <summary>
        /// Always an empty list, since the order of the results is the order of the supplied list.
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            // Each call returns a new empty list, so callers never see display columns for these
            // results.
            get { return new CoreObjectList<ICoreAbsQueryDisplayItem>(); }
        }

        /// <summary>
        /// Unused section for adding or sorting items to the current IRelatedWorkItemResults.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sequenceNum"></param>
        /// <param name="width"></param>
        /// <param name="groupSequenceNum"></param>
        public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(sequenceNum);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNum);
        }

        /// <summary>
        /// Unused section for adding or sorting items to the current IRelatedWorkItemResults.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="order"></param>
        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            // Sorting does nothing; results keep the order of the supplied list.
            return;
        }

        /// <summary>
        /// Disposes of this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the current enumerator once.
        /// </summary>
        /// <param name="disposing">Indicates whether the object is disposing or finalizing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // Set before disposing the enumerator so a second Dispose call does nothing.
                isDisposed = true;
                if (_enumerator != null)
                    _enumerator.Dispose();
            }
        }

        /// <summary>
        /// Move to the next item in the list of WorkItem objects, should go through each item once
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            // MoveNext, Reset and Current share the enumerator that GetEnumerator last created, so
            // a foreach loop over this object also moves the state these members see.
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// Resets the results back to the first item
        /// </summary>
        public void Reset()
        {
            _enumerator.Reset();
        }

        /// <summary>
        /// Returns the current WorkItem object based on the enumerator item reference
        /// </summary>
        public IWorkItem Current
        {
            get { return _enumerator.Current; }
        }

        /// <summary>
        /// returns an enumerator for this object
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            // Every call replaces the shared enumerator, so calling GetEnumerator in the middle of
            // iterating with MoveNext restarts the enumeration.
            _enumerator = _resultItems.GetEnumerator();

            return _enumerator;
        }

        /// <summary>
        /// Non-generic enumerator used when performing "foreach" commands 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// returns the current item of the enumerator used for this object
        /// </summary>
        object IEnumerator.Current
        {
            get { return _enumerator.Current; }
        }
    }
}
