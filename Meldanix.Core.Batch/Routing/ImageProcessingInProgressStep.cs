using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The status of a <see cref="BatchScan"/> after Image Processing plug-in has received the first task while routing.
    /// </summary>
    public class ImageProcessingInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Returns <see cref="Common.Core.BatchStatus.ImageProcessInProgress" />
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The in-progress status for image processing.
                return BatchStatus.ImageProcessInProgress;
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
        /// Entry conditions for the <see cref="ImageProcessingInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="ImageProcessingInProgressStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="ImageProcessingInProgressStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Handles the case where a batch completes Image Processing within a single task
            Meldanix.Core.LockableItem lockItem;
            // The batch stays in progress while a ScanCustomProcessing lock is held.
            return !batch.IsLocked(Common.Core.LockType.ScanCustomProcessing, out lockItem);
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
