/*
 * Full-copy recovery status in the Abandoned category, listed among RecoveryPagesUpdatedStep's
 * linked statuses. It accepts every batch, runs nothing and never reports completion from
 * post-processing.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class RecoveryFullCopyStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.FullCopy;
			}
		}

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Abandoned;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return true;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			return false;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
