/*
 * QA reindexing in-progress step. Entry clears the reindex mark while QA reindexing is not yet
 * done. Completion needs reindexing done and no reverification, and at that point the QA circuit
 * is marked finished.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QAReindexInProgressStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.QA_ReindexingInProgress;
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
			if ( !batch.IsQAReIndexingDone() )
			{
				batch.MarkedForQaReindex = false;
				return true;
			}
			return false;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			// If the queue reverifies reindexed documents, this returns false and the circuit
			// stays open.
			if ( batch.IsQAReIndexingDone() && !batch.ScanQueue.ReverifyReindexedDocuments )
			{
				batch.MarkQACircuitFinished();
				return true;
			}
			return false;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
