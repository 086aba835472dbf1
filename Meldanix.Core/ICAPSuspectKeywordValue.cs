/*
 * Holds one aisuspectkeys record: an OCR read value for a keyword type on a given batch, document
 * and page, with its zone rectangle, a corrected value and a suspect marker. Unlike the other
 * properties, ID and DataSourceName are kept on the object itself rather than in the wrapped
 * record's columns.
 */
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public class ICAPSuspectKeywordValue : DataObjectContainer<aisuspectkeys>, IDatasourceState, IDataIndexedById
	{
		#region Initializer

		public ICAPSuspectKeywordValue(){}

		#endregion

		#region Standard Properties

		public long ID
		{
			// An auto-property, so the ID lives only on this object and is never written to a
			// column of the wrapped record.
			get;
			set;
		}

		public long BatchID
		{
			get{return base.dataObject.batchnum;}
			set{base.dataObject.batchnum = value;}
		}

		public long DocumentID
		{
			get{return base.dataObject.itemnum;}
			set{base.dataObject.itemnum = value;}
		}

		public long PageID
		{
			get{return base.dataObject.itempagenum;}
			set{base.dataObject.itempagenum = value;}
		}

		public long KeywordTypeID
		{
			get{return base.dataObject.keytypenum;}
			set{base.dataObject.keytypenum = value;}
		}

		public string OCRReadValue
		{
			get{return base.dataObject.ocrreadvalue;}
			set{base.dataObject.ocrreadvalue = value;}
		}

		/// <summary>
		/// Zone edges are four separate longs; nothing here checks that left is below right or top
		/// below bottom.
		/// </summary>
		public long ZoneLeft
		{
			get{return base.dataObject.zoneleft;}
			set{base.dataObject.zoneleft = value;}
		}

		public long ZoneTop
		{
			get{return base.dataObject.zonetop;}
			set{base.dataObject.zonetop = value;}
		}

		public long ZoneRight
		{
			get{return base.dataObject.zoneright;}
			set{base.dataObject.zoneright = value;}
		}

		public long ZoneBottom
		{
			get{return base.dataObject.zonebottom;}
			set{base.dataObject.zonebottom = value;}
		}

		public long RecordNum
		{
			get{return base.dataObject.recordnum;}
			set{base.dataObject.recordnum = value;}
		}

		/// <summary>
		/// Kept in its own column next to OCRReadValue, so setting a corrected value leaves the
		/// original read text unchanged.
		/// </summary>
		public string UpdatedValue
		{
			get{return base.dataObject.updatedvalue;}
			set{base.dataObject.updatedvalue = value;}
		}

		public long SuspectValue
		{
			get{return base.dataObject.suspectvalue;}
			set{base.dataObject.suspectvalue = value;}
		}

		public long RegularExpressionID
		{
			get{return base.dataObject.zoneregexnum;}
			set{base.dataObject.zoneregexnum = value;}
		}

		public string LineItemExtractData
		{
			get{ return base.dataObject.lineitemextractdata; }
			set{ base.dataObject.lineitemextractdata = value; }
		}

		/// <summary>
		/// Like ID, DataSourceName is held outside the record; the field is null until set.
		/// </summary>
		private string _datasourceName;
		public string DataSourceName
		{
			get{return _datasourceName;}
			set{_datasourceName = value;}
		}

		#endregion
	}
}
