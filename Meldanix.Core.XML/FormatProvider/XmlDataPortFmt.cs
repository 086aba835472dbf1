using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	public class XmlDataPortFmt : DataObjectContainer<xmldataportfmt>
	{
		/// <summary>
		/// Gets the main Archive ID.
		/// </summary>
		public Int64 ID
		{
			// This matches XmlDataPort.ID, and that match links a port to its formats.
			get { return dataObject.portfmtnum; } 
		}

		/// <summary>
		/// Gets the xml format ID.
		/// </summary>
		public Int64 XmlFormatID
		{
			get { return dataObject.xmlformatnum; }
		}
	}
	
	public class XmlDataPortFmtList : DataObjectList<XmlDataPortFmt>
	{
		/// <summary>
		/// Finds the port referenced by the given id.
		/// </summary>
		/// <param name="id">ID of the xml port.</param>
		/// <returns>The XmlPortFmt object having the matching id.</returns>
		internal XmlDataPortFmt FromID(Int64 id)
		{
			// Only the first matching row is returned; callers remove it to reach the next one.
			return Find(delegate(XmlDataPortFmt o) { return (o.ID == id); });
		}
	}
}
