using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    /// <summary>
    /// Wraps a result set that retrieves assignments, and reports assignment IDs for the current
    /// document. The queue is read from and written to the inner results.
    /// </summary>
    internal class WrappedLoadBalancedDocumentResults : WrappedDocumentResultsBase
    {
        #region Variables
        private bool _disposed;
        private Document _currentDocument;
        private LBDocumentResultsWithAssignments _innerResults;
        /// <summary>
        /// Starts empty, never null. Nothing shown adds to it.
        /// </summary>
        private List<long> _currentItemAssignmentIDs = new List<long>();
        #endregion

        #region Constructor(s)
        public WrappedLoadBalancedDocumentResults(LBDocumentResultsWithAssignments resultsWithAssgn)
        {
            Guard.VerifyArgumentNotNull(resultsWithAssgn, "resultsWithAssgn");

            _innerResults = resultsWithAssgn;
            // Takes the session from the inner results so that both work under the same session.
            Session = _innerResults.Session;
        }
        #endregion

        #region Overridden methods and properties
        public override Document Current
        {
            get
            {
                return _currentDocument;
            }
            protected set
            {
                _currentDocument = value;
            }
        }

        /// <summary>
        /// Whether or not this result set will retrieve assignments for the Document
        /// in the results set.
        /// </summary>
        public override Boolean RetrieveAssignments
        {
            get { return true; }
        }

        public override IList<long> CurrentAssignmentIDList
        {
            get { return _currentItemAssignmentIDs; }
        }

        public override IQueue Queue
        {
            get { return _innerResults.Queue; }
            // Writes straight through to the inner results. This wrapper keeps no queue of its
            // own.
            set { _innerResults.Queue = value; }
        }

        /// <summary>
        /// Nothing is released here. The inner results are not disposed by this class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// This inner class extends WrappedDocumentResults and overrides the RetrieveAssignment
        /// property.  This allows use to internally create WrappedDocumentResults for retrieving
        /// assignments.  We set these values to True and create this extended inner class because
        /// the nominal WrappedDocumentResults does not retrieve assignments and we do need assignment
        /// information for the results to determine if a given WorkItem is for the current user or not.
        /// </summary>
        public class LBDocumentResultsWithAssignments : WrappedDocumentResultsBase
        {
            #region Constructor(s)
            public LBDocumentResultsWithAssignments()
            {
            }
            #endregion

            #region Overridden methods and properties
            /// <summary>
            /// Whether or not this result set will retrieve assignments for the WorkItem in the results set.
            /// </summary>
            /// <returns> 
            /// Return true to retreieve assignments and therefore allow the Document object
            /// to ascertain which assignment(s) it has and the action(s) the user can take on
            /// that item.
            /// Return false to turn off retrieval of assignment information.
            /// </returns>
            public override bool RetrieveAssignments
            {
                get { return true; }
            }
            #endregion
        }
    }
}
