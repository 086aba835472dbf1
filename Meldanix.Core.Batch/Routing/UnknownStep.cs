/*
 * Fallback for the Unknown status in the Neutral category. It accepts every batch and does nothing
 * in Process. Post-processing always reports done, unlike the recovery and purge steps, which
 * never do.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class UnknownStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Neutral;
			}
		}

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.Unknown;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return true;
		}

		public override void Process( Session session, BatchScan batch )
		{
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
