using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// A collection of scanned barcodes by page.
	/// </summary>
	/// <remarks>
	/// PDF does not support the concept of a barcode. However, multiple barcodes located on the same page are 
	/// considered to be one entity per page. Therefore, each instance of this class represents all of the barcode
	/// data found on the page.
	/// </remarks>
	public class BarcodePage : UnityObject
	{
		#region Public Properties
		public Int32 Count { get; internal set; }
		public KeywordRecordList CurrentKeywordRecords { get; internal set; }
		public Boolean DeletePage { get; internal set; }
		public DocumentType DocumentType
		{
			get
			{
				return Application.Core.DocumentTypes.Find(DocumentTypeID);
			}
		}
		public Boolean NewPage { get; internal set; }
		public KeywordList UniquenessKeywords { get; internal set; }
		#endregion

		#region Internal Properties
		internal BarcodeFieldList BarcodeDocumentTypeFields { get; set; }
		internal Int64 DocumentTypeID { get; set; }
		#endregion

		#region Constructors and Destructors
		internal BarcodePage( Application app, Int32 count, Boolean newPage, Boolean deletePage, Int64 documentTypeID,
				KeywordRecordList currentKeywordRecords, KeywordList uniquenessKeywords, BarcodeFieldList barcodeDocTypeFields )
			: base( app )
		{
			this.Count = count;
			this.NewPage = newPage;
			this.DeletePage = deletePage;
			this.DocumentTypeID = documentTypeID;
			this.CurrentKeywordRecords = currentKeywordRecords;
			this.UniquenessKeywords = uniquenessKeywords;

			this.BarcodeDocumentTypeFields = barcodeDocTypeFields;
		}

		/// <summary>
		/// Leaves BarcodeDocumentTypeFields null, and then both lookup methods throw.
		/// </summary>
		internal BarcodePage( Application app )
			: base( app )
		{

		}
		#endregion

		#region Public Procedures

		/// <summary>
		/// Evaluation is deferred. A field whose type ID is not found gives whatever DocumentType
		/// returns for it, possibly null.
		/// </summary>
		public IEnumerable<DocumentType> GetAllMappedDocumentTypes(String idString)
		{
			return BarcodeDocumentTypeFields.FindAll(b => b.MatchesID(idString)).Select(bcf => bcf.DocumentType);
		}

		public DocumentType GetMappedDocumentType(String idString)
		{
			// if there are multiple mapped doc types we just return the first one
			BarcodeField barcodeDocTypeField = this.BarcodeDocumentTypeFields.Find(b => b.MatchesID(idString));
			return barcodeDocTypeField == null ? null : barcodeDocTypeField.DocumentType;
		}

		#endregion Public Procedures
	}
}
