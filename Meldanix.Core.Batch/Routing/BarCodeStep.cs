using Meldanix.Common.Core;
using Meldanix.Core.License;

namespace Meldanix.Core.Batch.Routing
{
	/// <summary>
	/// The Barcode ProcessStep for processing a <see cref="BatchScan"/> that will be handle by OnBase.Barcodes
	/// </summary>
	public class BarCodeStep : ScanStepBase
	{
		#region Overrides of ScanStepBase
		/// <summary>
		/// Gets the BatchStatus that matches the ProcessStep.
		/// </summary>
		public override BatchStatus BatchStatus
		{
			get
			{
				return BatchStatus.BarCode;
			}
		}

		/// <summary>
		/// Gets the Category of this BatchStatus
		/// </summary>
		public override BatchStatusCategory StatusCategory
		{
			get
			{
				// Restricted category; TransitionTo ignores it.
				return BatchStatusCategory.Restricted;
			}
		}

		/// <summary>
		/// Entry conditions for the <see cref="BarCodeStep" /> ProcessStep.
		/// </summary>
		public override bool ExecutePreProcessing(Session session, BatchScan batch)
		{
			// The queue check runs first, so a queue without barcode processing never triggers a
			// license lookup.
			if (!batch.ScanQueue.BarcodeQueue)
				return false;

			// The license manager is looked up per data source, so licensing can differ between
			// data sources.
			LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
			// The batch is refused when Barcodes is unlicensed, even if the queue asks for barcode
			// processing.
			return licenseManager.IsProductLicensed(ProductType.Barcodes);
		}

		/// <summary>
		/// Processing for the <see cref="BarCodeStep" /> ProcessStep.
		/// </summary>
		public override void Process(Session session, BatchScan batch)
		{
			// No work is done in this step itself.
			return;
		}

		/// <summary>
		/// Exit conditions for the <see cref="BarCodeStep" /> ProcessStep.
		/// </summary>
		/// <returns></returns>
		public override bool ExecutePostProcessing(Session session, BatchScan batch)
		{
			// The batch stays here until BarcodeProcessingCompleted is set elsewhere.
			return batch.BarcodeProcessingCompleted;
		}

		/// <summary>
		/// This method is of no consequence.  Used for cases when the batch should be pushed into another state.
		/// </summary>
		public override void ForceTransitionAndReset() { }
		#endregion
	}
}
