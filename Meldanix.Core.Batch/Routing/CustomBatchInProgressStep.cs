using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Custom Batch In Progress ProcessStep.
    /// </summary>
    public class CustomBatchInProgressStep : ScanStepBase
    {
        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the Category of this BatchStatus
        /// </summary>
        public override BatchStatusCategory StatusCategory
        {
            get
            {
                // Work category.
                return BatchStatusCategory.Work;
            }
        }

        /// <summary>
        /// Gets the BatchStatus that that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status a batch holds while custom processing runs.
                return Common.Core.BatchStatus.CustomBatchInProgress; ;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="CustomBatchInProgressStep" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Entry always fails; TransitionTo cannot move a batch here, so it must be set
            // directly or forced.
            return false;
        }

        /// <summary>
        /// Processing for the <see cref="CustomBatchInProgressStep" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="CustomBatchInProgressStep" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            // The lock item is needed only for the out parameter; its value is ignored.
            LockableItem lockItem;
            // A held ScanCustomProcessing lock means custom processing has not finished.
            if (batch.IsLocked(LockType.ScanCustomProcessing, out lockItem))
            {
                // If the lock has not been released, wait for the lock to be released
                return false;
            }
            // Once the lock is released the batch may leave this state.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
