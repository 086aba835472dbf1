/*
 * Reindex queue step. When the scan queue uses the document reindex queue, entry sets the batch's
 * documents to Unidentified, stores the returned value as UnindexedDocuments and saves.
 * Post-processing always reports done.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class ReindexStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.ReindexingStep;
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
				batch.UnindexedDocuments = batch.BatchUpdateDocumentStatus( DocumentStatus.Unidentified );
				batch.Save();
                return true;
            }
			// Without the reindex queue setting, nothing is changed or saved.
			return false;
		}

		public override void Process( Session session, BatchScan batch )
		{}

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
