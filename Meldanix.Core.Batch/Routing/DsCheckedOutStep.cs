using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The DSCheckedOutStep ProcessStep.
    /// </summary>
    /// <remarks>No longer in use as of 16.1.13</remarks>
    public class DSCheckedOutStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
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
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The DSCheckedOut status.
                return BatchStatus.DSCheckedOut;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="DSCheckedOutStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="DSCheckedOutStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="DSCheckedOutStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so a batch in this state is never advanced by its exit check.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
