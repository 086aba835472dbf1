using System;
using Meldanix.Core.XML.FormatProvider;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// 	The Xml Keyset Value data object.
	/// </summary>
	public class XmlKeysetValues
	{
		#region Private Variables

		private Int64 _keysettablenum;
		private String _primaryValue;
		/// <summary>
		/// Set only for auto-fill keysets; zero for the others.
		/// </summary>
		private Int64 _parsefilenum;
		private String _xpath;
		/// <summary>
		/// Ordered by keyword sequence number within the keyset.
		/// </summary>
		private XmlIndexValue[] _records;

		#endregion

		#region Public Properties

		/// <summary>
		/// 	Gets and sets the id of the keyset type.
		/// </summary>
		public Int64 KeysetTypeID
		{
			get { return _keysettablenum; }
			set { _keysettablenum = value; }
		}

		/// <summary>
		/// 	Gets and sets the primary value of the keyset.
		/// </summary>
		public String PrimaryValue
		{
			get { return _primaryValue; }
			set { _primaryValue = value; }
		}

		/// <summary>
		/// Gets and sets the parseFileNumber.
		/// </summary>
		public Int64 ProcessorID 
		{
			get { return _parsefilenum; }
			set { _parsefilenum = value; }
		}

		/// <summary>
		/// 	Gets and sets the xpath of the keyset values.
		/// </summary>
		public String XPath
		{
			get { return _xpath; }
			set { _xpath = value; }
		}

		/// <summary>
		/// 	Gets and sets the records of the keyset type.
		/// </summary>
		public XmlIndexValue[] Records
		{
			get	{ return _records; }
			set	{ _records = value; }
		}
		#endregion
	}
}
