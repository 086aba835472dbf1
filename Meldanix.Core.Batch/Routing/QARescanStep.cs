/*
 * QA rescan step in the Scanning category. A batch enters when either QA review type is enabled on
 * its queue and it is marked for rescan. It is done once no page in it is marked for rescan.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QARescanStep : ScanStepBase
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
				return BatchStatus.QAR;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return ( batch.ScanQueue.QAImageQuality || batch.ScanQueue.QAIndexQuality ) && batch.MarkedForQaRescan;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			if ( !batch.IsAnyPageInBatchMarkedForRescan() )
			{
				// With index-quality review enabled, the circuit is not finished here.
				if (!batch.ScanQueue.QAIndexQuality)
				{
					batch.MarkQACircuitFinished();
				}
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
