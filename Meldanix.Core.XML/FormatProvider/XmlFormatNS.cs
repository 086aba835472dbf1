using System;

using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// Represents a namespace for an xml format.
	/// </summary>
	public class XmlFormatNS : DataObjectContainer<xmlformatns>
	{
		#region Properties
		
		/// <summary>
		///		Gets or sets the xml format identifier.
		/// </summary>
		public Int64 ID
		{
			// Several namespaces may share one format ID; all of them go into that format's
			// namespace manager.
			get { return dataObject.xmlformatnum; }
			set { dataObject.xmlformatnum = value; }
		}

		/// <summary>
		///		Gets or sets the xml namespace prefix.
		/// </summary>
		public String Prefix
		{
			get { return dataObject.xmlprefix; }
			set { dataObject.xmlprefix = value; }
		}

		/// <summary>
		///		Gets or sets the xml namespace URI.
		/// </summary>
		public String URI
		{
			get { return dataObject.xmluri; }
			set { dataObject.xmluri = value; }
		}
		#endregion
	}

	/// <summary>
	///		Collection of XmlFormatNS objects.
	/// </summary>
	public class XmlFormatNSList : DataObjectList<XmlFormatNS>
	{
	}
}
