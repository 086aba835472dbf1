/*
 * Uncommitted status in the Inactive category, bound to BatchStatus.UnindexedState. It accepts
 * every batch, runs nothing in Process and never reports completion from post-processing.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class UncommittedStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.UnindexedState;
			}
		}

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Inactive;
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
