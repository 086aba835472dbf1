using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// ProcessStep for processing a <see cref="BatchScan"/> that will be handle by Advanced Capture.
    /// </summary>
    public class AdvancedCaptureStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status a batch takes while queued for advanced capture.
                return BatchStatus.AdvancedCapture;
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
        /// Entry conditions for the <see cref="AdvancedCaptureStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional; no queue setting is checked for advanced capture.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="AdvancedCaptureStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="AdvancedCaptureStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit is unconditional, so the batch may leave as soon as routing asks.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
