/*
 * Exposes one datacapturestats record as typed properties, each reading and writing one column of
 * the wrapped object. It keeps a document's current and original item, type and page count,
 * alongside process, batch, queue, timing, OCR character count and capture machine details. No
 * property computes or validates anything except the boolean conversion.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class DataCaptureLogTransaction : DataObjectContainer<datacapturestats>, IDataIndexedById
	{
		#region Initializer

		public DataCaptureLogTransaction(){}

		#endregion

		#region Standard Properties

		public long ID
		{
			// ID maps to the record's own key column, while DocumentID maps to the item number, so
			// the two are different ids.
			get{return base.dataObject.datacapstatsnum;}
			set{base.dataObject.datacapstatsnum = value;}
		}

		public long DocumentID
		{
			get{return base.dataObject.itemnum;}
			set{base.dataObject.itemnum = value;}
		}

		public long PageCount
		{
			get{return base.dataObject.pagecount;}
			set{base.dataObject.pagecount = value;}
		}

		public long DocumentTypeID
		{
			get{return base.dataObject.itemtypenum;}
			set{base.dataObject.itemtypenum = value;}
		}

		public long CaptureProcessID
		{
			get{return base.dataObject.captureprocessid;}
			set{base.dataObject.captureprocessid = value;}
		}

		public string CaptureProcessName
		{
			get{return base.dataObject.captureprocessname;}
			set{base.dataObject.captureprocessname = value;}
		}

		public long CaptureProcessStatus
		{
			get{return base.dataObject.captureprocessstatus;}
			set{base.dataObject.captureprocessstatus = value;}
		}

		public long PagesProcessed
		{
			get{return base.dataObject.pagesprocessed;}
			set{base.dataObject.pagesprocessed = value;}
		}

		public long BatchID
		{
			get{return base.dataObject.batchnum;}
			set{base.dataObject.batchnum = value;}
		}

		public long ScanQueueID
		{
			get{return base.dataObject.queuenum;}
			set{base.dataObject.queuenum = value;}
		}

		/// <summary>
		/// The Original properties keep the item number, page count and type apart from DocumentID,
		/// PageCount and DocumentTypeID, so one record can hold both sets.
		/// </summary>
		public long OriginalDocumentID
		{
			get{return base.dataObject.originalitemnum;}
			set{base.dataObject.originalitemnum = value;}
		}

		public long OrignalPageCount
		{
			get{return base.dataObject.originalpagecount;}
			set{base.dataObject.originalpagecount = value;}
		}

		public long OriginalDocumentTypeID
		{
			get{return base.dataObject.originalitemtypenum;}
			set{base.dataObject.originalitemtypenum = value;}
		}

		/// <summary>
		/// Both times are stored as given, and nothing here keeps the end time after the start
		/// time.
		/// </summary>
		public DateTime StartProcessingTime
		{
			get{return base.dataObject.startprocessttime;}
			set{base.dataObject.startprocessttime = value;}
		}

		public DateTime EndProcessingTime
		{
			get{return base.dataObject.endprocesstime;}
			set{base.dataObject.endprocesstime = value;}
		}

		/// <summary>
		/// The total and the per-page average are stored separately; nothing here derives the
		/// average from the total and PageCount.
		/// </summary>
		public long TotalDocumentOCRCharactersCount
		{
			get{return base.dataObject.totalocrchars;}
			set{base.dataObject.totalocrchars = value;}
		}

		public long AverageOCRCharactersPerPageCount
		{
			get{return base.dataObject.avgocrcharsperpage;}
			set{base.dataObject.avgocrcharsperpage = value;}
		}

		public string DataCaptureServerName
		{
			get{return base.dataObject.capturemachinename;}
			set{base.dataObject.capturemachinename = value;}
		}

		public bool IsDataCaptureServerVirtualMachine
		{
			// Stored as an integer column: Convert.ToBoolean maps 0 to false and any other value
			// to true, and the setter writes true as 1 and false as 0.
			get{return Convert.ToBoolean(base.dataObject.terminalsession);}
			set{base.dataObject.terminalsession = Convert.ToInt64(value);}
		}

		public long DataCaptureServerProcessID
		{
			get{return base.dataObject.processid;}
			set{base.dataObject.processid = value;}
		}

		#endregion
	}
}
