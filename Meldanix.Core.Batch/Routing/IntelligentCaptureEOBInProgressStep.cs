/*
 * Processing status that follows the EOB intelligent capture queue. It accepts every batch on
 * entry and runs nothing in Process. Completion is reported only once the batch holds no
 * configuration-processing lock.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class IntelligentCaptureEOBInProgressStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Automation;
			}
		}
		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.IntelligentCaptureEOBProcessing;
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
			LockableItem warninglockItem = null;
			// The lock item returned through the out parameter is discarded; only whether the lock
			// exists matters.
			return !batch.IsLocked( LockType.ConfigurationProcessing, out warninglockItem );
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
