/*
 * QA image-quality step. A batch enters when its queue enables QAImageQuality and the batch is
 * marked for QA review. It is done once ReceivedQaImageQuality is set.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QAImageQualityStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Scanning;
			}
		}

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.QAIQ;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return batch.ScanQueue.QAImageQuality && batch.MarkedForQaReview;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			bool retValue = batch.ReceivedQaImageQuality;
			// The QA processing flag is removed only when the image review has come back, no
			// rescan is wanted and the queue has no index-quality review left to run.
			if ( batch.ReceivedQaImageQuality && !batch.MarkedForQaRescan && !batch.ScanQueue.QAIndexQuality)
			{
				batch.RemoveQaProcessingFlag();
			}
			return retValue;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
