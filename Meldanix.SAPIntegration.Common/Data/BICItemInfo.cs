using Schema = FenteLor;
using System;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicItemInfo
	/// </summary>
	public class BicItemInfo
	{
		public enum IDocType
		{
			/// <summary>
			/// The meldanix
			/// </summary>
			Meldanix = -1,
			/// <summary>
			/// The undefined
			/// </summary>
			Undefined = 0,
			/// <summary>
			/// The XML
			/// </summary>
			Xml = 1,
			/// <summary>
			/// The ALE
			/// </summary>
			ALE = 2,
			Index = 3,
			XML = Xml,
			MELDANIX = Meldanix,
		}

		private Schema.sapbicqueue dataObject;
		private string _extension;


		/// <summary>
		/// Notification status
		/// </summary>
		public enum Notified
		{
			/// <summary>
			/// The not_ notified
			/// </summary>
			Not_Notified = 0,
			/// <summary>
			/// The notified
			/// </summary>
			Notified = 1,
			No = 2,
			Yes = 3,
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicItemInfo"/> class.
		/// </summary>
		/// <param name="dataObject">The data object.</param>
		public BicItemInfo(Schema.sapbicqueue dataObject)
		{
			this.dataObject = dataObject;

		}


		/// <summary>
		/// Initializes a new instance of the <see cref="BicItemInfo"/> class.
		/// </summary>
		public BicItemInfo()
		{

			// The DataFormat setter below runs UpdateFileName before fileName is assigned, so it
			// leaves the name unset here; line 75 builds it once the GUID is set.
			dataObject = new Schema.sapbicqueue();
			DataFormat = IDocType.Xml;

			// A new GUID per item keeps queued file names unique; the extension is appended to it,
			// e.g. "<guid>.xml".
			fileName = Guid.NewGuid().ToString();
			UpdateFileName();
			// Transaction dates are stored in UTC.
			dataObject.transactiondate = DateTime.UtcNow;
			// The enum is stored as its numeric value in the long column, so new items start at 0.
			dataObject.notified = Convert.ToInt64(Notified.Not_Notified);

		}



		/// <summary>
		/// Gets the processed path.
		/// </summary>
		/// <value>The processed path.</value>
		public string ProcessedPath => $"{DataAccess.ConfigInfo["bicProcessedPath"]}" +
				$"\\{FileName}";

		/// <summary>
		/// Gets the path.
		/// </summary>
		/// <value>The path.</value>
		public string Path => $"{DataAccess.ConfigInfo["bicPath"]}" +
				$"\\{FileName}";

		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public Int64 ID
		{
			get => dataObject.bicqueuenum;
			set => dataObject.bicqueuenum = value;
		}

		/// <summary>
		/// Gets or sets the name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName
		{
			get => dataObject.bicfilename;
			set => dataObject.bicfilename = value;
		}

		private readonly string fileName;

		/// <summary>
		/// Gets or sets the format of the data.
		/// </summary>
		/// <value>The format of the data.</value>
		public IDocType DataFormat
		{
			// The stored long is cast straight back to the enum, so a number outside the defined
			// members comes back unchanged as an undefined enum value.
			get => (IDocType) dataObject.dataformat;
			set
			{
				dataObject.dataformat = Convert.ToInt64(value);
				// Only Xml and ALE set an extension; Meldanix and Undefined keep whichever
				// extension was set before, or none.
				switch (DataFormat)
				{
					case IDocType.Xml:
						_extension = ".xml";
						break;
					case IDocType.ALE:
						_extension = ".bin";
						break;
				}
				// Every format change rewrites bicfilename from fileName when it is set, so a
				// FileName set by hand is replaced.
				UpdateFileName();
			}
		}

		/// <summary>
		/// Gets or sets the data object.
		/// </summary>
		/// <value>The data object.</value>
		public Schema.sapbicqueue DataObject
		{
			get => dataObject;
			set => dataObject = value;
		}



		/// <summary>
		/// bicfilename is fileName followed by the current extension; a stored name is kept while fileName is unset.
		/// </summary>
		private void UpdateFileName()
		{
			if (fileName == null)
				return;
			dataObject.bicfilename = fileName + _extension;
		}

		/// <summary>
		/// Gets or sets the SAP object identifier.
		/// </summary>
		/// <value>The SAP object identifier.</value>
		public string SAPObjectID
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
		/// Gets or sets the notified status.
		/// </summary>
		/// <value>The notified status.</value>
		public Notified NotifiedStatus
		{
			get => (Notified)dataObject.notified;
			set => dataObject.notified = Convert.ToInt64(value);
		}
	}
}
