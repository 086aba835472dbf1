using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Provides a mechanism for representing an empty results set
    /// in workflow.
    /// </summary>
    public class EmptyRelatedWorkItemResults : IRelatedWorkItemResults
    {
        private bool _isDisposed = false;
        /// <summary>
        /// Shared across all instances; it is static and never filled here.
        /// </summary>
        private static readonly ICoreObjectList<ICoreAbsQueryDisplayItem> _emptyDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();

        /// <summary>
        /// Creates a new instance of the <see cref="EmptyRelatedWorkItemResults"/> class.
        /// Object can be iterated over; however, no work items are returned.
        /// </summary>
        public EmptyRelatedWorkItemResults()
        {

        }

        /// <summary>
        /// Boolean to indicate whether or not there are work items in the result set.
        /// This will always return false.
        /// </summary>
        public bool HasWorkItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the current document in the enumeration.
        /// This will always return null.
        /// </summary>
        public IWorkItem Current
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the current document.
        /// This will always return null.
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the enumerator for this object.
        /// </summary>
        /// <returns>IEnumerator of IWorkItem.</returns>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            // The object is its own enumerator, so every enumeration shares the same state; since
            // MoveNext is always false this is harmless.
            return this;
        }

        /// <summary>
        /// Returns the enumerator for this object.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// Returns an empty display items collection.
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get
            {
                return _emptyDisplayItems;
            }
        }

        /// <summary>
        /// Saves display columns.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="seqNumber">The sequence number.</param>
        /// <param name="width">The width.</param>
        /// <param name="groupSequenceNumber">The group sequence number.</param>
        /// <remarks>Not supported.  Will throw an exception if called.</remarks>
        public void SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(seqNumber);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNumber);

            // Throws on purpose: there are no columns to save for an empty set.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sorts the results.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="order">The order of the results.</param>
        /// <remarks>Sort this object for this implementation currently has no effect.</remarks>
        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
        }

        /// <summary>
        /// Gets the next document in the enumeration.  This
        /// will always return false.
        /// </summary>
        /// <returns>bool</returns>
        public bool MoveNext()
        {
            // Always false, so foreach over this object runs zero times and Current is never read.
            return false;
        }

        /// <summary>
        /// Resets the enumerator and set to the first element.
        /// </summary>
        public void Reset()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no resources; the flag only records that Dispose ran.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }
    }
}
