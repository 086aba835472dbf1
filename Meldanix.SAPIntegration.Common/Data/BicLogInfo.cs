using Schema = FenteLor;
using System;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicLogInfo
	/// </summary>
	public class BicLogInfo
	{
		/// <summary>
		/// The action is stored as the enum's numeric value, -1 or 0, in a long column.
		/// </summary>
		public enum ActionType
		{
			/// <summary>
			/// The error
			/// </summary>
			Error = -1,
			/// <summary>
			/// The update
			/// </summary>
			Update = 0,
			None = 1,
			SUCCESS = 2,
			Unknown = 3,
			ERROR = Error,
			UNKNOWN = Unknown,
		}

		private Schema.sapbiclog dataObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="BicLogInfo"/> class.
		/// </summary>
		public BicLogInfo()
		{
			dataObject = new Schema.sapbiclog();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicLogInfo"/> class.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		public BicLogInfo(Schema.sapbiclog dataObject)
		{
			// This wraps the given row without copying it, so property changes write through to
			// that row.
			this.dataObject = dataObject;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicLogInfo"/> class.
		/// </summary>
		/// <param name="transactionId">The transaction identifier.</param>
		/// <param name="action">The action.</param>
		/// <param name="message">The message.</param>
		public BicLogInfo(Int64 transactionId, ActionType action, string message)
		{
			// The message constructor leaves bicqueuenum and the GUID fields at their defaults.
			dataObject = new Schema.sapbiclog();
			dataObject.saptransactionnum = transactionId;
			dataObject.action = Convert.ToInt64(action);
			dataObject.bicmessage = message;
			// Entry dates are stamped in UTC when the entry is created.
			dataObject.entrydate = DateTime.UtcNow;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicLogInfo"/> class.
		/// </summary>
		/// <param name="transactionId">The transaction identifier.</param>
		/// <param name="action">The action.</param>
		/// <param name="CurrentQueueID">The current queue identifier.</param>
		public BicLogInfo(long transactionId, ActionType action, long CurrentQueueID)
		{
			// The queue constructor records a queue number but no message.
			dataObject = new Schema.sapbiclog();

			dataObject.saptransactionnum = transactionId;
			dataObject.action = Convert.ToInt64(action);
			dataObject.bicqueuenum = CurrentQueueID;
			dataObject.entrydate = DateTime.UtcNow;
		}

		/// <summary>
		/// Gets or sets the SAP unique identifier.
		/// </summary>
		/// <value>The SAP unique identifier.</value>
		public string SapGUID
		{
			get => dataObject.sapguid;
			set => dataObject.sapguid = value;
		}

		/// <summary>
		/// Gets or sets the OnBase unique identifier.
		/// </summary>
		/// <value>The OnBase unique identifier.</value>
		public string OnBaseGUID
		{
			get => dataObject.onbaseguid;
			set => dataObject.onbaseguid = value;
		}

		/// <summary>
		/// Gets or sets the document identifier.
		/// </summary>
		/// <value>The document identifier.</value>
		public Int64 DocID
		{
			get => dataObject.itemnum;
			set => dataObject.itemnum = value;
		}

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message
		{
			get => dataObject.bicmessage;
			set => dataObject.bicmessage = value;
		}

		/// <summary>
		/// Gets or sets the BIC queue identifier.
		/// </summary>
		/// <value>The BIC queue identifier.</value>
		public Int64 BICQueueID
		{
			get => dataObject.bicqueuenum;
			set => dataObject.bicqueuenum = value;
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		public ActionType Type
		{
			// A stored action value other than -1 or 0 is cast to an enum value with no named
			// member.
			get => (ActionType)dataObject.action;
			set => dataObject.action = Convert.ToInt64(value);
		}

		/// <summary>
		/// Gets or sets the transaction identifier.
		/// </summary>
		/// <value>The transaction identifier.</value>
		public Int64 TransactionID
		{
			get => dataObject.saptransactionnum;
			set => dataObject.saptransactionnum = value;
		}

		/// <summary>
		/// Gets or sets the entry date.
		/// </summary>
		/// <value>The entry date.</value>
		public DateTime EntryDate
		{
			get => dataObject.entrydate;
			set => dataObject.entrydate = value;
		}

		/// <summary>
		/// Gets or sets the data object.
		/// </summary>
		/// <value>The data object.</value>
		public Schema.sapbiclog DataObject
		{
			get => dataObject;
			set => dataObject = value;
		}
	}
}
