using System;
using Meldanix.Core.XML.FormatProvider;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// 	The Xml Index data values collector
	/// </summary>
	/// <remarks>
	/// This object should be used any time XML index values are passed
	/// to the RecordXmlDocument or GetXmlFormat methods.
	/// </remarks>
	public class XmlIndexData
	{
		#region Private Variables

		private XmlFormat           _format;
		private XmlIndexValue       _document;
		private XmlIndexValue       _date;
		private XmlIndexValue       _dateFormat;
		/// <summary>
		/// Arrays of index values as built from a format's keyword and attribute XPaths.
		/// </summary>
		private XmlIndexValue[]		_keywords;
		private XmlIndexValue[]		_attributes;
		/// <summary>
		/// Keyset groups where each keyset holds its own keyword records in sequence order.
		/// </summary>
		private XmlKeysetValues[]	_keyGroups;
		private XmlKeysetValues[]	_autoFillKeysets;
		private Int64				_diskGroupID;
		/// <summary>
		/// Set from the archive port so that unrecognized documents can still be archived.
		/// </summary>
		private Int64				_unidentifiedDt;

		#endregion
		#region Public Properties

		/// <summary>
		/// 	Gets and sets the xml format definition for the document.
		/// </summary>
		public XmlFormat Format
		{
			get { return _format; }
			set { _format = value; }
		}

		/// <summary>
		/// 	Gets and sets the xml document value indexing information.
		/// </summary>
		public XmlIndexValue Document
		{
			get { return _document; }
			set { _document = value; }
		}

		/// <summary>
		/// 	Gets and sets the document date indexing information.
		/// </summary>        
		public XmlIndexValue Date
		{
			get { return _date; }
			set { _date = value; }
		}

		/// <summary>
		/// 	Gets and sets document date format indexing information.
		/// </summary>
		public XmlIndexValue DateFormat
		{
			get { return _dateFormat; }
			set { _dateFormat = value; }
		}

		/// <summary>
		/// 	Gets and sets the xml keywords indexing information.
		/// </summary>
		public XmlIndexValue[] Keywords
		{
			get { return _keywords; }
			set { _keywords = value; }
		}

		/// <summary>
		/// 	Gets and sets the xml attributes indexing information.
		/// </summary>
		public XmlIndexValue[] Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		/// <summary>
		/// 	Gets and sets the xml keysets indexing information.
		/// </summary>
		public XmlKeysetValues[] KeyGroups
		{
			get { return _keyGroups; }
			set { _keyGroups = value; }
		}

		/// <summary>
		/// Gets and sets the xml keysets indexing information.
		/// </summary>
		public XmlKeysetValues[] AutoFillKeysets
		{
			get { return _autoFillKeysets; }
			set { _autoFillKeysets = value; }
		}

		/// <summary>
		/// Gets and sets the DiskGroup to be used for archiving.
		/// </summary>
		public Int64 DiskGroupID
		{
			get { return _diskGroupID; }
			set { _diskGroupID = value; }
		}

		/// <summary>
		/// Gets and sets the UnidentifiedDt to be used for archiving.
		/// </summary>
		public Int64 UnidentifiedDt
		{
			get { return _unidentifiedDt; }
			set { _unidentifiedDt = value; }
		}
		#endregion
	}
}
