using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// ProcessStep for processing a <see cref="BatchScan"/> that will be handle by OnBase.ImageProcessing.
    /// </summary>
    public class ImageProcessingStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Gets the <see cref="ProductContext"/> for this BatchStatus
        /// </summary>
        public ProductContext ProductContext
        {
            get
            {
                // Fixed product context for image processing.
                return ProductContext.ImageProcessing;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public sealed override BatchStatusCategory StatusCategory
        {
            get
            {
                // Sealed so subclasses keep the Admin category.
                return BatchStatusCategory.Admin;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status a batch takes when queued for image processing.
                return BatchStatus.ImageProcess;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="ImageProcessingStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry depends only on the queue's ImageProcessQueue flag.
            return batch.ScanQueue.ImageProcessQueue;
        }

        /// <summary>
        /// Processing for the <see cref="ImageProcessingStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="ImageProcessingStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // This step is designed to complete within a single task
            Meldanix.Core.LockableItem lockItem;
            // Exit waits for the ScanCustomProcessing lock; the lock item is ignored.
            return !batch.IsLocked(Common.Core.LockType.ScanCustomProcessing, out lockItem);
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
            // Route the batch manually if plug-in returns false
            if (result)
            {
                // Close the batch. This releases it back to the pipeline for routing.
                batch.Close();
            }
            else
            {
                // On failure the batch is closed with both flags false before it is moved.
                batch.Close(false, false);
                // The move to the next step is requested explicitly, same as
                // CustomBatchStep.EvaluateResults.
                ScanProcessManager.TryTransitionBatchToNext(session, batch);
            }
        }
    }
}
