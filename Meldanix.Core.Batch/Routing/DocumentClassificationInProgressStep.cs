using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The status of a <see cref="BatchScan"/> after <see cref="DocumentClassificationStep">Document Classification</see>
    /// has received the first task while routing.
    /// </summary>
    public class DocumentClassificationInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Returns <see cref="BatchStatus.DocumentClassificationInProgress"/>
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // This in-progress status follows DocumentClassificationStep once work has
                // started.
                return BatchStatus.DocumentClassificationInProgress;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Restricted category; TransitionTo ignores it.
                return BatchStatusCategory.Restricted;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="DocumentClassificationInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="DocumentClassificationInProgressStep" />. 
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return; 
        }

        /// <summary>
        /// Exit conditions for the <see cref="DocumentClassificationInProgressStep" />.
        /// </summary>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Handles the case where a batch completes Document Classification within a single task.
            // Only required for Onbase, MPI moves the status to custom process which handles the batch movement.
            LockableItem lockItem;
            // While a ScanCustomProcessing lock is held classification is still running, so the
            // batch stays.
            if (batch.IsLocked(LockType.ScanCustomProcessing, out lockItem))
            {
                // Returning false keeps the current status until the lock is released.
                return false;
            }
            else
            {
                // For queues with CustomScanProcess the batch is sent to Routing here, and the
                // exit check returns false so normal routing does not move it again.
                if (batch.ScanQueue.CustomScanProcess)
                {
                    //this step is last before custom, let's send it there.
                    batch.SetStatus(Common.Core.BatchStatus.Routing, true);
                    //route document sets now, they were not routed before status changed
                    var docSets = BatchDocumentSet.GetBatchDocSetsByBatchId(session, batch.ID, false);
                    // Each document set of the batch is routed once; the false argument to the
                    // lookup and the flags passed to RouteDocumentSet are kept as they are.
                    foreach (BatchDocumentSet docSet in docSets)
                        DocumentRouter.RouteDocumentSet(session, docSet, false, true);
                    // False stops the caller from also advancing the batch, since its status was
                    // already set to Routing above.
                    return false;
                }
                else
                {
                    // Without custom scan processing the batch is free to advance normally.
                    return true;
                }
            }
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
