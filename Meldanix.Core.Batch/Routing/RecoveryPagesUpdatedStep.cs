/*
 * Pages-updated recovery status in the Abandoned category. It links the other recovery statuses
 * and purge-in-progress to itself. Like them, it accepts every batch, runs nothing in Process and
 * never reports completion from post-processing.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class RecoveryPagesUpdatedStep : ScanStepBase
	{
		#region BatchProcessStepBase implementation

		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.PagesUpdated;
			}
		}

		/// <summary>
		/// Unlike the capture and OCR steps, Primary starts false here because the field has no
		/// initializer.
		/// </summary>
		private bool _primary;
		/// <summary>
		/// The setter replaces this whole list rather than merging into it.
		/// </summary>
		private List<BatchStatus> _directLinkedStatuses = new List<BatchStatus>(  new[]
				{
				BatchStatus.DocumentsUpdated,
				BatchStatus.FullCopy,
				BatchStatus.PartialCopy, 
				BatchStatus.PurgeInProgress
				} );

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
				return  BatchStatusCategory.Abandoned;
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
