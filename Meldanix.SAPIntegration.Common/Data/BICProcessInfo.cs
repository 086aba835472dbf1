using Schema = FenteLor;
using System;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BICProcessInfo
	/// </summary>
	public class BICProcessInfo
	{
		/// <summary>
		/// This enum has the same members and values as BicLogInfo.ActionType, not file formats.
		/// </summary>
		public enum DataFormat
		{
			/// <summary>
			/// The error
			/// </summary>
			Error = -1,
			/// <summary>
			/// The update
			/// </summary>
			Update = 0
		}

		/// <summary>
		/// The reference is readonly, but the row it points to can still be changed through the
		/// setters.
		/// </summary>
		private readonly Schema.sapbicqueue dataObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="BICProcessInfo"/> class.
		/// </summary>
		public BICProcessInfo()
		{
			dataObject = new Schema.sapbicqueue();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BICProcessInfo"/> class.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		public BICProcessInfo(Schema.sapbicqueue dataObject)
		{
			// This wraps the caller's row without copying it, so the setters change that shared
			// row.
			this.dataObject = dataObject;
		}

		/// <summary>
		/// Gets or sets the BIC queue.
		/// </summary>
		/// <value>The BIC queue.</value>
		public long BICQueue
		{
			get => dataObject.bicqueuenum;
			// The value is already a long, so the conversion leaves it unchanged.
			set => dataObject.bicqueuenum = Convert.ToInt64(value);
		}

		/// <summary>
		/// Gets or sets the SAP object.
		/// </summary>
		/// <value>The SAP object.</value>
		public string SAPObject
		{
			get => dataObject.sapobjectid;
			set => dataObject.sapobjectid = value;
		}

		/// <summary>
		/// Gets or sets the transaction date.
		/// </summary>
		/// <value>The transaction date.</value>
		public DateTime TransactionDate
		{
			get => dataObject.transactiondate;
			set => dataObject.transactiondate = value;
		}

		/// <summary>
		/// Gets or sets the name of the bic file.
		/// </summary>
		/// <value>The name of the bic file.</value>
		public string BICFileName
		{
			get => dataObject.bicfilename;
			set => dataObject.bicfilename = value;
		}

		/// <summary>
		/// Gets the data object.
		/// </summary>
		/// <value>The data object.</value>
		public Schema.sapbicqueue DataObject => dataObject;
	}
}
