using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;
using Meldanix.Types;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// ProcessStep for processing a <see cref="BatchScan"/> that will be handle by a Document Classification plug-in.
    /// </summary>
    public class DocumentClassificationStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status a batch takes when queued for document classification.
                return BatchStatus.DocumentClassification;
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
        /// Gets the <see cref="ProductContext"/> for this BatchStatus
        /// </summary>
        public ProductContext ProductContext
        {
            get
            {
                // Fixed product context for document classification.
                return ProductContext.DocumentClassification;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="DocumentClassificationStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry depends only on the queue's DocumentClassificationQueue flag.
            return batch.ScanQueue.DocumentClassificationQueue;
        }

        /// <summary>
        /// Processing for the <see cref="DocumentClassificationStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="DocumentClassificationStep" /> ProcessStep.
        /// </summary>
        /// <remarks>Overridden to ensure batch isn't processed by MPI</remarks>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so this step never advances the batch through its exit check;
            // EvaluateResults decides the outcome.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion

        /// <summary>
        /// Evaluates whether the batch should be closed.
        /// </summary>
        public override void EvaluateResults(Session session, BatchScan batch, bool result)
        {
            // True means classification succeeded; a plain Close releases the batch for routing.
            if (result)
            {
                // Close the batch. This releases it back to the pipeline for routing.
                batch.Close();
            }
            else
            {
                // Close the batch and move it to the in-progress status
                batch.Close(false, false);
                // On failure the batch is sent to InProgress by status rather than to the next
                // step, so the indexing rules of IndexStep apply.
                ScanProcessManager.TryTransitionBatchToStatus(session, batch, BatchStatus.InProgress);
            }
        }
    }
}
