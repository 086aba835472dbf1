/*
 * QA reindex queue step. A batch marked for QA reindex has the mark cleared and saved on entry,
 * and Process then tries to move it to QA_ReindexingInProgress. Post-processing always reports
 * done.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QAReindexStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.QA_Reindexing;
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
			if ( batch.MarkedForQaReindex )
			{
                batch.MarkedForQaReindex = false;
			    // Persists the cleared mark at once rather than leaving it for a later save.
			    batch.Save();
				return true;
			}
			return false;
		}

		public override void Process( Session session, BatchScan batch )
		{
			//Updating batch status with indexing progress.
			ScanProcessManager.TryTransitionBatchToStatus(session, batch, BatchStatus.QA_ReindexingInProgress );
		}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			// Uses the same finish rule as QAReindexInProgressStep, but the result here is true
			// either way.
			if ( batch.IsQAReIndexingDone() && !batch.ScanQueue.ReverifyReindexedDocuments )
			{
				batch.MarkQACircuitFinished();
			}
			return true;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
