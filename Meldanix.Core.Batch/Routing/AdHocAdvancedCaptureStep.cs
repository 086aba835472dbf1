using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The AdHoc Advanced Capture ProcessStep.
    /// </summary>
    public class AdHocAdvancedCaptureStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // AdHoc category; TransitionTo ignores the category, so it does not restrict which
                // callers can move a batch here.
                return BatchStatusCategory.AdHoc;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                return Common.Core.BatchStatus.AdHocAdvancedCapture;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="AdHocAdvancedCaptureStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is always allowed; any batch can be moved into ad-hoc advanced capture.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="AdHocAdvancedCaptureStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="AdHocAdvancedCaptureStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so a batch never leaves this step through its exit check and must
            // be moved by a forced transition or another caller.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
