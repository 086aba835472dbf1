/*
 * Manager resolution gate. A batch enters only when its scan queue uses the manager resolution
 * queue and the batch itself is marked for resolution. It is reported done once that mark is
 * cleared.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class ManagerResolutionStep : ScanStepBase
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
				return BatchStatus.ManagerResolution;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return batch.ScanQueue.UseManagerResolutionQueue && batch.MarkedForManagerResolution;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			// Completion depends on the mark alone; the queue setting is not checked again here.
			return !batch.MarkedForManagerResolution;
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
