using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Full Page OCR In Progress ProcessStep.
    /// </summary>
    public class FullPageOCRInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The in-progress status for full page OCR.
                return BatchStatus.FullPageOCRInProgress;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus.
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
        /// Entry conditions for the <see cref="FullPageOCRInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="FullPageOCRInProgressStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="FullPageOCRInProgressStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Handles the case where a batch completes Full Page OCR within a single task
            Meldanix.Core.LockableItem lockItem;

            // Exit waits for the ScanCustomProcessing lock to be released; the lock item is
            // ignored.
            return !batch.IsLocked(LockType.ScanCustomProcessing, out lockItem);
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
