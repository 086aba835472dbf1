using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The DSIncomplete ProcessStep.
    /// </summary>
    public class DSIncompleteStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Category None.
                return BatchStatusCategory.None;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The DSIncomplete status.
                return BatchStatus.DSIncomplete;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="DSIncompleteStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is refused when the queue excludes disconnected scanning.
            return (!batch.ScanQueue.ExcludeDisconnectedScanning);
        }

        /// <summary>
        /// Processing for the <see cref="DSIncompleteStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="DSIncompleteStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit is unconditional.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
