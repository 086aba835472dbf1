/*
 * Decides whether a batch goes into QA index review, and only when its scan queue enables
 * QAIndexQuality; otherwise pre-processing returns false. For a batch that has already received
 * review, re-entry depends on its current status. For one that has not, a coin toss may mark it,
 * and an unmarked batch finishes the QA circuit. Process tries to move an accepted batch to
 * QA_ReviewInProgress, and post-processing always reports done.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    public class QAReviewStep : ScanStepBase
    {
        #region BatchProcessStepBase implementation

        public override BatchStatus BatchStatus
        {
            get
            {
                return BatchStatus.QAStep;
            }
        }

        public override BatchStatusCategory StatusCategory
        {
            get
            {
                return BatchStatusCategory.Automation;
            }
        }

        public override bool ExecutePreProcessing( Session session, BatchScan batch )
        {
            bool retValue = false;
            if ( batch.ScanQueue.QAIndexQuality )
            {
                if ( batch.ReceivedQaReview )
                {
                    // A batch back from rescan or image quality (QAR or QAIQ) with no pending
                    // reindex mark goes back to review.
                    bool reIndexRequiredNonDefault = (    ( batch.Status == BatchStatus.QAR ||
                                                            batch.Status == BatchStatus.QAIQ ) && 
                                                            !batch.MarkedForQaReindex );
                    // A batch coming from QA reindexing goes back only if the queue reverifies
                    // reindexed documents.
                    bool reIndexRequiredDefault = (     ( batch.Status == BatchStatus.QA_Reindexing ||
                                                        batch.Status == BatchStatus.QA_ReindexingInProgress ) && 
                                                        batch.ScanQueue.ReverifyReindexedDocuments );
                    retValue = reIndexRequiredNonDefault || reIndexRequiredDefault;
                }
                else
                {
                    // The coin toss runs only from these four states; in any other status the
                    // existing MarkedForQaReview value is kept.
                    if ( batch.Status == BatchStatus.IndexedState ||
                        batch.Status == BatchStatus.UnIndexedState ||
                        batch.Status == BatchStatus.PostExportCheckInFailure ||
                        batch.Status == BatchStatus.PostExportCheckOutFailure )
                    {
                        batch.MarkedForQaReview = batch.ScanQueue.GetQACoinTossResult( session );
                    }

                    //The check marks the circuit finished when user is doing initial scanning.
                    if ( !batch.MarkedForQaReview )
                    {
                        batch.MarkQACircuitFinished();
                    }
                    retValue = batch.MarkedForQaReview;
                }
                // if all documents are archived/rejected, there is no need send batch to QA Review, therefore Received QA Review should remain false and batch should go to delieverd state
                if ( !batch.IsAnyDocumentInBatchUnidentifiedOrActive )
                {
                    retValue = false;
                    batch.ReceivedQaReview = true;
                }
                if ( retValue ) // If going to go into QAReview Queue.
                {
                    // Example: a batch that has received review and now sits in QAR with no
                    // reindex mark gives retValue true, so ReceivedQaReview goes back to false.
                    batch.ReceivedQaReview = false;
                }
            }
            return retValue;
        }

        public override void Process( Session session, BatchScan batch )
        {
          ScanProcessManager.TryTransitionBatchToStatus( session, batch, BatchStatus.QA_ReviewInProgress);
        }

        public override bool ExecutePostProcessing( Session session, BatchScan batch )
        {
            return true;
        }

        public override void ForceTransitionAndReset()
        {
        }
        #endregion
    }
}
