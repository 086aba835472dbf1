/*
 * Reindex-in-progress step that applies only when the scan queue enables UseDocumentReindexQueue.
 * A batch enters while it has unindexed documents, or while Jalbevan reindex logic is on and
 * reindexing is not completed. Post-processing refreshes the batch's document counts and decides
 * completion from them.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class ReindexInProgressStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.ReindexingInProgress;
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
			if ( batch.ScanQueue.UseDocumentReindexQueue )
			{
				long totalDocuments = -1;
				long unindexedDocuments = -1;
				batch.GetDocumentCounts( out totalDocuments, out unindexedDocuments );

				bool jalbevanReindexCondition = ( batch.ScanQueue != null && batch.ScanQueue.JalbevanReindexLogic );

				if ( unindexedDocuments > 0 || ( jalbevanReindexCondition && !batch.ReIndexCompleted ) )
				{
					return true;
				}
			}
			return false;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			long totalDocuments = -1;
			long unindexedDocuments = -1;
			batch.GetDocumentCounts( out totalDocuments, out unindexedDocuments );
			batch.TotalDocuments = totalDocuments;
			batch.UnindexedDocuments = unindexedDocuments;

			bool jalbevanReindexCondition = ( batch.ScanQueue != null && batch.ScanQueue.JalbevanReindexLogic );
			// && binds tighter than ||, so this reads as (no unindexed documents and no Jalbevan
			// logic) or ReIndexCompleted. For example, 0 unindexed with Jalbevan on still waits
			// until ReIndexCompleted is set.
			return ( unindexedDocuments == 0 && !jalbevanReindexCondition || batch.ReIndexCompleted );
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
