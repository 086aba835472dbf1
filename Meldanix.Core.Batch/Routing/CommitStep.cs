using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Commit ProcessStep.
    /// </summary>
    public class CommitStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The commit status.
                return BatchStatus.Commit;
            }
        }

        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Done category marks this as a finished state.
                return BatchStatusCategory.Done;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="CommitStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="CommitStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="CommitStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so a committed batch is never routed onward by its exit check.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
