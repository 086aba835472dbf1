/*
 * Wraps a report-capture batch row for display. The State, Status, date, Source, SourceID and User
 * properties read and write that row directly, while the expected and received document counts
 * live only on this object. GetBatchList and GetBatchListUnlimited load the batches, then fill
 * those counts from a per-batch count dictionary. Enum values are turned into localized text
 * through the Strings lookup, and RCUIBatchRequestList is a plain list built from any sequence of
 * these wrappers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.UI
{
	public class RCUIBatchRequest : ReportCaptureBatch
	{
		/// <summary>
		/// The same row object that is passed to the base constructor, so changes made through
		/// these properties and through the base class land in one place.
		/// </summary>
		private repcapbatch _batch;

		public RCUIBatchRequest(Session session, repcapbatch batch)
			:base(session, batch)
		{
			this._batch = batch;
		}

		public ReportCaptureState State
		{
			get { return (ReportCaptureState)_batch.rcstate; }
			// A value whose number is -1 is ignored and the stored state stays unchanged; Status
			// follows the same rule.
			set { if ((long)value != -1) { _batch.rcstate = (long)value; } }
		}

		public ReportCaptureStatus Status
		{
			get { return (ReportCaptureStatus)_batch.status; }
			set { if ((long)value != -1) { _batch.status = (long)value; } }
		}

		public DateTime ReqInitiationDateTime
		{
			get { return _batch.datecreated; }
			set { this._batch.datecreated = value; }
		}

		public DateTime LastUpdatedDateTime
		{
			get { return _batch.datemodified; }
			set { this._batch.datemodified = value; }
		}

		public string Source
		{
			get { return _batch.rcsourcename; }
			set {this._batch.rcsourcename = value;}
		}

		public string SourceID
		{
			get { return _batch.extbatchid; }
			set { this._batch.extbatchid = value; }
		}

		public long User
		{
			get { return _batch.usernum; }
			set { this._batch.usernum = value; }
		}

		/// <summary>
		/// Not stored in the row; it stays 0 until one of the list methods fills it.
		/// </summary>
		public long DocumentsExpected { get; set; }

		public long DocumentsReceived { get; set; }


		public string GetStateDisplayName()
		{
			return GetReportCaptureState(this.State);
		}

		public string GetStatusDisplayName()
		{
			return GetReportCaptureStatus(this.Status, this.Availability);
		}

		public string GetDisplayName()
		{
			// Looks the User number up in the cached user info for this session's data source; an
			// unknown user gives an empty string rather than null.
			UserInfo info = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.User);
			if (info != null)
			{
				return info.DisplayName;
			}
			return string.Empty;
		}

		public static RCUIBatchRequestList GetBatchList(Session session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			// The two list methods differ only in which batch query they call; the count handling
			// is identical.
			RCUIBatchRequestList list = ReportCaptureBatch.GetAllBatches(session);
			Dictionary<long, BatchDocumentCount> dic = ReportCaptureBatch.GetBatchDocumentCount(session);

			foreach (RCUIBatchRequest batch in list)
			{
				// A batch with no entry in the count dictionary is shown as 0 expected and 0
				// received instead of raising a missing-key error.
				if (dic.ContainsKey(batch.BatchID))
				{
					batch.DocumentsExpected = dic[batch.BatchID].ExpectedDocumentCount;
					batch.DocumentsReceived = dic[batch.BatchID].ReceivedDocumentCount;
				}
				else
				{
					batch.DocumentsExpected = 0;
					batch.DocumentsReceived = 0;
				}
			}
			return list;
		}

		public static RCUIBatchRequestList GetBatchListUnlimited(Session session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			RCUIBatchRequestList list = ReportCaptureBatch.GetAllBatchesUnlimited(session);
			Dictionary<long, BatchDocumentCount> dic = ReportCaptureBatch.GetBatchDocumentCount(session);

			foreach (RCUIBatchRequest batch in list)
			{
				if (dic.ContainsKey(batch.BatchID))
				{
					batch.DocumentsExpected = dic[batch.BatchID].ExpectedDocumentCount;
					batch.DocumentsReceived = dic[batch.BatchID].ReceivedDocumentCount;
				}
				else
				{
					batch.DocumentsExpected = 0;
					batch.DocumentsReceived = 0;
				}
			}
			return list;
		}

		#region State and Status
        private string GetReportCaptureState(ReportCaptureState StateValue)
        {
            // Any state not listed below, for example one read from a row with an unexpected
            // number, falls back to the unknown text.
            string state = Strings.GetString("STR_RC_UNKNOWN");
            switch (StateValue)
            {
                case ReportCaptureState.Initiated:
                    state = Strings.GetString("STR_RC_ROI_STATUS_INITIATED");
                    break;
                case ReportCaptureState.ReadyToBeSentExternalSystem:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_READYTOBESENTEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.SendingToExternalSystem:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_SENDINGTOEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.SentToExternalSystem:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_SENTTOEXTERNALSYSTEM");
                    break;
                case ReportCaptureState.Importing:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_IMPORTING");
                    break;
                case ReportCaptureState.ReadyToBeLoaded:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_READYTOBELOADED");
                    break;
                case ReportCaptureState.Loading:
                    state = Strings.GetString("STR_RC_REPORT_CAPTURE_LOADING");
                    break;
                case ReportCaptureState.Completed:
                    state = Strings.GetString("STR_RC_WVC_COMPLETED");
                    break;
                case ReportCaptureState.InProcess:
                    state = Strings.GetString("STR_RC_IN_PROCESS");
                    break;
            }
            return state;
        }

		private string GetReportCaptureStatus(ReportCaptureStatus statusValue, ReportCaptureAvailability availability)
		{
			string statusReason = null;

			switch (statusValue)
			{
				case ReportCaptureStatus.None:
					statusReason = Strings.GetString("STR_RC_NO_ERROR");
					break;
				case ReportCaptureStatus.Error:
					statusReason = Strings.GetString("STR_RC_ERROR");
					break;
				case ReportCaptureStatus.Warning:
					statusReason = Strings.GetString("STR_RC_WARNING");
					break;
			}

			// Availability is checked last, so it overrides the status text; for example, Status
			// Error with Availability Canceled yields the canceled string.
			switch (availability)
			{
				case ReportCaptureAvailability.InProcessCancel:
					statusReason = Strings.GetString("STR_RC_REPORT_CAPTURE_CANCELING");
					break;
				case ReportCaptureAvailability.Canceled:
					statusReason = Strings.GetString("STR_RC_REPORT_CAPTURE_CANCELED");
					break;
			}

			// The unknown text is returned when the status is not None, Error or Warning and no
			// cancel availability applies, or when the lookup returned an empty string.
			if (!string.IsNullOrEmpty(statusReason))
                return statusReason;
            else
                return Strings.GetString("STR_RC_UNKNOWN"); 
		}
		#endregion
	}

	public class RCUIBatchRequestList : List<RCUIBatchRequest>
	{
		/// <summary>
		/// Copies every item with AddRange; passing null throws, because List.AddRange rejects a
		/// null collection.
		/// </summary>
		public RCUIBatchRequestList(IEnumerable<RCUIBatchRequest> requests)
		{
			AddRange(requests);
		}
	}
}
