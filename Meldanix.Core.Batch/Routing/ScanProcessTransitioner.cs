namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Transitions <see cref="BatchScan"/> instances from one <see cref="IProcessStep" />
    /// to another based on <see cref="BatchStatus" />
    /// </summary>
    /// <remarks>Use this for daemons and tasks that need to be able to manually force the transition of a Batch</remarks>
    public static class ScanProcessTransitioner
    {
        /// <summary>
        /// this method will take a scan batch and execute it to the next state
        /// returns true when the batch is in a new state
        /// returns false if the batch is in the same state
        /// 
        /// This method ignores the ProcessStep.StatusCategory, so that multiple steps can engage this
        /// method at same time. Meaning that, unless the batch is locked, multiple ProcessSteps can work on
        /// the same batch.
        /// </summary>
        /// <remarks>Only transitions batches to successful steps</remarks>
        public static bool TransitionTo(Session session, BatchScan batch, IProcessStep scanStep)
        {
            // The batch must be non-null and the step's entry check must pass; a false entry check
            // leaves the status unchanged and writes no audit entry. Entry checks may have side
            // effects, such as queuing EIS records, so calling this twice can repeat them.
            if (batch != null && scanStep.ExecutePreProcessing(session, batch))
            {
                // Status is set before the audit entry so the logged entry follows the state the
                // batch is now in.
                batch.SetStatus(scanStep.BatchStatus, true);
                Audit.ScanningLogAuditEntry.LogBatchProcess(scanStep, batch);
                return true;
            }

            // Returned both for a null batch and for a refused entry check, so callers cannot tell
            // the two apart.
            return false;
        }

        /// <summary>
        /// this method will take a scan batch and execute it to the next state
        /// returns true when the batch is in a new state
        /// returns false if the batch is in the same state
        /// 
        /// This method ignores the ProcessStep.StatusCategory, so that multiple steps can engage this
        /// method at same time. Meaning that, unless the batch is locked, multiple ProcessSteps can work on
        /// the same batch. Also, ignores the ProcessStep.ExecutePreProcessing and ExecutePostProcessing 
        /// conditions for moving a batch from one state to the next
        /// </summary>
        /// <remarks>Ignores all checks when moving batches. THIS WILL BLOW PAST PRECHECKS</remarks>
        public static bool ForceTransitionTo(BatchScan batch, IProcessStep scanStep)
        {
            // Only a null batch stops the move; entry and exit checks are never run here, so any
            // step, even one whose entry check always returns false, can be forced.
            if (batch != null)
            {
                // The status is set with the same second argument as TransitionTo, so a forced
                // move persists the same way as a checked one.
                batch.SetStatus(scanStep.BatchStatus, true);
                Audit.ScanningLogAuditEntry.LogBatchProcess(scanStep, batch);
                return true;
            }
            
            // False here means only that the batch was null.
            return false;
        }
    }
}
