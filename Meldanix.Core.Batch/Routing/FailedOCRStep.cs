using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Failed OCR ProcessStep.
    /// </summary>
    public class FailedOCRStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The FailedOCR status.
                return BatchStatus.FailedOCR;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus.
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
        /// Entry conditions for the <see cref="FailedOCRStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional, so any batch can be marked as failed OCR.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="FailedOCRStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="FailedOCRStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so a failed-OCR batch stays until it is moved explicitly.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
