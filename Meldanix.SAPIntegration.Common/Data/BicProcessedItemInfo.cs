using Schema = FenteLor;
using System;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicProcessedItemInfo
	/// </summary>
	public class BicProcessedItemInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BicProcessedItemInfo"/> class.
		/// </summary>
		public BicProcessedItemInfo()
		{
			dataObject = new Schema.sapbicprqueue();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicProcessedItemInfo"/> class.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		public BicProcessedItemInfo(BicItemInfo dataObject)
		{
			// Fields are copied from the queue item once at construction, so later changes to that
			// item are not reflected here.
			this.dataObject = new Schema.sapbicprqueue();
			this.dataObject.bicqueuenum = dataObject.ID;
			this.dataObject.dataformat = Convert.ToInt64(dataObject.DataFormat);
			this.dataObject.bicfilename = dataObject.FileName;
			this.dataObject.sapobjectid = dataObject.SAPObjectID;
			this.dataObject.transactiondate = dataObject.TransactionDate;
			// saptransactionnum is not copied; it is set later through TransactionId.
			this.dataObject.notified = Convert.ToInt64(dataObject.NotifiedStatus);
		}

		private Schema.sapbicprqueue dataObject;

		/// <summary>
		/// Gets or sets the transaction identifier.
		/// </summary>
		/// <value>The transaction identifier.</value>
		public long TransactionId
		{
			get => dataObject.saptransactionnum;
			set => dataObject.saptransactionnum = value;
		}

		/// <summary>
		/// Gets or sets the data object.
		/// </summary>
		/// <value>The data object.</value>
		public Schema.sapbicprqueue DataObject
		{
			get => dataObject;
			set => dataObject = value;
		}
	}
}
