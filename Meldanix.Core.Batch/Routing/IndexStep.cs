using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Configuration;
using Meldanix.Core.Data;
using Meldanix.Core.Audit;
using Meldanix.Core.Batch.Audit;
using Meldanix.Types;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// ProcessStep for processing a <see cref="BatchScan"/> that will be handle by 
    /// OnBase.Scanning Indexing.
    /// </summary>
    public class IndexStep : ScanStepBase
    {
        /// <summary>
        /// False by default; set through Primary.
        /// </summary>
        private bool _primary = false;

        #region Overrides of ScanStepBase
        /// <summary>
        /// Gets the BatchStatus that matches the ProcessStep.
        /// </summary>
        public override BatchStatus BatchStatus
        {
            get
            {
                // IndexStep maps to InProgress, not to the Index status, which is held separately
                // in DirectLinkedStatuses.
                return BatchStatus.InProgress;
            }
        }

        /// <summary>
        /// Gets or sets a flag for telling if this step is the primary step from the Index<seealso cref="ScanProcessManager"/>
        /// </summary>
        public bool Primary
        {
            get
            {
                // Plain flag; nothing in this class reads it.
                return _primary;
            }
            set
            {
                // Callers set this; the class itself never changes it.
                _primary = value;
            }
        }

        /// <summary>
        /// Holds the basic linked batch status for this step, a pass thru
        /// to the process manager field
        /// </summary>
        private List<BatchStatus> _directLinkedStatuses = new List<BatchStatus>() { BatchStatus.Index };
        /// <summary>
        /// Allows a fast lookup for a direct linked batch status
        /// </summary>
        public List<BatchStatus> DirectLinkedStatuses
        {
            // Starts with Index only; the list is shared by reference, so changes through the
            // getter alter this step.
            get { return _directLinkedStatuses; }
            // Replacing with null would make later lookups fail.
            set { _directLinkedStatuses = value; }
        }

        /// <summary>
        /// Returns the current index process.  Returns null if index process is not set.
        /// </summary>
        private static IndexProcess GetCurrentIndexProcess(Session session)
        {
            // Returns null when the cache has no IndexProcess or holds another type.
            return session.Cache.GetItem(CacheKey.IndexProcess) as IndexProcess;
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
        /// Entry conditions for the <see cref="IndexStep" /> ProcessStep.
        /// </summary>
        public override bool ExecutePreProcessing(Session session, BatchScan batch)
        {
            // Starting at -1 ensures an unset count never passes the greater-than-zero check.
            long totaldocs = -1;
            long unindexeddocs = -1;

            batch.GetDocumentCounts(out totaldocs, out unindexeddocs);

            // Entry needs at least one unindexed document; a fully indexed or empty batch skips
            // indexing.
            if (unindexeddocs > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Processing for the <see cref="IndexStep" /> ProcessStep.
        /// </summary>
        public override void Process(Session session, BatchScan batch)
        {
            // No work is done in this step itself.
            return;
        }

        /// <summary>
        /// Exit conditions for the <see cref="IndexStep" /> ProcessStep.
        /// </summary>
        /// <returns></returns>
        public override bool ExecutePostProcessing(Session session, BatchScan batch)
        {
            long totaldocs = -1;
            long unindexeddocs = -1;

            // Counts are re-read on every exit check so the stored totals follow the current
            // documents.
            batch.GetDocumentCounts(out totaldocs, out unindexeddocs);

            // The batch totals are updated even when the batch stays in this step.
            batch.TotalDocuments = totaldocs;
            batch.UnindexedDocuments = unindexeddocs;

            bool bExit = false;

            // Only an exact zero lets the batch leave; an unset -1 keeps it here.
            if (unindexeddocs == 0)
            {                
                bExit = true;

                // Suspect keyword data is cleared only for Intelligent Capture AP queues, and only
                // once indexing is done.
                if (batch.ScanQueue.IntelligentCaptureAPQueue)
                {
                    // Remove any barcodes that are in a suspect state on this batch, since they should no longer be suspect.
                    DataCaptureDataAccess dataCaptureDataAccess = new DataCaptureDataAccess(session);
                    dataCaptureDataAccess.RemoveSuspectKeywordDataForBatchID(batch.ID);
                }
            }

            // The QA review flag is cleared only when leaving, which lets DocumentSlicerStep
            // accept the batch again later.
            if (bExit)
            {
                //we are leaving, make sure we are not in review state anymore.
                batch.ReceivedQaReview = false;
            }

            // True only when no unindexed documents remain.
            return bExit;
        }

        /// <summary>
        /// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
        /// </summary>
        public override void ForceTransitionAndReset() { }
        #endregion
    }
}
