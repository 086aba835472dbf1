using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Administrative Repair ProcessStep.
    /// </summary>
    public class AdministrativeRepairStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Restricted category; TransitionTo does not consult it.
                return BatchStatusCategory.Restricted;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                return Common.Core.BatchStatus.AdministrativeRepair;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="AdministrativeRepairStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry is unconditional, so any batch can be placed in administrative repair.
            return true;
        }

        /// <summary>
        /// Processing for the <see cref="AdministrativeRepairStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="AdministrativeRepairStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // Exit always fails, so a batch in repair stays there until it is explicitly moved
            // out.
            return false;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
