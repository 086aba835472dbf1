/*
 * Full-page OCR queue step, tagged with the AnalyzeText product context and the Scanning category.
 * A batch is taken only when it has a saved scan queue with FullPageOCRDocuments set, and
 * EvaluateResults applies the outcome. Success closes the batch. Failure closes it with both flags
 * false and tries to move it to ExceptionNonRetry, which is also one of its linked statuses.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core.Batch.Routing
{
	public class OCRStep : ScanStepBase
	{
		private bool _primary = true;
		private List<BatchStatus> _directLinkedStatuses = new List<BatchStatus>(  new[]
				{
				BatchStatus.OCRProcessing,

				BatchStatus.ExceptionNonRetry
				} );
		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.OCRQueue;
			}
		}
		public bool Primary
		{
			get
			{
				return _primary;
			}
			set
			{
				_primary = value;
			}
		}

		public List<BatchStatus> DirectLinkedStatuses
		{
			get
			{
				return _directLinkedStatuses;
			}
			set
			{
				_directLinkedStatuses = value;
			}
		}

		public override BatchStatusCategory StatusCategory
		{
			get
			{
				return BatchStatusCategory.Scanning;
			}
		}

		public ProductContext ProductContext
		{
			get { return ProductContext.AnalyzeText; }
		}

		#region BatchProcessStepBase implementation

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			// The null and ID checks short-circuit, so a missing queue or one with ID 0 or below
			// yields false before the flag is read.
			return batch.ScanQueue != null && batch.ScanQueue.ID > 0 && batch.ScanQueue.FullPageOCRDocuments;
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

		public override void EvaluateResults( Session session, BatchScan batch, bool result )
		{
			if ( result )
			{
				batch.Close();
			}
			else
			{
				batch.Close( false, false );
				ScanProcessManager.TryTransitionBatchToStatus( session, batch, BatchStatus.ExceptionNonRetry );
			}
		}
	}
}
