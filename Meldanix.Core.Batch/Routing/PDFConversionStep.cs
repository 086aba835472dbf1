/*
 * PDF conversion queue step in the Indexing category. Pre-processing accepts a batch when its scan
 * queue has ConvertToPDF set, and Process calls the private conversion routine. Post-processing
 * reports done only when the batch holds no configuration-processing lock.
 */
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
	public class PDFConversionStep : ScanStepBase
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
				return BatchStatus.PDFConversionQueue;
			}
		}

		public override bool ExecutePreProcessing( Session session, BatchScan batch )
		{
			try
			{
				// Any exception from validate, such as one from a null ScanQueue, reaches the
				// caller unchanged.
				return validate( batch );
			}
			catch
			{
				throw;
			}
		}

		public override void Process( Session session, BatchScan batch )
		{
			try
			{
				convertToPDF();
			}
			catch
			{
				throw;
			}
		}

		public override bool ExecutePostProcessing( Session session, BatchScan batch )
		{
			LockableItem warninglockItem = null;
			return !batch.IsLocked( LockType.ConfigurationProcessing, out warninglockItem );
		}

		public override void ForceTransitionAndReset()
		{}

		private bool validate( BatchScan batch )
		{
			bool result = false;
			if ( batch.ScanQueue.ConvertToPDF )
			{
				result = true;
			}

			return result;
		}

		private void convertToPDF()
		{}

		#endregion
	}
}
