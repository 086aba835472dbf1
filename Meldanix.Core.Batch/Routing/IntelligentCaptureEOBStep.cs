/*
 * Queue step for EOB intelligent capture, tagged with the RemittanceAdvice product context. A
 * batch is accepted only when its scan queue has IntelligentCaptureEOBQueue set. Process and
 * post-processing do nothing, and EvaluateResults applies the outcome. A true result closes the
 * batch; a false one closes it with both flags false and then tries to move it to UnIndexedState.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core.Batch.Routing
{
	public class IntelligentCaptureEOBStep : ScanStepBase
	{
		private bool _primary = true;
		/// <summary>
		/// Linked to the EOB processing status handled by IntelligentCaptureEOBInProgressStep; the
		/// setter swaps out the whole list.
		/// </summary>
		private List<BatchStatus> _directLinkedStatuses = new List<BatchStatus>(  new[]	{  BatchStatus.IntelligentCaptureEOBProcessing } );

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
				return BatchStatus.IntelligentCaptureEOBQueue;
			}
		}

		public ProductContext ProductContext
		{
			get { return ProductContext.RemittanceAdvice; }
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			return batch.ScanQueue.IntelligentCaptureEOBQueue;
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
				ScanProcessManager.TryTransitionBatchToStatus( session, batch, BatchStatus.UnIndexedState );
			}
		}
	}
}
