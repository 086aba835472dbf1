using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Types;

namespace Meldanix.Core.Batch.Routing
{
    ///<summary>
    /// ProcessStep for processing a <see cref="BatchScan"/> that will be handle by 
    /// OnBase.Scanning.
    ///</summary>
    public class DocumentSlicerStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // This step uses the DocumentSeparation status, not a slicer-named one.
                return BatchStatus.DocumentSeparation;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Admin category.
                return BatchStatusCategory.Admin;
            }
        }
        /// <summary>
        /// Entry conditions for the <see cref="DocumentSlicerStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // All three must hold: separation enabled on the queue, not a disconnected scan, and
            // no QA review yet. A batch that already received QA review skips separation.
            return batch.ScanQueue.UseDocumentSeparationQueue && 
                !batch.DisconnectedScanning &&
                !batch.ReceivedQaReview;
        }

        /// <summary>
        /// Processing for the <see cref="DocumentSlicerStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="DocumentSlicerStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // The batch stays here until DocumentSeparationCompleted is set elsewhere.
            return batch.DocumentSeparationCompleted;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
