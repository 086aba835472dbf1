using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// Xml Data Port Database Object
	/// </summary>
	public class XmlDataPort : DataObjectContainer<xmldataport>
	{
		#region Properties

		/// <summary>
		/// Gets the xml archive port ID.
		/// </summary>
		public Int64 ID
		{
			// The port ID and the port-format ID are read from the same column.
			get { return dataObject.portfmtnum; }
		}

		/// <summary>
		/// Gets the xml archive port name.
		/// </summary>
		public String Name
		{
			get { return dataObject.portfmtname; }
		}

		/// <summary>
		/// Gets the disk group for the port.
		/// </summary>
		public Int64 DiskGroupNum
		{
			get { return dataObject.diskgroupnum; }
		}

		/// <summary>
		/// Gets the Unidentified DocType for the port.
		/// </summary>
		public Int64 UnidentifiedDt
		{
			get { return dataObject.uniditemtypenum; }
		}

		/// <summary>
		/// Gets the extra flags.
		/// </summary>
		public Int64 Flags
		{
			// Bit 2 archives one document for each index data entry, and bit 4 gives the port
			// every format.
			get { return dataObject.flags; }
		}

		/// <summary>
		/// Gets or sets a list of formats defined under the port.
		/// </summary>
		public XmlFormatList Formats
		{
			get { return _formats; } set { _formats = value; }
		}
		private XmlFormatList _formats;	
		#endregion
	}

	public class XmlDataPortList : DataObjectList<XmlDataPort>
	{
	}
}
