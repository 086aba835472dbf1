using System;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The Index 2 ProcessStep.
    /// </summary>
    public class Index2Step : ScanStepBase
    {
        #region Overrides of ScanStepBase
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
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // The status for the second indexing pass.
                return BatchStatus.Index2;
            }
        }

        /// <summary>
        /// Entry conditions for the <see cref="Index2Step" />.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Only double-blind queues use a second index pass; all others skip it.
            if (batch.ScanQueue.DoubleBlindIndex)
            {
                // blind double could be checked-in already with near zero hours index time, status is NOT in progress.
                // this will force under index review queue, but only in the 2nd index state. PS 224175
                batch.UnindexedDocuments = batch.BatchUpdateDocumentStatus(Meldanix.DocumentStatus.INDEXSTERN2);
                // Document statuses are updated and the batch saved during the entry check, before
                // TransitionTo sets the new status.
                batch.Save();
                // Entry is granted after the update, so a second pass always follows for
                // double-blind queues.
                return true;
            }
            // Queues without double-blind indexing never enter.
            return false;
        }

        /// <summary>
        /// Processing for the <see cref="Index2Step" />.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="Index2Step" />.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {            
            // Exit is unconditional.
            return true;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
