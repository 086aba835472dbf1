using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The ArchiveLink ProcessStep.
    /// </summary>
    public class ArchiveLinkStep : ScanStepBase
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
                // The status a batch takes while awaiting ArchiveLink handling.
                return BatchStatus.ArchiveLink;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="ArchiveLinkStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Same entry rule as ArchiveLinkCompleteStep: only queues with ArchiveLinkQueue set
            // may enter.
            return batch.ScanQueue.ArchiveLinkQueue;
        }

        /// <summary>
        /// Processing for the <see cref="ArchiveLinkStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="ArchiveLinkStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit is unconditional; no completion flag is checked here.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
