/*
 * Builds four fixed column layouts for the report capture monitoring grids: batches, requests,
 * request parameters and request errors. The static constructor creates each layout by chaining
 * AddDisplayColumn calls, so columns are added in the order they appear in the chain. Each column
 * pairs a binding name with a header looked up by resource key. Each column is auto sized, and all
 * but one have wrapping turned off. The read-only properties return the same shared instances on
 * every call, so any change a caller makes to a returned list is seen by every later caller.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;

using Meldanix.Common.Canvas;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportCapture.UI
{
	// SEE ReportCaptureBatch for the values used in these columns
	public static class RCDisplayColumns
	{
		/// <summary>
		/// Column names must match property names on RCUIBatchRequest (for example
		/// ReqInitiationDateTime, DocumentsExpected) for the values to bind.
		/// </summary>
		public static DisplayColumnList BatchList { get  {return _rcBatchList;}  }
		/// <summary>
		/// Layout for request rows. Unlike the batch layout, its LastUpdatedDateTime column sets
		/// IsDateTime to true.
		/// </summary>
		public static DisplayColumnList RequestList  { get { return _rcRequestList; }  } 
		/// <summary>
		/// Layout for request parameters, with three columns in this order: Sequence, Name and
		/// Value.
		/// </summary>
		public static DisplayColumnList ReqParamList { get { return _rcReqParamList; } } 
		/// <summary>
		/// Layout for request errors. Its Sequence column reuses the same header key as the request
		/// and parameter layouts.
		/// </summary>
		public static DisplayColumnList ReqErrorList { get { return _rcReqErrorList; } } 

		/// <summary>
		/// These fields are assigned only in the static constructor. The properties have no
		/// setters, so code outside this class cannot replace these references.
		/// </summary>
		private static DisplayColumnList _rcBatchList;
		private static DisplayColumnList _rcRequestList;
		private static DisplayColumnList _rcReqParamList;
		private static DisplayColumnList _rcReqErrorList;

		/// <summary>
		/// Built once per application domain. Header text comes from Strings when first used, so
		/// later culture changes do not alter these headers.
		/// </summary>
		static RCDisplayColumns()
		{
			// Ten columns, starting with BatchID. DocumentsExpected and DocumentsReceived bind to
			// properties that RCUIBatchRequest does not store on the record. A batch not loaded
			// through GetBatchList or GetBatchListUnlimited therefore keeps the long default of 0
			// in both columns.
			_rcBatchList = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("BatchID", Strings.GetString("STR_RC_BATCH_ID")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("State",Strings.GetString("STR_RC_STATE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Source", Strings.GetString("STR_RC_SOURCE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("SourceID", Strings.GetString("STR_RC_REPORT_CAPTURE_SOURCE_ID")) { TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn() })
				.AddDisplayColumn(new DisplayColumn("User", Strings.GetString("STR_RC_USER")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("ReqInitiationDateTime", Strings.GetString("STR_RC_REQUEST_INITIATION_DATE_TIME")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("DocumentsExpected", Strings.GetString("STR_RC_DOCUMENTS_EXPECTED")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("DocumentsReceived", Strings.GetString("STR_RC_DOCUMENTS_RECEIVED")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()});

			// Ten columns, starting with RequestID and Sequence. State, Status,
			// LastUpdatedDateTime, DocumentsExpected and DocumentsReceived use the same header
			// keys as the batch layout, so both grids show matching header text.
			_rcRequestList = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("RequestID", Strings.GetString("STR_RC_REQUEST_ID")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Sequence", Strings.GetString("STR_RC_SEQUENCE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("State", Strings.GetString("STR_RC_STATE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Status", Strings.GetString("STR_RC_STATUS")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Availability", Strings.GetString("STR_RC_AVAILABILITY")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("LastUpdateUser", Strings.GetString("STR_RC_LAST_USER")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME")) {IsDateTime = true, TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("ExternalSystem", Strings.GetString("STR_RC_EXTERNAL_SYSTEM")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("DocumentsExpected", Strings.GetString("STR_RC_DOCUMENTS_EXPECTED")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("DocumentsReceived", Strings.GetString("STR_RC_DOCUMENTS_RECEIVED")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()});

			// Only three columns, all auto sized with wrapping off. Because Sequence comes first,
			// rows show their order before the name and value pair.
			_rcReqParamList = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("Sequence", Strings.GetString("STR_RC_SEQUENCE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Name", Strings.GetString("STR_RC_NAME")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Value", Strings.GetString("STR_RC_VALUE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()});

			// ErrorData is the only column in all four layouts with TextWrapping set to true, so
			// its long error text can span several lines within a row. The other five columns stay
			// on a single line.
			_rcReqErrorList = new DisplayColumnList()
				.AddDisplayColumn(new DisplayColumn("ErrorID", Strings.GetString("STR_RC_ERROR_ID")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("ErrorCode", Strings.GetString("STR_RC_ERROR_CODE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("ErrorData", Strings.GetString("STR_RC_ERROR_DATA")) {TextWrapping = true, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("Sequence", Strings.GetString("STR_RC_SEQUENCE")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("TimeStamp", Strings.GetString("STR_RC_TIME_STAMP")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()})
				.AddDisplayColumn(new DisplayColumn("DocumentID", Strings.GetString("STR_RC_DOCUMENTID")) {TextWrapping = false, Size = DisplayColumn.SizeInfo.AutoSizedColumn()});

		}
	}
}
