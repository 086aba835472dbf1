using Meldanix.Common.Core;
using Meldanix.Core.Batch.Audit;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Custom Batch ProcessStep.  
    /// </summary>
    public class CustomBatchStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Work category.
                return BatchStatusCategory.Work;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status a batch takes when queued for custom batch processing.
                return Common.Core.BatchStatus.CustomBatch;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="CustomBatchStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry depends only on the queue's CustomProcessQueue flag.
            return batch.ScanQueue.CustomProcessQueue;
        }

        /// <summary>
        /// Processing for the <see cref="CustomBatchStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="CustomBatchStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
			// This step is designed to complete within a single task
			Meldanix.Core.LockableItem lockItem;
			// Exit waits for the ScanCustomProcessing lock to be released; the returned lock item
			// is ignored.
			return !batch.IsLocked(Common.Core.LockType.ScanCustomProcessing, out lockItem);
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion

        /// <summary>
        /// Evaluate the results that if the Custom Batch Processing steps is successful or not
        /// </summary>
        /// <remarks>This will call either <seealso cref="BatchScan.Close()"/> or <seealso cref="BatchScan.Close(bool,bool)"/></remarks>
        public override void EvaluateResults(Session session, BatchScan batch, bool result)
        {
            // True means custom processing succeeded; a plain Close hands the batch back to normal
            // routing.
            if (result)
            {
                // Close with no arguments; unlike the failure branch, no transition is requested
                // here.
                batch.Close();
            }
            else
            {
                // On failure the batch is closed with both flags false before routing, so the
                // transition acts on a closed batch.
                batch.Close(false, false);
				// The move to the next step is requested explicitly because the plain Close route
				// was not taken.
				ScanProcessManager.TryTransitionBatchToNext(session,batch);
            }
        }
    }
}
