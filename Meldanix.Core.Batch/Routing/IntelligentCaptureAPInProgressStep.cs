using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The status of a <see cref="BatchScan"/> after Intelligent Capture AP has received the first task while routing.
    /// </summary>
    public class IntelligentCaptureAPInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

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
        /// Returns <see cref="Common.Core.BatchStatus.IntelligentCaptureAPInProgress" />
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The in-progress status for Intelligent Capture AP.
                return BatchStatus.IntelligentCaptureAPInProgress;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="IntelligentCaptureAPInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="IntelligentCaptureAPInProgressStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="IntelligentCaptureAPInProgressStep" />.
        /// </summary>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Handles the case where a batch completes Intelligent Capture AP within a single task.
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
