using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The ArchiveLink Complete ProcessStep.
    /// </summary>
    public class ArchiveLinkCompleteStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Done category marks this as a finished state.
                return BatchStatusCategory.Done;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // Completion status reached after the ArchiveLink step.
                return BatchStatus.ArchiveLinkComplete;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="ArchiveLinkCompleteStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry depends only on the queue's ArchiveLinkQueue flag; batches from other queues
            // are refused.
            return batch.ScanQueue.ArchiveLinkQueue;
        }

        /// <summary>
        /// Processing for the <see cref="ArchiveLinkCompleteStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="ArchiveLinkCompleteStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit is unconditional once the batch is in this state.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
