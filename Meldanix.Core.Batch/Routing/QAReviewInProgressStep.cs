/*
 * QA review in-progress step. A batch enters only if it still holds an unidentified or active
 * document and is marked for QA review without having received one. It completes once
 * ReceivedQaReview is set.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QAReviewInProgressStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.QA_ReviewInProgress;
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
			// A batch with no unidentified or active document is refused first, whatever its QA
			// marks.
			if ( !batch.IsAnyDocumentInBatchUnidentifiedOrActive )
				return false;

			return batch.MarkedForQaReview && !batch.ReceivedQaReview;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			return batch.ReceivedQaReview;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
