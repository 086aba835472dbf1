using System;

using Meldanix.Data;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// Represents a definition setting for xml name tag
	/// and its associated type.
	/// </summary>
	[VirtualColumn("seqnum", DataType.Long, Property="_seqNum")]
	public class XmlFormatDef : DataObjectContainer<xmlformatdef>
	{
		#region Properties

		/// <summary>
		///	Gets the xml format.
		/// </summary>
		public Int64 XmlFormatID
		{
			get { return dataObject.xmlformatnum; }
		}

		/// <summary>
		///	Gets the tag type.  Tag types defined by <see cref="XmlTagType">Tag Types</see>.
		/// </summary>
		public XmlTagType TagType
		{
			// Casts the stored number directly, so an unknown value gives an undefined enum
			// member.
			get { return (XmlTagType)(dataObject.tagtype); }
		}

		/// <summary>
		///	Gets additional value information related to the definition.
		/// </summary>
		public Int64 Value1
		{
			// Meaning depends on the tag type: a keyword or keyset type ID.
			get { return dataObject.tagnum1; }
		}

		/// <summary>
		///	Gets additional value information related to the definition.
		/// </summary>
		public Int64 Value2
		{
			// Zero for standalone entries; otherwise the keyset this keyword belongs to, or the
			// processor for an auto-fill keyset.
			get { return dataObject.tagnum2; }
		}

		/// <summary>
		///	Gets the xml path.
		/// </summary>
		public String XPath
		{
			get { return dataObject.xpath; }
		}

		///	<summary>Gets the sequence number of the keyword in a keyword keyset.</summary>
		public long SequenceNumber { get { return _seqNum; } }
		/// <summary>
		/// Filled from the joined seqnum column through the VirtualColumn attribute; stays zero
		/// when the join finds no row.
		/// </summary>
		private Int64 _seqNum;
		#endregion
	}

	/// <summary>
	///		Collection of XmlFormatDef objects.
	/// </summary>
	public class XmlFormatDefList : DataObjectList<XmlFormatDef>
	{
	}
}
