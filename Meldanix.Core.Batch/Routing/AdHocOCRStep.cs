using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The ad-hoc OCR ProcessStep.
    /// </summary>
    public class AdHocOCRStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // AdHoc category; TransitionTo ignores the category when moving batches.
                return BatchStatusCategory.AdHoc;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                return Common.Core.BatchStatus.AdHocOCR;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="AdHocOCRStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional, so any batch can be moved into ad-hoc OCR.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="AdHocOCRStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="AdHocOCRStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails; the batch stays in ad-hoc OCR until something moves it
            // explicitly, for example with ForceTransitionTo.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
