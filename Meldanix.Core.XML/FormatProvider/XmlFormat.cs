using System;
using System.Xml;

using Meldanix.Common;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// Represents an XML format index identifier.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This object is a direct representation of the data stored
	/// in the obxmlformat table and provides the implementation for
	/// the load methods.  Please use this object when communicating
	/// directly with OnBaseWeb and the legacy XML methods.
	/// </para>
	/// </remarks>
	public class XmlFormat : 
		DataObjectContainer<obxmlformat>, IDataIndexed
	{
		#region Constructors

		/// <summary>
		///		Creates a new instance of the XmlFormat class.
		/// </summary>
		public XmlFormat() { }

		/// <summary>
		/// Creates a new instance of the XmlFormat class containing the specified identification.
		/// </summary>
		/// <param name="id">The xml format.</param>
		/// <param name="itemTypeID">Document Type for archiving.</param>
		public XmlFormat(Int64 id, Int64 itemTypeID)
		{
			// Used to build the unknown-format placeholder, which has no name, definitions or
			// namespace manager.
			dataObject.xmlformatnum = id;
			dataObject.itemtypenum = itemTypeID;
		}
		#endregion

		#region Properties
		
		/// <summary>
		///		Gets the xml format identifier.
		/// </summary>
		public Int64 ID
		{
			get { return dataObject.xmlformatnum; }
		}

		/// <summary>
		/// Gets and Sets the document type ID.
		/// </summary>
		public Int64 ItemTypeID
		{
			get { return dataObject.itemtypenum; }
			set { dataObject.itemtypenum = value; }
		}

		/// <summary>
		///		Gets the xml format name.
		/// </summary>
		public String Name
		{
			get { return dataObject.ediname; }
		}

		/// <summary>
		///		Gets the xml date format.
		/// </summary>
		public String DefaultDateFormat
		{
			get { return dataObject.xmldateformat; }
		}

		/// <summary>
		///		Gets or sets a list of xml paths found in the format definitions list.
		/// </summary>
		public XPathGroups XPaths
		{
			get { return _xpaths; }
			set { _xpaths = value; }
		}
		/// <summary>
		/// Null until the format definitions are assigned to it; after that it holds the grouped
		/// XPaths.
		/// </summary>
		private XPathGroups	_xpaths;

		/// <summary>
		///		Gets or sets a namespace manager for the xml format. Used
		///		in parsing applications.
		/// </summary>
		public XmlNamespaceManager NamespaceManager
		{
			get { return _nsManager; }
			set { _nsManager = value; }
		}
		/// <summary>
		/// Stays null when the format has no namespaces defined.
		/// </summary>
		private XmlNamespaceManager _nsManager;

		/// <summary>
		///		Gets and Sets the default File Type ID associated with this format.
		/// </summary>
		public Int64 DefaultFileTypeID
		{
			get { return dataObject.filetypenum; }
			set { dataObject.filetypenum = value; }
		}
		#endregion
	}

	/// <summary>
	///		Collection of XmlFormat objects.
	/// </summary>
	public class XmlFormatList : DataObjectList<XmlFormat>
	{
	}
}
