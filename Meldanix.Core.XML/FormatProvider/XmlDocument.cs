using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// Represents an XML document recorded in the XML index.
	/// </summary>
	/// <includefile>Core/XML/Source/DataObjects/XmlDocument/XmlDocument.xml</includefile>
	public class XmlDocument : 
		DataObjectContainer<xmldocument>
	{
		#region Properties

		/// <summary>
		/// The unique ID for this index transaction.
		/// </summary>
		public Int64 XmlDocID
		{
			get	{ return dataObject.xmldocnum; }
			set	{ dataObject.xmldocnum = value; }
		}

		/// <summary>
		/// The ID of the document index definition that was used to 
		/// create the indexed entry.
		/// </summary>
		public Int64 ItemID
		{
			get { return dataObject.itemnum; }
			set { dataObject.itemnum = value; }
		}

		/// <summary>
		/// The Document Revision that was used to arhive the document.
		/// </summary>
		public Int64 DocRevID
		{
			get { return dataObject.docrevnum; }
			set { dataObject.docrevnum = value; }
		}

		/// <summary>
		/// The Document Type that was used to archive the document.
		/// </summary>
		public Int64 DocTypeID
		{
			// Unlike the other properties this value sits only in memory and is not stored in the
			// data object.
			get { return _docTypeID; }
			set { _docTypeID = value; }
		}
		private Int64 _docTypeID;

		/// <summary>
		/// The File Type that was used by thte index engine to create the
		/// current document.
		/// </summary>
		public Int64 FileTypeID
		{
			get { return dataObject.filetypenum; }
			set { dataObject.filetypenum = value; }
		}

		/// <summary>
		/// The format used to archive the document.
		/// </summary>
		public Int64 XmlFormatID
		{
			get { return dataObject.xmlformatnum; }
			set { dataObject.xmlformatnum = value; }
		}

		/// <summary>
		/// Bit flag property providing Delete and Visible options
		/// </summary>
		public Int64 Flags
		{
			// Flag bits that mark the record as deleted or visible.
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}
		#endregion
	}
	
	/// <summary>
	/// Represents a list of xml archives
	/// </summary>
	/// <includefile>Core/XML/Source/DataObjects/XmlDocument/XmlDocumentList.xml</includefile>
	public class XmlDocumentList : DataObjectList<XmlDocument> { }
}
