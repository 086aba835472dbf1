using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The InProgress 2 ProcessStep.
    /// </summary>
    public class InProgress2Step : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The second in-progress status.
                return BatchStatus.InProgress2;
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
        /// Entry conditions for the <see cref="InProgress2Step" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            long totaldocs = -1;
            long unindexeddocs = -1;

            batch.GetDocumentCounts(out totaldocs, out unindexeddocs);

            // Entry needs at least one unindexed document; -1 never passes.
            return unindexeddocs > 0;
        }

        /// <summary>
        /// Processing for the <see cref="InProgress2Step" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="InProgress2Step" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            long totaldocs = -1;
            long unindexeddocs = -1;

            batch.GetDocumentCounts(out totaldocs, out unindexeddocs);

            // Totals are stored on every exit check, whether or not the batch leaves.
            batch.TotalDocuments = totaldocs;
            batch.UnindexedDocuments = unindexeddocs;
            // Only an exact zero lets the batch leave; unlike IndexStep, no QA review or suspect
            // data is cleared.
            return unindexeddocs == 0;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
