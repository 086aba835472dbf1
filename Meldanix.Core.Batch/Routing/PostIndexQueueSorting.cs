/*
 * Post-index queue sorting step in the Indexing category. A batch enters only when its scan queue
 * enables UseScanQueuePostIndexSorting. Process does nothing, and post-processing always returns
 * false.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    public class PostIndexQueueSorting : ScanStepBase
    {
		  #region BatchProcessStepBase implementation

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return  BatchStatusCategory.Indexing;
			}
		}
		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.PostIndexQueueSorting;
			}
		}

        public override bool ExecutePreProcessing( Session session, BatchScan batch )
        {
          // The batch must have a scan queue; a null one throws here.
          return batch.ScanQueue.UseScanQueuePostIndexSorting;
        }

        public override void Process( Session session, BatchScan batch )
        {  }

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
