using System;

using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	///		Represents an entry in the XML Operation Log
	/// </summary>
	/// <includefile>Core/XML/Source/DataObjects/XmlOperationLog/XmlOperationLog.xml</includefile>
	public class XmlOperationLog : DataObjectContainer<xmloperationlog>
	{
		/// <summary>
		///		Gets or Sets the ID of the log entry.
		/// </summary>
		public Int64 ID
		{
			get	{ return dataObject.xmloplognum; }
			set { dataObject.xmloplognum = value; }
		}

		/// <summary>
		/// 	Gets or Sets the queued count for the the xml archive operation.
		/// </summary>
		public Int64 QueuedCount
		{
			get { return dataObject.queuedcount; }
			set { dataObject.queuedcount = value; }
		}
		
		/// <summary>
		/// 	Gets or Sets the port ID that was used in the archive operation.
		/// </summary>
		public Int64 PortID
		{
			get { return dataObject.portfmtnum; }
			set { dataObject.portfmtnum = value; }
		}

		/// <summary>
		/// Gets or sets the xml format ID for the last xml archive operation.
		/// </summary>
		public long XmlFormatID
		{
			get { return dataObject.xmlformatnum; }
			set { dataObject.xmlformatnum = value; }
		}

		/// <summary>
		/// 	Gets or Sets the keyset type ID for the the xml archive request.
		/// </summary>
		public long KeysetTypeID
		{
			get { return dataObject.keysettablenum; }
			set { dataObject.keysettablenum = value; }
		}

		/// <summary>
		/// 	Gets or Sets the request date for the the xml archive request.
		/// </summary>
		public DateTime RequestDate
		{
			get { return dataObject.requestdate; }
			set { dataObject.requestdate = value; }
		}

		/// <summary>
		/// 	Gets or Sets the error ID for the the xml archive request.
		/// </summary>
		public XmlErrorCodes ErrorID
		{
			// Stored as a number and cast to and from the enum without checks.
			get { return (XmlErrorCodes)dataObject.errornum; }
			set { dataObject.errornum = (Int64)value; }
		}

		/// <summary>
		/// Gets or sets the error message associated with the request.
		/// </summary>
		public String ErrorMsg
		{
			get { return dataObject.errormsg; }
			set { dataObject.errormsg = value; }
		}
	}

	/// <summary>
	///		Collection of xml operation log objects.
	/// </summary>
	public class XmlOperationLogList : DataObjectList<XmlOperationLog>
	{
	}
}
