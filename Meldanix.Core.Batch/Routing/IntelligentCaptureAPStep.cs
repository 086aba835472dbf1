/*
 * Queue step for accounts-payable intelligent capture, tagged with the AccountsPayable product
 * context. A batch is accepted only when its scan queue has IntelligentCaptureAPQueue set. Process
 * and post-processing do nothing, and EvaluateResults applies the outcome. A true result closes
 * the batch. A false one closes it with two false flags and then tries to move it to
 * UnIndexedState.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core.Batch.Routing
{
	public class IntelligentCaptureAPStep : ScanStepBase
	{
		private bool _primary = true;
		/// <summary>
		/// Starts with the single processing status that follows this queue status; the setter
		/// replaces the whole list rather than adding to it.
		/// </summary>
		private List<BatchStatus> _directLinkedStatuses = new List<BatchStatus>(  new[] {  BatchStatus.IntelligentCaptureAPProcessing } );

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

		public override void EvaluateResults( Session session, BatchScan batch, bool result )
		{
			if ( result )
			{
				batch.Close();
			}
			else
			{
				batch.Close( false, false );
				// On failure the batch is closed first, and only then is the move to
				// UnIndexedState attempted.
				ScanProcessManager.TryTransitionBatchToStatus( session, batch, BatchStatus.UnIndexedState );
			}
		}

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
				return BatchStatus.IntelligentCaptureAPQueue;
			}
		}

		public ProductContext ProductContext
		{
			get { return ProductContext.AccountsPayable; }
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return batch.ScanQueue.IntelligentCaptureAPQueue;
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
