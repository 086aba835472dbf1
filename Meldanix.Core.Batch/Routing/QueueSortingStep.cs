/*
 * Queue sorting step in the Indexing category. A batch enters when its scan queue enables
 * UseQueueSortingQueue, and nothing runs in Process. Post-processing reports done only while the
 * batch holds no configuration-processing lock.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class QueueSortingStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Indexing;
			}
		}
		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.QueueSorting;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			// Needs a non-null ScanQueue.
			return batch.ScanQueue.UseQueueSortingQueue;
		}

		public override void Process( Session session, BatchScan batch )
		{}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			LockableItem warninglockItem = null;
			return !batch.IsLocked( LockType.ConfigurationProcessing, out warninglockItem );
		}

		public override void ForceTransitionAndReset()
		{
		}
		#endregion
	}
}
