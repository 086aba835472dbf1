using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The status of a <see cref="BatchScan"/> after Advanced Capture has received the first task while routing.
    /// </summary>
    public class AdvancedCaptureInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase

        /// <summary>
        /// Returns <see cref="Common.Core.BatchStatus.AdvancedCaptureInProgress" />
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // This in-progress status follows the advanced capture step once work has started.
                return Common.Core.BatchStatus.AdvancedCaptureInProgress;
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
        /// Entry conditions for the <see cref="AdvancedCaptureInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry always fails, so TransitionTo can never move a batch here; only
            // ForceTransitionTo or a direct status change can.
            return false;
        }

        /// <summary>
        /// Processing for the <see cref="AdvancedCaptureInProgressStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            
        }

        /// <summary>
        /// Exit conditions for the <see cref="AdvancedCaptureInProgressStep" />.
        /// </summary>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Handles the case where a batch completes Advanced Capture within a single task
            LockableItem lockItem;

            // Exit succeeds once no ScanCustomProcessing lock is held; while the lock remains the
            // batch stays in progress. The returned lock item is not used.
            return !batch.IsLocked(LockType.ScanCustomProcessing, out lockItem);
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
